/*
 * Forwards its press and release events to the assigned CropperController, passing itself so the
 * controller can read its Button value and cached transform.
 */
using UnityEngine;

public class CropperButton : MonoBehaviour
{
	public Transform LocalTransform{ get; private set;}

	public CropperController CropperController;
	public CropperController.CropperButtons Button = CropperController.CropperButtons.None;

	void Awake()
	{
		LocalTransform = transform;
	}

	public void OnPressed()
	{
		if (CropperController != null)
		{
			CropperController.OnPressed(this);
		}
	}

	public void OnReleased()
	{
		if (CropperController != null)
		{
			CropperController.OnReleased(this);
		}
	}
}
