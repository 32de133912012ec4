/*
 * Serializable data for a pen category: an icon, plus elements that each define a brush material,
 * modes, a default size and the colours that become swatches.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class PenPackage : Package 
{
	[Serializable]
	public class PenPackageElement
	{
		public Material PenMaterial;
		public Texture PenIconCustomTexture;
		public PenController.PenModes PenMode;
		public PenController.TextureModes TextureMode;
		public PenController.PostProcessEffects PostProcessEffect;
		public float DefaultBrushSize = 0.1f;
		public bool UseTextureScale = true;
		
		/// <summary>
		/// Each Colors entry gives one swatch per CameraClearColors entry, or one if that list is
		/// empty. The two override lists are indexed by position in Colors.
		/// </summary>
		public List<Color> Colors = new List<Color>();
		public List<Color> CameraClearColors = new List<Color>();
		public List<Color> IconFGColorOverride = new List<Color>();
		public List<Color> IconBGColorOverride = new List<Color>();
	}
	
	public Texture CategoryIconTexture;
	public List<PenPackageElement> PackageElements = new List<PenPackageElement>();
}
