/*
 * Two-state toggle that shows OnObj when on and OffObj when off, starts at DefaultValue in Start,
 * and sends each new value to SwitchEvent.
 */
using UnityEngine;



public class SwitchUI : MonoBehaviour
{
    public bool DefaultValue;

    public bool Value { get; private set; }

    public GameObject OffObj;
    public GameObject OnObj;



    public System.Action<bool> SwitchEvent;

    // Use this for initialization
	void Start ()
    {
        Value = DefaultValue;
        DrawMe();
    }
	
    public void OnSwitch()
    {
        // Flips and redraws before notifying, so listeners see the visuals already matching Value.
        Value = !Value;
        DrawMe();

        if(SwitchEvent != null)
        {
            SwitchEvent(Value);
        }
    }


    private void DrawMe()
    {
        if(Value)
        {
            OffObj.SetActive(false);
            OnObj.SetActive(true);
        }
        else
        {
            OffObj.SetActive(true);
            OnObj.SetActive(false);
        }
    }

}
