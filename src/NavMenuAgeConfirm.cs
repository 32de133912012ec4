/*
 * Handles the three age-bracket buttons shown before a purchase. Each handler records the chosen
 * bracket on the shared UserDataModel singleton, then finds whichever scene UI controller is
 * loaded and asks it for the next menu. Brackets under 20 lead to the age re-confirmation menu,
 * and 20 or over leads to the purchase menu. Controllers are searched in the order main, camera,
 * studio, and only the first one found is called.
 */
using UnityEngine;

public class NavMenuAgeConfirm : ANavMenu
{
	//15歳以下をタップした場合
	public void OnClickLess16()
	{
		//現在のユーザーにかかる年齢情報に15歳以下のタイプを記録する
		MonoSingleton<UserDataModel>.GetInstance.PurchageAgeInfo.age_type =
			Models.PurchageAgeInfoModel.PurchaseAgeType.PurchaseAgeTypeLessThan16;

		//切り替え後のシーンごとに、年齢確認再通知メニューを表示する

		//トップの場合
		MainSceneUIController _MainControl = GameObject.FindObjectOfType<MainSceneUIController>();
		// FindObjectOfType returns null when no such controller is loaded, so each null check
		// falls through to the next scene type; if none of the three exists, only the age type is
		// stored and no menu opens.
		if(_MainControl != null)
		{
			_MainControl.ShowAgeConfirmAgainMenu();
		}
		else
		{
			//カメラシーンの場合
			CameraSceneUIController _CameraControl = GameObject.FindObjectOfType<CameraSceneUIController>();
			if(_CameraControl != null)
			{
				_CameraControl.ShowAgeConfirmAgainMenu();
			}
			else
			{
				//スタジオシーンの場合
				StudioSceneUIController _StudioControl = GameObject.FindObjectOfType<StudioSceneUIController>();
				if(_StudioControl != null)
				{
					_StudioControl.ShowAgeConfirmAgainMenu();
				}
			}
		}
	}

	//16-19歳をタップした場合
	public void OnClickLess19()
	{
		//現在のユーザーにかかる年齢情報に16-19歳のタイプを記録する
		MonoSingleton<UserDataModel>.GetInstance.PurchageAgeInfo.age_type =
			Models.PurchageAgeInfoModel.PurchaseAgeType.PurchaseAgeTypeLessThan19;

		//切り替え後のシーンごとに、年齢確認再通知メニューを表示する

		//トップの場合
		MainSceneUIController _MainControl = GameObject.FindObjectOfType<MainSceneUIController>();
		if(_MainControl != null)
		{
			_MainControl.ShowAgeConfirmAgainMenu();
		}
		else
		{
			//カメラシーンの場合
			CameraSceneUIController _CameraControl = GameObject.FindObjectOfType<CameraSceneUIController>();
			if(_CameraControl != null)
			{
				_CameraControl.ShowAgeConfirmAgainMenu();
			}
			else
			{
				//スタジオシーンの場合
				StudioSceneUIController _StudioControl = GameObject.FindObjectOfType<StudioSceneUIController>();
				if(_StudioControl != null)
				{
					_StudioControl.ShowAgeConfirmAgainMenu();
				}
			}
		}
	}

	//20歳以上をタップした場合
	public void OnCLickMoreThan20()
	{
		//現在のユーザーにかかる年齢情報に20歳以上のタイプを記録する
		MonoSingleton<UserDataModel>.GetInstance.PurchageAgeInfo.age_type =
			Models.PurchageAgeInfoModel.PurchaseAgeType.PurchaseAgeTypeMoreThan20;

		//切り替え後のシーンごとに、購入用メニューを表示する
		//トップの場合
		MainSceneUIController _MainControl = GameObject.FindObjectOfType<MainSceneUIController>();
		// Unlike the two younger brackets, this branch opens the purchase menu directly, with no
		// re-notification step.
		if(_MainControl != null)
		{
			_MainControl.ShowPurchaseMenu();
		}
		else
		{
			//カメラシーンの場合
			CameraSceneUIController _CameraControl = GameObject.FindObjectOfType<CameraSceneUIController>();
			if(_CameraControl != null)
			{
				_CameraControl.ShowPurchaseMenu();
			}
			else
			{
				//スタジオシーンの場合
				StudioSceneUIController _StudioControl = GameObject.FindObjectOfType<StudioSceneUIController>();
				if(_StudioControl != null)
				{
					_StudioControl.ShowPurchaseMenu();
				}
			}
		}
	}
}
