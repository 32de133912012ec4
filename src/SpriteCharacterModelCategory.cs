using UnityEngine;

/// <summary>
/// Category button of the character stamp library, one per loaded package.
/// </summary>
public class SpriteCharacterModelCategory : MonoBehaviour
{
    public UISprite CategoryIcon;

    [HideInInspector]
    public SpriteCharacterModelPackage Package = null;
}
