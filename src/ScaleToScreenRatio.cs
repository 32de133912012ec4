/*
 * On Awake, multiplies the object's local scale by 16/9 divided by the screen's aspect ratio; on a
 * 4:3 screen the factor is about 1.33.
 */
using UnityEngine;

public class ScaleToScreenRatio : MonoBehaviour {

    void Awake ()
    {
        scaleToScreenRatio();
    }
    
    [ContextMenu("Execute")]
    void scaleToScreenRatio ()
    {
        float currentRatio = NGUITools.screenSize.x / NGUITools.screenSize.y;
        float normalDefinedOwnRatio = 16f/9f;

        transform.localScale *= normalDefinedOwnRatio / currentRatio; 
    }
}
