/*
 * Holds a sprite, an atlas and a number. Awake does nothing.
 */
using UnityEngine;

public class ButtonSelector : MonoBehaviour
{
    public UISprite InSprite;

    public UIAtlas ButtonAtlus;

    public int no;
    private void Awake()
    {
    }
    

}
