/*
 * A shop entry for one model. SetLockMode records the lock state and shows one of two purchase
 * containers, or neither. The unlock button raises OnClicked_Unlock with the entry itself.
 */
using UnityEngine;
using System;

public class ModelTemplate : MonoBehaviour
{
	public UITexture ModelIcon;
	public ModelInfos ModelInfos;
	public GameObject ModelPrefab;
	public GameObject LockIAPContainer;
	public GameObject DesideIAPContainer;
	public UILabel ModelName;
	public UILabel ModelPrice;
	public string PreviewSpriteName;
	
	[HideInInspector]
	public event Action<ModelTemplate> OnClicked_Unlock;
	
	public LockScreenController.LockMode LockMode { get; private set; }
	
	public void SetLockMode(LockScreenController.LockMode lockMode)
	{
		LockMode = lockMode;
		LockIAPContainer.SetActive(false);
		DesideIAPContainer.SetActive(false);
		GameObject targetBuyContainer = null;
		// Both containers are hidden first, so a mode not listed in this switch leaves both off.
		// None and Open show the same container.
		switch (LockMode)
		{
		case LockScreenController.LockMode.None:
		case LockScreenController.LockMode.Open:
			targetBuyContainer = DesideIAPContainer;
			break;
		case LockScreenController.LockMode.LockByIAP:
			targetBuyContainer = LockIAPContainer;
			break;
		}
		if (targetBuyContainer != null)
		{
			targetBuyContainer.SetActive(true);
		}
	}
	
	public void OnClick_Unlock()
	{
		if (OnClicked_Unlock != null)
		{
			OnClicked_Unlock(this);
		}
	}
}
