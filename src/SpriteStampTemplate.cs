/*
 * StampTemplate reporting the Sprite type; StudioStampLibrary fills its Stamp texture and sizes
 * Stamp and TargetFrame.
 */
using UnityEngine;

public class SpriteStampTemplate : StampTemplate
{
	public UISprite TargetFrame;

	public UITexture Stamp;

	public override StudioStampManager.StampTypes StampType
	{
		get
		{
			return StudioStampManager.StampTypes.Sprite;
		}
	}
}
