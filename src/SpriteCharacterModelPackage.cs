using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Package of character stamps: each frame is the stamp picture of one shop character.
/// </summary>
public class SpriteCharacterModelPackage : Package
{
    [Serializable]
    public class CharacterModelStamp
    {
        public string ProductID;
        public Texture StampModelTexture;
    }

    [Serializable]
    public class CharacterFrame
    {
        public CharacterModelStamp ModelStamp;
    }

    public List<CharacterFrame> Frames = new List<CharacterFrame>();
}
