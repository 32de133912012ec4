/*
 * Builds the sprite stamp browser, with one category button per loaded package and a grid of stamp
 * templates for the chosen category. RegenerateCategories_IE loads each package named in
 * UserData.SpriteStampPackages, wires its button to OnClick_Category and shows the first category.
 * Showing a category highlights its button, checks its shop lock state and refills the template
 * grid from TemplatePool. Clicking a template asks StudioStampManager to create a stamp of a
 * category-dependent width, then closes the libraries. The clicked category index in ClickCategory
 * decides between the default and the enlarged grid and stamp sizes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class StudioStampLibrary : ALibrary
{
	private const string CategoryIconSpriteName = "CategoryIcon";

	public UIScrollView StampCategoryScrollView;

	public UIGrid StampCategoryGrid;

	public SpriteStampCategory StampCategoryPrefab;

	public UIScrollView StampScrollView;

	public UIGrid StampLibraryGrid;

	public SpriteStampTemplate StampTemplatePrefab;

	public StudioSceneUIController UIController;

	/// <summary>
	/// A category's index in this list equals its UIEventDispatcher.Index, so a click maps straight
	/// back to its entry.
	/// </summary>
	private List<SpriteStampCategory> StampCategories = new List<SpriteStampCategory>();

	/// <summary>
	/// -1 means no category is shown; OnClick_Category ignores a click on the index already shown.
	/// </summary>
	private int CurrentCategoryIndex = -1;

	private List<SpriteStampTemplate> StampTemplates = new List<SpriteStampTemplate>();

	private PoolSystem TemplatePool = new PoolSystem();

	private UIButton SelectedButton;

	/// <summary>
	/// When ClickCategory equals this index, template cells, grid layout and placed stamps use the
	/// enlarged sizes below.
	/// </summary>
	private int CategoryTextStamp = 6;

	/// <summary>
	/// Holds the last index passed through OnClick_Category; unlike CurrentCategoryIndex, it is not
	/// reset when categories are rebuilt.
	/// </summary>
	private int ClickCategory = -1;

	/// <summary>
	/// Sizes come in pairs, default and enlarged: 8 columns of 135 at x 100 versus 4 columns of 260
	/// at x 200, and stamps 240 versus 480 wide.
	/// </summary>
	private int DefaultColumnNum = 8;

	private int HarfColumnNum = 4;

	private int DefaultGridPos = 100;

	private int SizeChangeGridPos = 200;

	private int DefaultSize = 135;

	private int ScaleSize = 260;

	private int DefaultStampSize = 240;

	private int ScaleStampSize = 480;

	private void Awake()
	{
		// Fifteen template objects are made up front under the grid, and addNewTempalate takes its
		// objects from this pool.
		TemplatePool.GeneratePoolFromPrefab(StampTemplatePrefab.gameObject, 15, StampLibraryGrid.transform);
	}

	private void DestroyAllStampCategories()
	{
		foreach (SpriteStampCategory stampCategory in StampCategories)
		{
			UnityEngine.Object.Destroy(stampCategory.gameObject);
		}
		StampCategories.Clear();
		// Reset so that the OnClick_Category(0) following a rebuild is not skipped as a repeat
		// click.
		CurrentCategoryIndex = -1;
	}

	protected override IEnumerator RegenerateCategories_IE()
	{
		IsBuildingCategories = true;
		DestroyAllStampCategories();
		foreach (string packageName in UserData.SpriteStampPackages)
		{
			SpriteStampPackage spriteStampPackage = LoadPackage<SpriteStampPackage>("Packages/SpriteStampPackages/", packageName);
			// A package that fails to load or has no Frames gets no button.
			if (spriteStampPackage != null && spriteStampPackage.Frames != null)
			{
				GameObject newCategoryObj = UnityEngine.Object.Instantiate(StampCategoryPrefab.gameObject);
				newCategoryObj.transform.parent = StampCategoryGrid.transform;
				newCategoryObj.transform.localScale = Vector3.one;
				SpriteStampCategory newCategory = newCategoryObj.GetComponent<SpriteStampCategory>();
				newCategory.Package = spriteStampPackage;
				newCategory.Icon.mainTexture = spriteStampPackage.CategoryIconTexture;
				// Set before Add, so it equals the new button's list position.
				newCategory.GetComponent<UIEventDispatcher>().Index = StampCategories.Count;
				newCategory.GetComponent<UIEventDispatcher>().OnClick += OnClick_Category;
				StampCategories.Add(newCategory);
			}
		}
		StampCategoryGrid.Reposition();
		StampCategoryScrollView.ResetPosition();
		// The first category is shown only if at least one package loaded; otherwise the template
		// grid keeps its old contents.
		if (StampCategories.Count > 0)
		{
			OnClick_Category(0);
		}
		IsBuildingCategories = false;
		// Nothing yields before this point, so StartCoroutine runs the whole rebuild at once.
		yield break;
	}

	/// <summary>
	/// Marks one button as selected by showing its pressed sprite as normal and keeping the
	/// original normal sprite in disabledSprite. The previous selection gets its sprite back from
	/// there, and re-selecting the same button restores it first, so the original is kept.
	/// </summary>
	private void doRadioButtonCheck(GameObject buttonHolder)
	{
		UIButton buttonObj = buttonHolder.GetComponent<UIButton>();
		if (SelectedButton != null)
		{
			SelectedButton.normalSprite = SelectedButton.disabledSprite;
			SelectedButton = null;
		}
		buttonObj.disabledSprite = buttonObj.normalSprite;
		buttonObj.normalSprite = buttonObj.pressedSprite;
		SelectedButton = buttonObj;
	}

	public void OnClick_Category(int categoryIndex)
	{
		// Out-of-range indices and the category already on screen are ignored.
		if (categoryIndex >= 0 && categoryIndex < StampCategories.Count && CurrentCategoryIndex != categoryIndex)
		{
			ClickCategory = categoryIndex;
			displayCategory(categoryIndex);
		}
	}

	private void displayCategory(int categoryIndex)
	{
		// A request that arrives while templates are being built is dropped.
		if (IsBuildingTemplates)
		{
			return;
		}
		SpriteStampCategory spriteStampCategory = StampCategories[categoryIndex];
		CurrentCategoryIndex = categoryIndex;
		doRadioButtonCheck(spriteStampCategory.gameObject);
		// The lock state is looked up by the package's ProductID on every display, so a purchase
		// shows up the next time the category is displayed.
		Models.ShopItemModel dekoInfo = MonoSingleton<UserDataModel>.GetInstance.Shops.GetDekoInfo(spriteStampCategory.Package.ProductID);
		doLockCheck(dekoInfo);
		StartCoroutine(RegenerateStampLibrary(spriteStampCategory));
	}

	/// <summary>
	/// Needs a category on screen, because it indexes StampCategories with CurrentCategoryIndex.
	/// </summary>
	public void OnClick_Unlock()
	{
		SpriteStampCategory spriteStampCategory = StampCategories[CurrentCategoryIndex];
		Models.ShopItemModel dekoInfo = MonoSingleton<UserDataModel>.GetInstance.Shops.GetDekoInfo(spriteStampCategory.Package.ProductID);
		UIController.ShowShopMenu(dekoInfo);
		StartCoroutine(WaitToRefresh_IE());
	}

	private IEnumerator WaitToRefresh_IE()
	{
		// yield return 0 waits one frame, so the lock check runs again only after the navigation
		// menu closes.
		while (SimpleSingleton<NavMenuManager>.GetInstance.IsShowing)
		{
			yield return 0;
		}
		RefreshLockInfo();
	}

	/// <summary>
	/// Calls displayCategory directly so that OnClick_Category's repeat check does not block
	/// redisplaying the current category.
	/// </summary>
	public void RefreshLockInfo()
	{
		displayCategory(CurrentCategoryIndex);
	}

	public override void RefreshCategory()
	{
		if (CurrentCategoryIndex >= 0)
		{
			displayCategory(CurrentCategoryIndex);
		}
	}

	private void DestroyAllStampTemplates()
	{
		foreach (SpriteStampTemplate stampTemplate in StampTemplates)
		{
			// The objects are only deactivated because they belong to TemplatePool.
			stampTemplate.gameObject.SetActive(false);
		}
		StampTemplates.Clear();
	}

	private IEnumerator RegenerateStampLibrary(SpriteStampCategory category)
	{
		IsBuildingTemplates = true;
		DestroyAllStampTemplates();
		if (category.Package != null && category.Package.Frames != null)
		{
			// The layout is set before filling, so Reposition below places cells with the matching
			// column count and width.
			SetGridLimit();
			foreach (Texture stampTexture in category.Package.Frames)
			{
				addNewTempalate(stampTexture);
			}
		}
		StampLibraryGrid.Reposition();
		StampScrollView.ResetPosition();
		IsBuildingTemplates = false;
		yield break;
	}

	private void addNewTempalate(Texture StampTexture)
	{
		GameObject newTemplateObj = TemplatePool.Get();
		newTemplateObj.SetActive(true);
		newTemplateObj.transform.parent = StampLibraryGrid.transform;
		newTemplateObj.transform.localScale = Vector3.one;
		SpriteStampTemplate newTemplate = newTemplateObj.GetComponent<SpriteStampTemplate>();
		newTemplate.Stamp.mainTexture = StampTexture;
		// Uses the same category test as SetGridLimit, so each template matches its grid cell
		// width.
		if (ClickCategory == CategoryTextStamp)
		{
			newTemplate.Stamp.width = ScaleSize;
			newTemplate.TargetFrame.width = ScaleSize;
		}
		else
		{
			newTemplate.Stamp.width = DefaultSize;
			newTemplate.TargetFrame.width = DefaultSize;
		}
		UIEventDispatcher dispatcher = newTemplate.GetComponent<UIEventDispatcher>();
		// Matches the list position used by OnClick_StampTemplate. Pooled objects were subscribed
		// when used before, so ResetEvent runs before the handler is added again.
		dispatcher.Index = StampTemplates.Count;
		dispatcher.ResetEvent();
		dispatcher.OnClick += OnClick_StampTemplate;
		StampTemplates.Add(newTemplate);
	}

	public void OnClick_StampTemplate(int templateIndex)
	{
		if (templateIndex < 0 || templateIndex >= StampTemplates.Count)
		{
			return;
		}
		StampTemplate template = StampTemplates[templateIndex];
		// GenerateStamp reads the width stored here, so it must be set first.
		int stampWidth = DefaultStampSize;
		if (ClickCategory == CategoryTextStamp)
		{
			stampWidth = ScaleStampSize;
		}
		SimpleSingleton<StudioStampManager>.GetInstance.SetStampWidth(stampWidth);
		SimpleSingleton<StudioStampManager>.GetInstance.GenerateStamp(template);
		SimpleSingleton<LibraryController>.GetInstance.DisableAllLibraries();
	}

	private void SetGridLimit()
	{
		// For example, if ClickCategory is 6 the grid gets 4 columns of 260 at x 200; any other
		// index gets 8 columns of 135 at x 100.
		if (ClickCategory == CategoryTextStamp)
		{
			StampLibraryGrid.maxPerLine = HarfColumnNum;
			StampLibraryGrid.cellWidth = ScaleSize;
			StampLibraryGrid.transform.localPosition = new Vector3(SizeChangeGridPos, 0f);
		}
		else
		{
			StampLibraryGrid.maxPerLine = DefaultColumnNum;
			StampLibraryGrid.cellWidth = DefaultSize;
			StampLibraryGrid.transform.localPosition = new Vector3(DefaultGridPos, 0f);
		}
	}
}
