/*
 * The repair button asks for yes/no confirmation, then reloads the top scene on yes.
 */
using UnityEngine;

public class NavMenuDeviceTop : ANavMenu
{
	//修復ボタンを押した場合の処理
	public void OnClickRepair()
	{
		DialogManager.OpenYesNoDialogWindow(Localization.Get("MainScene_Message_Repair"), OnRepair,null,string.Empty);
	}

	private void OnRepair()
	{
		WorldLoader.LoadLevel(Constants.Scene_Top);
	}

}
