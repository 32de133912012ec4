/*
 * Text sticker that copies text, font and colour from a template and keeps that colour to restore
 * after trash mode. Each frame it sets the font size from the stamp's x scale and makes its
 * collider taller.
 */
using UnityEngine;

public class TextStamp : Stamp 
{
	private const float HeightColliderAddFactor = 0.25f;
	
	public UILabel Label;
	public int DefaultFontSize = 40;
	
	BoxCollider labelBoxCollider;
	Color savedColor = Color.white;
	
	void Awake()
	{
		labelBoxCollider = Label.GetComponent<BoxCollider>();
	}
	
	public override void CopyStamp(StampTemplate templateStamp)
	{
		TextStampTemplate template = templateStamp as TextStampTemplate;
		Label.text = template.Label.text;
		Label.trueTypeFont = template.Label.trueTypeFont;
		Label.color = template.Label.color;
		
		savedColor = Label.color;
	}
	
	public override void SetSpriteWidth(int width)
	{
	}
	
	public override void OnSetDepth(int depth)
	{
		Label.depth = depth;
	}
	
	public override void SetTrashVisual(bool isTrashMode)
	{
		Label.color = (isTrashMode ? Color.red : savedColor);
	}
	
	protected override float getWidth()
	{
		return Label.width * StampTransform.localScale.x;
	}
	protected override float getHeight()
	{
		return Label.height * StampTransform.localScale.y;
	}
	
	/// <summary>
	/// Runs after the base easing so the font size follows the scale just applied. A scale of 1.5
	/// with DefaultFontSize 40 gives size 60.
	/// </summary>
	protected override void LateUpdate()
	{
		base.LateUpdate ();
		
		Label.fontSize = Mathf.RoundToInt(StampTransform.localScale.x * DefaultFontSize);
		Label.ResizeCollider();
		if (labelBoxCollider != null)
			labelBoxCollider.size += Vector3.up * (HeightColliderAddFactor * labelBoxCollider.size.y);
	}
}
