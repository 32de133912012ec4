/*
 * Colour swatch extended with a background sprite, a custom icon texture and a camera clear
 * colour.
 */
using UnityEngine;

public class PenColorTemplate : TextColorTemplate
{
	public UISprite AroundColorSprite;
	public UITexture CustomSprite;
	[HideInInspector]
	public Color AroundColor = Color.clear;
}
