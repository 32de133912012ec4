/*
 * One font choice: the label shows sample text, and the check sprite marks the selected font.
 */
using UnityEngine;

public class TextFontTemplate : MonoBehaviour
{
	public UISprite BG;

	public UILabel Label;

	public UILabel CautionLabel;

	public UISprite CheckSprite;
}
