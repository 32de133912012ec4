using System;
using UnityEngine;

/// <summary>
/// Click relay of a list button: the button's click calls Dispatch, which raises OnClick with the
/// button's list index.
/// </summary>
public class UIEventDispatcher : MonoBehaviour
{
    public int Index;

    public event Action<int> OnClick;

    public void Dispatch()
    {
        if (OnClick != null)
        {
            OnClick(Index);
        }
    }

    /// <summary>
    /// Drops the handlers of a previous use, for pooled buttons.
    /// </summary>
    public void ResetEvent()
    {
        OnClick = null;
    }
}
