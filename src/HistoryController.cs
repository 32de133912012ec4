/*
 * Records studio edits as an append-only list of actions. Each entry keeps the stamp or frame
 * involved and the state from before the change. Entries are only ever appended, and the only
 * removal is ClearHistory, which drops them all.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The studio's edit history: stamps added and removed, stamp transform changes with the
/// transform from before the change, and frame changes with the previous frame.
/// </summary>
public class HistoryController : SimpleSingleton<HistoryController>
{
    public enum ActionTypes
    {
        Add,
        Remove,
        TransformChange,
        FrameChange
    }

    private class HistoryAction
    {
        public ActionTypes Type;
        public Stamp Stamp;
        public Vector3 Position;
        public Vector3 Scale;
        public Quaternion Rotation;
        public Texture Frame;
    }

    private List<HistoryAction> Actions = new List<HistoryAction>();

    public void AddAction(ActionTypes type, Stamp stamp)
    {
        // Captures the stamp's current world position but its local scale and rotation, so it must
        // be called before the stamp changes.
        AddAction(type, stamp, stamp.TargetTransform.position, stamp.TargetTransform.localScale, stamp.TargetTransform.localRotation);
    }

    public void AddAction(ActionTypes type, Stamp stamp, Vector3 startPos, Vector3 startScale, Quaternion startRotation)
    {
        HistoryAction action = new HistoryAction();
        action.Type = type;
        action.Stamp = stamp;
        action.Position = startPos;
        action.Scale = startScale;
        action.Rotation = startRotation;
        Actions.Add(action);
    }

    public void AddFrameAction(Texture previousFrame)
    {
        HistoryAction action = new HistoryAction();
        action.Type = ActionTypes.FrameChange;
        // Only Type and Frame are set here; Stamp stays null and the transform fields keep their
        // defaults.
        action.Frame = previousFrame;
        Actions.Add(action);
    }

    public void ClearHistory()
    {
        Actions.Clear();
    }
}
