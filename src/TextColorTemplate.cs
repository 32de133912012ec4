/*
 * Pairs a pen package element with a swatch sprite and a color, white by default.
 */
using UnityEngine;

public class TextColorTemplate : MonoBehaviour
{
	[HideInInspector]
	public PenPackage.PenPackageElement PackageElement;

	public UISprite ColorSprite;

	[HideInInspector]
	public Color Color = Color.white;
}
