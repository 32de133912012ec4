/*
 * StampTemplate that reports the Text stamp type and carries a UILabel.
 */
using UnityEngine;

public class TextStampTemplate : StampTemplate
{
	public UILabel Label;

	public override StudioStampManager.StampTypes StampType
	{
		get
		{
			return StudioStampManager.StampTypes.Text;
		}
	}
}
