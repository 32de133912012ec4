/*
 * Category button that holds its loaded pen package and shows the package's icon.
 */
using UnityEngine;

public class PenCategory : MonoBehaviour {
	public UITexture CategoryIcon;
	
	[HideInInspector]
	public PenPackage Package;
	
}
