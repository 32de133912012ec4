/*
 * Stamp built around a UITexture. Copying and sprite width do nothing, depth goes to the texture,
 * trash mode tints it red, and its size is the texture size times the stamp's scale.
 */
using UnityEngine;

public class TextureStamp : Stamp
{
	public UITexture Texture;
	
	public override void CopyStamp(StampTemplate templateStamp)
	{

	}
	
	public override void SetSpriteWidth(int width)
	{
		
	}
	
	public override void OnSetDepth(int depth)
	{
		Texture.depth = depth;
	}
	
	public override void SetTrashVisual(bool isTrashMode)
	{
		Texture.color = (isTrashMode ? Color.red : Color.white);
	}
	
	protected override float getWidth()
	{
		return Texture.width * StampTransform.localScale.x;
	}
	protected override float getHeight()
	{
		return Texture.height * StampTransform.localScale.y;
	}
}
