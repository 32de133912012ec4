/*
 * Opens the main scene's menus through NavMenuManager and, at start, shows any pending pop-up news
 * one item at a time. Top-level menus open as scale-in modals, and detail pages are pushed with a
 * slide-in. The second age check and the purchase menu instead replace the current menu. Menus
 * that display a model get that model set on a field just before they are shown.
 */
using UnityEngine;
using System.Collections;

public class MainSceneUIController : MonoBehaviour {
    public ANavMenu DeviceMenu;
    public ANavMenu HelpMenu;
    public ANavMenu OptionMenu;
    public ANavMenu NewsListMenu;
    public NavMenuNewsDetail NewsPopMenu;
    public NavMenuNewsListDetails NewsListDetailMenu;
    public ANavMenu SupportMenu;
    public NavMenuText TextMenu;
    public ANavMenu HelpContentMenu;
    public ANavMenu MigrationGenerateMenu;
    public ANavMenu MigrationUseMenu;
    public ANavMenu AgeConfirmMenu;
    public ANavMenu AgeConfirmAgainMenu;
    public ANavMenu PurchaseMenu;
    public NavMenuPurchaseConfirm PurchaseConfirmMenu;

    void Start()
    {
		// Pop-up news is handled only when the list has pop data.
		if(MonoSingleton<UserDataModel>.GetInstance.newslist.HasPopData())
		{
			if(MonoSingleton<UserDataModel>.GetInstance.NewsNotShowInfo.CheckIsShow())
			{
				StartCoroutine(PopNews_IE());
			}
			else
			{
				// When the user has opted out of pop-up news, the list is moved past its pop
				// entries rather than showing them.
				MonoSingleton<UserDataModel>.GetInstance.newslist.GotoPopEnd();
			}
		}
    }

    public void ShowDeviceMenu()
    {
        SimpleSingleton<NavMenuManager>.GetInstance.ShowModalMenu(DeviceMenu, NavMenuManager.AnimationInType.AnimationTypeScaleIn, false);
    }

    public void ShowHelpMenu()
    {
        SimpleSingleton<NavMenuManager>.GetInstance.ShowModalMenu(HelpMenu, NavMenuManager.AnimationInType.AnimationTypeScaleIn, false);
    }

    public void ShowOptionMenu()
    {
        SimpleSingleton<NavMenuManager>.GetInstance.ShowModalMenu(OptionMenu, NavMenuManager.AnimationInType.AnimationTypeScaleIn, false);
    }

    public void ShowNewsMenu()
    {
        SimpleSingleton<NavMenuManager>.GetInstance.ShowModalMenu(NewsListMenu, NavMenuManager.AnimationInType.AnimationTypeScaleIn, false);
    }

	public void PopNewsMenu(Models.NewsModel news)
	{
		// The news item is set before the menu opens, so the pop-up shows this item.
		NewsPopMenu.News = news;
		SimpleSingleton<NavMenuManager>.GetInstance.ShowModalMenu(NewsPopMenu, NavMenuManager.AnimationInType.AnimationTypeScaleIn, false);
	}

	public void ShowNewsDetailMenu(Models.NewsModel news)
	{
        NewsListDetailMenu.News = news;
        SimpleSingleton<NavMenuManager>.GetInstance.PushNavMenu(NewsListDetailMenu, NavMenuManager.AnimationInType.AnimationTypeSlideRightIn, false);
	}
	
	private IEnumerator PopNews_IE()
	{
		// A short delay after Start before the first pop-up is shown.
		yield return new WaitForSeconds(0.1f);
		while(true)
		{
			// Waits until the previous pop-up has closed and no menu animation is playing, so each
			// news item opens only after the last one is gone.
			while(SimpleSingleton<NavMenuManager>.GetInstance.IsMenuShowing(NewsPopMenu))
			{
				yield return 0;
			}
			while(SimpleSingleton<NavMenuManager>.GetInstance.IsPlayingAnim)
			{
				yield return 0;
			}
			
			// PopNewsID hands out the next item, or null once none remain, which ends the loop.
			Models.NewsModel nm = MonoSingleton<UserDataModel>.GetInstance.newslist.PopNewsID();
			if(nm == null)
			{
				break;
			}
			
			PopNewsMenu(nm);
			
			// One frame passes before the loop returns to waiting on IsMenuShowing for the item
			// just opened.
			yield return 0;
		}
		
	}

    public void ShowSupportMenu()
    {
        SimpleSingleton<NavMenuManager>.GetInstance.ShowModalMenu(SupportMenu, NavMenuManager.AnimationInType.AnimationTypeScaleIn, false);
    }

    public void ShowTextMenu(Models.SystemTextModel text)
    {
        // Text data is assigned before the push, so the pushed page shows this entry.
        TextMenu.Data = text;
        SimpleSingleton<NavMenuManager>.GetInstance.PushNavMenu(TextMenu, NavMenuManager.AnimationInType.AnimationTypeSlideRightIn, false);
    }

    public void ShowManualMenu()
    {
        SimpleSingleton<NavMenuManager>.GetInstance.PushNavMenu(HelpContentMenu, NavMenuManager.AnimationInType.AnimationTypeSlideRightIn, false);
    }

    public void ShowMigrationCodeMenu()
    {
        SimpleSingleton<NavMenuManager>.GetInstance.PushNavMenu(MigrationGenerateMenu, NavMenuManager.AnimationInType.AnimationTypeSlideRightIn, false);
    }

    public void ShowMigrationUseMenu()
    {
        SimpleSingleton<NavMenuManager>.GetInstance.PushNavMenu(MigrationUseMenu, NavMenuManager.AnimationInType.AnimationTypeSlideRightIn, false);
    }

    public void ShowAgeConfirmMenu()
    {
        SimpleSingleton<NavMenuManager>.GetInstance.PushNavMenu(AgeConfirmMenu, NavMenuManager.AnimationInType.AnimationTypeSlideRightIn, false);
    }

    public void ShowAgeConfirmAgainMenu()
    {
        SimpleSingleton<NavMenuManager>.GetInstance.ReplaceNavMenu(AgeConfirmAgainMenu, NavMenuManager.AnimationInType.AnimationTypeSlideRightIn, false);
    }

    public void ShowPurchaseMenu()
    {
        SimpleSingleton<NavMenuManager>.GetInstance.ReplaceNavMenu(PurchaseMenu, NavMenuManager.AnimationInType.AnimationTypeSlideRightIn, false);
    }

    public void ShowPurchaseConfirmMenu(ProductInfos info)
    {
        PurchaseConfirmMenu.Info = info;
        SimpleSingleton<NavMenuManager>.GetInstance.ShowModalMenu(PurchaseConfirmMenu, NavMenuManager.AnimationInType.AnimationTypeScaleIn, false);
    }
}
