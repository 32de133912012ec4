/*
 * Package holding colors; StudioTextLibrary makes one swatch per color.
 */
using System.Collections.Generic;
using UnityEngine;

public class TextColorPackage : Package
{
	public List<Color> Colors = new List<Color>();
}
