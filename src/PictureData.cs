/*
 * Singleton that holds the path and name of the picture being edited and its crop rect. Resetting
 * restores empty strings and the default (0,0,1,1) crop.
 */
using UnityEngine;

public class PictureData : SimpleSingleton<PictureData>
{
	[HideInInspector]
	public string PathToEditPic = string.Empty;

	[HideInInspector]
	public string NameOfEditPic = string.Empty;
    
    [HideInInspector]
    public Rect  CropRect = new Rect(0f, 0f, 1f, 1f);

	public void ResetEditPicInfos()
	{
		ResetCrop();
		PathToEditPic = string.Empty;
		NameOfEditPic = string.Empty;
	}

	public void ResetCrop()
	{
		CropRect = new Rect(0f, 0f, 1f, 1f);
	}
}
