/*
 * A persistent singleton that loads the dialog UI prefab once and forwards static calls to its
 * DialogController. Awake keeps the object across scene loads, parents it under
 * InvokableBaseContainer and creates the UI. Each static method except IsOpen checks HasInstance
 * first and does nothing without an instance. The shorter overloads fill in localized button
 * labels and an empty title.
 */
using UnityEngine;
using System;

public class DialogManager : MonoSingleton<DialogManager> {
	
	private DialogController DialogController;

	protected override void Awake() {
		base.Awake();
		// When the base Awake reports IsMarkedForDestroy, this instance skips all setup, including
		// DontDestroyOnLoad and loading the UI.
		if( IsMarkedForDestroy ) {
			return;
		}
		DontDestroyOnLoad( gameObject );
		transform.parent = InvokableBaseContainer.GetInstance.transform;
		CreateUI();
	}

	private void CreateUI() {
		// already exists !
		if( DialogController != null ) {
			return;
		}
		GameObject dialogUI = AssetLoader.LoadAndCloneAsset<GameObject>( Constants.Prefab_DialogUI);
		// If the prefab fails to load, DialogController stays null.
		if( dialogUI == null ) {
			return;
		}
		// The clone is parented to this persistent object, so it survives scene loads too.
		dialogUI.transform.parent = transform;

		DialogController = dialogUI.GetComponent<DialogController>();
	}

	public static void OpenLoadingWindow( string loadingMessage ) {
		if ( HasInstance() ) {
			MonoSingleton<DialogManager>.GetInstance.DialogController.OpenLoadingWindow( loadingMessage );
		}
	}

	public static void OpenLoadingWindow() {
		if ( HasInstance() ) {
			OpenLoadingWindow(string.Empty);
		}
	}
	public static void CloseLoadingWindow() {
		if ( HasInstance() ) {
			MonoSingleton<DialogManager>.GetInstance.DialogController.CloseLoadingWindow();
		}
	}
	public static void CloseAllWindow() {
		if ( HasInstance() ) {
			MonoSingleton<DialogManager>.GetInstance.DialogController.CloseAllWindow();
		}
	}

	public static void OpenOKDialogWindow( string textContent, Action onPressedOK ,  string title = "") {
		if ( HasInstance() ) {
			// The OK label comes from the DialogWindow_Button_OK localization key.
			OpenOKDialogWindow( textContent, onPressedOK, Localization.Get("DialogWindow_Button_OK"), title );
		}
	}

	public static void OpenCustomWindow( string title, GameObject prefab ){
		if ( HasInstance() ) {
			MonoSingleton<DialogManager>.GetInstance.DialogController.OpenCustomWindow( title, prefab );
		}
	}
	public static void OpenOKDialogWindow( string textContent, Action onPressedOK , string okButtonText, string title ) {
		if ( HasInstance() ) {
			MonoSingleton<DialogManager>.GetInstance.DialogController.OpenOKDialogWindow( textContent, onPressedOK , okButtonText, title );
		}
	}

	public static void OpenYesNoDialogWindow( string textContent, Action onPressedYes , Action onPressedNo, string title = "") {
		if ( HasInstance() ) {
			// The Yes and No labels come from localization keys before the call is forwarded.
			OpenYesNoDialogWindow( textContent, onPressedYes, onPressedNo, Localization.Get("DialogWindow_Button_Yes"), Localization.Get("DialogWindow_Button_No"), title);
		}
	}
	public static void OpenYesNoDialogWindow( string textContent, Action onPressedYes , Action onPressedNo, string yesButtonText, string noButtonText,string title ) {
		if ( HasInstance() ) {
			MonoSingleton<DialogManager>.GetInstance.DialogController.OpenYesNoDialogWindow( textContent, onPressedYes, onPressedNo,yesButtonText,noButtonText,title );
		}
	}

	public static void OpenTipsWindow() {
		if ( HasInstance() ) {
			MonoSingleton<DialogManager>.GetInstance.DialogController.OpenTipsWindow();
		}
	}
	public static void CloseTipsWindow() {
		if ( HasInstance() ) {
			MonoSingleton<DialogManager>.GetInstance.DialogController.CloseTipsWindow();
		}
	}
	public static bool IsOpen() {
		// Unlike the other static calls, this one reads through GetInstance without a HasInstance
		// check.
		return MonoSingleton<DialogManager>.GetInstance.DialogController.IsOpen;
	}
}
