/*
 * Package holding fonts; StudioTextLibrary makes one template per non-null font.
 */
using System.Collections.Generic;
using UnityEngine;

public class TextFontPackage : Package
{
	public List<Font> Fonts = new List<Font>();
}
