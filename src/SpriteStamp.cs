/*
 * Stamp that shows a texture copied from a sprite stamp template and tints it red in trash mode.
 * It reports its size as the texture size times the stamp's scale.
 */
using UnityEngine;

public class SpriteStamp : Stamp
{
	public UITexture StampTexture;
	public UISprite SpriteBack;
	
	public override void CopyStamp(StampTemplate templateStamp)
	{
		// The as-cast gives null for any other template type, so a SpriteStampTemplate must be
		// passed.
		SpriteStampTemplate template = templateStamp as SpriteStampTemplate;
		
		StampTexture.mainTexture = template.Stamp.mainTexture;
	}
	public override void SetSpriteWidth(int width)
	{
		StampTexture.width = width;
	}
	
	public override void OnSetDepth(int depth)
	{
		StampTexture.depth = depth;
	}
	
	public override void SetTrashVisual(bool isTrashMode)
	{
		StampTexture.color = (isTrashMode ? Color.red : Color.white);
	}
	
	protected override float getWidth()
	{
		return StampTexture.width * StampTransform.localScale.x;
	}
	protected override float getHeight()
	{
		return StampTexture.height * StampTransform.localScale.y;
	}
}
