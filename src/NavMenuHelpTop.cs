/*
 * Help menu buttons that each open the main scene's text menu with one legal or policy text taken
 * from sysTexts on the shared UserDataModel singleton.
 */
using UnityEngine;

public class NavMenuHelpTop : ANavMenu
{
	//利用規約
	public void OnClickTermButton()
	{
		// The controller is looked up again on each tap, and only the main scene's controller is
		// searched.
		MainSceneUIController _MainControl = GameObject.FindObjectOfType<MainSceneUIController>();
		_MainControl.ShowTextMenu(MonoSingleton<UserDataModel>.GetInstance.sysTexts.terms_of_service);
	}

	//プライバシーポリシー
	public void OnClickPrivacyButton()
	{
		MainSceneUIController _MainControl = GameObject.FindObjectOfType<MainSceneUIController>();
		_MainControl.ShowTextMenu(MonoSingleton<UserDataModel>.GetInstance.sysTexts.privacy_policy);
	}

	//特定商取引法
	public void OnClickSpecComButton()
	{
		MainSceneUIController _MainControl = GameObject.FindObjectOfType<MainSceneUIController>();
		_MainControl.ShowTextMenu(MonoSingleton<UserDataModel>.GetInstance.sysTexts.specified_commercial_transactions);
	}

	//資金決済方法
	public void OnClickFundMethodButton()
	{
		MainSceneUIController _MainControl = GameObject.FindObjectOfType<MainSceneUIController>();
		_MainControl.ShowTextMenu(MonoSingleton<UserDataModel>.GetInstance.sysTexts.fund_settlement_method);
	}
}
