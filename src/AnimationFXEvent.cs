/*
 * Maps integer IDs to particle systems so that callers can start and stop effects by number.
 * PlayFX and StopFX act on the first entry whose ID matches, along with its children. StopAllFXs
 * stops every assigned effect; the model controller calls it on each animation change.
 */
using System.Collections.Generic;
using UnityEngine;

public class AnimationFXEvent : MonoBehaviour
{
    [System.Serializable]
    public class FXDefinition
    {
        public ParticleSystem FX;
        public int ID = 0;
    }

    public List<FXDefinition> fxList = new List<FXDefinition>();

    private FXDefinition GetFXDefForID(int fxID)
    {
        // Find returns the first match, so a duplicate ID hides later entries. With no match it
        // returns null, which both callers skip.
        FXDefinition def = fxList.Find(x => x.ID == fxID);
        return def;
    }

    public void PlayFX(int fxID)
    {
        FXDefinition def = GetFXDefForID(fxID);
        if (def != null && def.FX != null)
        {
            def.FX.Play(true);
        }
    }

    public void StopFX(int fxID)
    {
        FXDefinition def = GetFXDefForID(fxID);
        if (def != null && def.FX != null)
        {
            def.FX.Stop(true);
        }
    }
    public void StopAllFX() 
    {
        StopAllFXs();
    }

    public void StopAllFXs()
    {
        for (int f = 0; f < fxList.Count; f++)
        {
            if (fxList[f].FX != null)
            {
                fxList[f].FX.Stop(true);
            }
        }
    }
}
