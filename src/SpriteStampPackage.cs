/*
 * Package data made of a category icon and a list of frame textures.
 */
using UnityEngine;
using System.Collections.Generic;

public class SpriteStampPackage : Package 
{
	public Texture CategoryIconTexture;
	public List<Texture> Frames = new List<Texture>();
	
}
