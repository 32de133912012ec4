/*
 * Creates, selects and deletes stamps on the studio canvas. GenerateStamp instantiates the prefab
 * matching a template's StampType, gives it the next depth and the width from SetStampWidth, logs
 * an Add action and selects it. Presses from InputManager and UICamera, together with Update,
 * decide the target: a press raycasts the stamp layer to pick one, and a release or absent input
 * clears it. Drag, pinch and twist gestures go to CurrentStampTarget; the transform at the first
 * gesture is saved, and a single TransformChange action is logged when the target changes.
 * Releasing over the trash area deletes the target.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using FastGesture;

public class StudioStampManager : SimpleSingleton<StudioStampManager>
{
	public enum StampTypes
	{
		Sprite,
		Texture,
		Text
	}

	public Transform StampHolder;

	public Transform StampDefaultPosition;

	public Stamp PictureStamp;

	public GameObject StampPrefab_Sprite;

	public GameObject StampPrefab_Texture;

	public GameObject StampPrefab_Text;

	/// <summary>
	/// Increases by one with each created stamp; ResetDepth sets it back to zero.
	/// </summary>
	private int CurrDepth;

	/// <summary>
	/// The stamp being manipulated during the current press; it is cleared on release.
	/// </summary>
	public Stamp CurrentStampTarget { get; private set; }

	/// <summary>
	/// The stamp that stays highlighted after release; PictureStamp never becomes this.
	/// </summary>
	public Stamp LastStampTarget { get; private set; }

	[HideInInspector]
	public List<Stamp> Stamps = new List<Stamp>();

	private int StampWidth;

	private Vector3 startPos = Vector3.zero;

	private Vector3 startScale = Vector3.zero;

	private Quaternion startRotation = Quaternion.identity;

	/// <summary>
	/// True from the first gesture on a target until its TransformChange action is logged or
	/// dropped.
	/// </summary>
	private bool shouldSaveInHistory;

	/// <summary>
	/// True while the pointer hovers the trash. WasInTrashMode marks a hover-out and lasts until
	/// the next Update, so a release in the same frame still deletes.
	/// </summary>
	private bool IsInTrashMode;

	private bool WasInTrashMode;

	protected override void Awake()
	{
		base.Awake();
		SimpleSingleton<InputManager>.GetInstance.OnPressed += OnPress;
		UICamera.onPress += OnPress_Always;
	}

	private void Start()
	{
		if (PictureStamp != null)
		{
			// PictureStamp joins Stamps so trySwitchTarget can pick it, but SetTarget never
			// highlights it or keeps it as the last target.
			Stamps.Add(PictureStamp);
		}
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();
		// InputManager may already be gone at teardown, so its handler is removed only if an
		// instance exists.
		if (InputManager.HasInstance())
		{
			InputManager.GetInstance.OnPressed -= OnPress;
		}
		UICamera.onPress -= OnPress_Always;
	}

	public void SetStampWidth(int width)
	{
		StampWidth = width;
	}

	public static void SetDepthPosition(UIWidget widget, int depth)
	{
		// Only z changes: depth 3 puts the widget at 3 × Stamp.DepthZDistance along forward.
		widget.transform.localPosition = Vector3.zero + Vector3.forward * Stamp.DepthZDistance * depth;
	}

	private GameObject GetStampPrefabForType(StampTypes type)
	{
		GameObject result = null;
		switch (type)
		{
		case StampTypes.Sprite:
			result = StampPrefab_Sprite;
			break;
		case StampTypes.Texture:
			result = StampPrefab_Texture;
			break;
		case StampTypes.Text:
			result = StampPrefab_Text;
			break;
		}
		return result;
	}

	public int PeekNextDepth()
	{
		return CurrDepth + 1;
	}

	public int GetNextDepth()
	{
		CurrDepth++;
		return CurrDepth;
	}

	public void ResetDepth()
	{
		CurrDepth = 0;
	}

	public void GenerateStamp(StampTemplate stampTemplate)
	{
		GameObject stampPrefabForType = GetStampPrefabForType(stampTemplate.StampType);
		if (stampPrefabForType == null)
		{
			return;
		}
		GameObject stampObject = UnityEngine.Object.Instantiate(stampPrefabForType);
		stampObject.transform.parent = StampHolder;
		// The world position is copied after parenting, so the holder's own offset does not move
		// the stamp away from StampDefaultPosition.
		stampObject.transform.position = StampDefaultPosition.position;
		stampObject.transform.localScale = Vector3.one;
		Stamp stamp = stampObject.GetComponent<Stamp>();
		stamp.TargetTransform.localPosition = Vector3.zero;
		stamp.StampTransform.localPosition = Vector3.zero;
		stamp.CopyStamp(stampTemplate);
		// Uses the width from the last SetStampWidth call, which StudioStampLibrary makes just
		// before calling this method.
		stamp.SetSpriteWidth(StampWidth);
		stamp.SetDepth(GetNextDepth());
		Stamps.Add(stamp);
		HistoryController.GetInstance.AddAction(HistoryController.ActionTypes.Add, stamp);
		// Selects the new stamp, unless a pen is active.
		SetTarget(stamp);
	}

	public void DestroyAllStamps()
	{
		int index = 0;
		// index advances only when a stamp stays, because RemoveAt shifts the next stamp into the
		// same slot. For example, with [kept, deletable, X], X is checked at index 1 next.
		while (Stamps.Count > index)
		{
			Stamp stamp = Stamps[index];
			if (stamp.CanBeDeleted)
			{
				Stamps.RemoveAt(index);
				UnityEngine.Object.Destroy(stamp.gameObject);
			}
			else
			{
				index++;
			}
		}
	}

	public void DestroyStamp(Stamp stamp)
	{
		if (stamp.CanBeDeleted)
		{
			// Cleared before SetTarget(null) so that the move in progress is not logged as a
			// TransformChange; the Remove action carries the pre-gesture transform instead.
			shouldSaveInHistory = false;
			SetTarget(null);
			SoundMaster.PlaySound(Constants.SE_CANCEL);
			// The stamp stays in Stamps and is only hidden, after the trash tween when there is
			// one.
			stamp.enabled = false;
			if (stamp.TrashTweener != null)
			{
				stamp.TrashTweener.PlayForward();
				stamp.AutoDisable.SetTimedDisable(stamp.TrashTweener.duration);
			}
			else
			{
				stamp.gameObject.SetActive(false);
			}
			HistoryController.GetInstance.AddAction(HistoryController.ActionTypes.Remove, stamp, startPos, startScale, startRotation);
		}
	}

	public void CancelSelect()
	{
		// Unlike SetTarget(null), this leaves CurrentStampTarget assigned and only unhighlights
		// it.
		if (LastStampTarget != null)
		{
			LastStampTarget.SetSelected(false);
			LastStampTarget = null;
		}
		if (CurrentStampTarget != null)
		{
			CurrentStampTarget.SetSelected(false);
		}
	}

	private void OnPress_Always(GameObject go, bool pressed)
	{
		// A release over the trash deletes the target before the clearing step below.
		if (!pressed && (IsInTrashMode || WasInTrashMode) && CurrentStampTarget != null)
		{
			DestroyStamp(CurrentStampTarget);
		}
		// Clearing waits until no touch remains, so lifting one finger of a pinch keeps the
		// target.
		if (!pressed && Input.touchCount == 0)
		{
			SetTarget(null);
		}
	}

	private void OnPress(bool pressed)
	{
		// A new press first unhighlights the previous selection; trySwitchTarget highlights it
		// again if that stamp is hit.
		if (pressed && CurrentStampTarget == null && LastStampTarget != null)
		{
			LastStampTarget.SetSelected(false);
		}
		if (pressed && CurrentStampTarget == null)
		{
			// Missing every stamp, or landing on PictureStamp, ends the previous selection.
			if (!trySwitchTarget() || CurrentStampTarget == PictureStamp)
			{
				if (LastStampTarget != null)
				{
					LastStampTarget.SetSelected(false);
					LastStampTarget = null;
				}
			}
		}
	}

	private bool trySwitchTarget()
	{
		bool result = false;
		Ray ray = UICamera.mainCamera.ScreenPointToRay(Input.mousePosition);
		RaycastHit[] hits = Physics.RaycastAll(ray, float.MaxValue, 1 << Constants.Layer_Stamps);
		if (hits.Length > 0)
		{
			Stamp stamp = null;
			foreach (RaycastHit raycastHit in hits)
			{
				if (raycastHit.collider.attachedRigidbody != null)
				{
					Stamp hitStamp = raycastHit.collider.attachedRigidbody.GetComponent<Stamp>();
					if (hitStamp != null)
					{
						// Picks the registered stamp with the smallest world z. A hit on
						// LastStampTarget that does not win this test takes over and ends the
						// loop, so any later hits are ignored.
						if (Stamps.Contains(hitStamp) && (stamp == null || hitStamp.TargetTransform.position.z < stamp.TargetTransform.position.z))
						{
							stamp = hitStamp;
						}
						else if (LastStampTarget == hitStamp)
						{
							stamp = hitStamp;
							break;
						}
					}
				}
			}
			if (stamp != null)
			{
				SetTarget(stamp);
				result = true;
			}
		}
		return result;
	}

	private void SetTarget(Stamp stamp)
	{
		// The outgoing target's change is logged first, using the snapshot taken by
		// prepareHistoryAction.
		if (CurrentStampTarget != null && shouldSaveInHistory)
		{
			shouldSaveInHistory = false;
			HistoryController.GetInstance.AddAction(HistoryController.ActionTypes.TransformChange, CurrentStampTarget, startPos, startScale, startRotation);
		}
		// While the pen is active, every target request becomes a clear.
		if (!CanInteractWithStamps())
		{
			stamp = null;
		}
		if (CurrentStampTarget != null)
		{
			CurrentStampTarget.SetSelected(false);
		}
		if (stamp != null && stamp != PictureStamp && LastStampTarget != null)
		{
			LastStampTarget.SetSelected(false);
		}
		CurrentStampTarget = stamp;
		if (CurrentStampTarget != null && CurrentStampTarget != PictureStamp)
		{
			LastStampTarget = CurrentStampTarget;
			CurrentStampTarget.SetSelected(true);
		}
		// With no current target, the last one stays highlighted as the selection.
		if (CurrentStampTarget == null && LastStampTarget != null)
		{
			LastStampTarget.SetSelected(true);
		}
		// Unity's bool check also treats a destroyed stamp as missing.
		if (!CurrentStampTarget)
		{
			shouldSaveInHistory = false;
		}
	}

	public bool CanInteractWithStamps()
	{
		if (PenController.GetInstance.IsPenActive)
		{
			return false;
		}
		return true;
	}

	private void prepareHistoryAction()
	{
		// Only the first gesture of a manipulation takes the snapshot, so one history action
		// covers a whole series of drags, pinches and twists.
		if (!shouldSaveInHistory)
		{
			shouldSaveInHistory = true;
			startPos = CurrentStampTarget.TargetTransform.position;
			startScale = CurrentStampTarget.TargetTransform.localScale;
			startRotation = CurrentStampTarget.TargetTransform.localRotation;
		}
	}

	public void FG_OnDrag(DragGesture gesture)
	{
		if (CanInteractWithStamps() && CurrentStampTarget != null)
		{
			prepareHistoryAction();
			CurrentStampTarget.OnDrag(gesture);
		}
	}

	public void FG_OnPinch(PinchGesture gesture)
	{
		if (CanInteractWithStamps() && CurrentStampTarget != null)
		{
			prepareHistoryAction();
			CurrentStampTarget.OnPinch(gesture);
		}
	}

	public void FG_OnTwist(TwistGesture gesture)
	{
		if (CanInteractWithStamps() && CurrentStampTarget != null)
		{
			prepareHistoryAction();
			CurrentStampTarget.OnTwist(gesture);
		}
	}

	private void Update()
	{
		// Catches releases that the press events miss, clearing the target once no mouse button or
		// touch is down.
		if (!Input.GetMouseButton(0) && Input.touchCount == 0)
		{
			SetTarget(null);
		}
		// Ends the one-frame grace period set by OnHoverOut_Trash.
		WasInTrashMode = false;
	}

	public void OnHoverOut_Trash()
	{
		IsInTrashMode = false;
		WasInTrashMode = true;
		if (CurrentStampTarget != null && CurrentStampTarget.CanBeDeleted)
		{
			CurrentStampTarget.SetTrashVisual(false);
		}
	}

	public void OnHoverIn_Trash()
	{
		IsInTrashMode = true;
		if (CurrentStampTarget != null && CurrentStampTarget.CanBeDeleted)
		{
			CurrentStampTarget.SetTrashVisual(true);
		}
	}

	public void HidesAllColliderVisuals()
	{
		// Same effect as CancelSelect: the last target is dropped, and the current one is only
		// unhighlighted.
		if (LastStampTarget != null)
		{
			LastStampTarget.SetSelected(false);
			LastStampTarget = null;
		}
		if (CurrentStampTarget != null)
		{
			CurrentStampTarget.SetSelected(false);
		}
	}
}
