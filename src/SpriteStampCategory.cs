/*
 * Category button holding a sprite stamp package and its icon.
 */
using UnityEngine;

public class SpriteStampCategory : MonoBehaviour 
{
	[HideInInspector]
	public SpriteStampPackage Package;
	
	public UITexture Icon;
}
