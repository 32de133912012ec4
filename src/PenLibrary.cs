/*
 * Pen picker with two grids. The first holds category buttons built from the packages named in
 * UserData.PenPackages, and the second holds colour swatches for the selected category. Selecting
 * a category marks its button, runs the lock check on its package and rebuilds the swatches: an
 * eraser first, then one per colour and camera clear colour of each element. Clicking a swatch
 * copies its element's pen settings and colours to PenController, closes the libraries and
 * activates the pen. The base flags IsBuildingCategories and IsBuildingTemplates mark rebuilds in
 * progress, and a swatch rebuild blocks category changes.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Collections;

public class PenLibrary : ALibrary
{
	public PenCategory PenCategoryPrefab;
	public UIGrid PenCategoryGrid;
	public UIScrollView PenCategoryScrollView;
	public PenColorTemplate ColorTemplatePrefab;
	public UIGrid ColorTemplateGrid;
	public UIScrollView ColorTemplateScrollView;
	
	/// <summary>
	/// Category button now shown as selected. Its normal sprite is swapped while it stays selected.
	/// </summary>
	private UIButton SelectedButton;
	
	private List<PenCategory> PenCategories = new List<PenCategory>();
	private List<PenColorTemplate> ColorTemplates = new List<PenColorTemplate>();
	/// <summary>
	/// -1 means no category is shown. OnClick_Category ignores a request for the index already
	/// shown.
	/// </summary>
	private int CurrentCategoryIndex = -1;
	private PoolSystem TemplatePool = new PoolSystem();
	
	#region Generate Categories
	private void Awake()
	{
		// Creates ten colour template objects under the colour grid up front. createNewTemplate
		// takes its objects from this pool.
		TemplatePool.GeneratePoolFromPrefab(ColorTemplatePrefab.gameObject, 10, ColorTemplateGrid.transform);
	}
	
	private void DestroyAllCategories()
	{
		foreach (PenCategory category in PenCategories)
		{
			Destroy(category.gameObject);
		}
		PenCategories.Clear();
		// Resetting to -1 lets the OnClick_Category(0) at the end of a rebuild pass its same-index
		// check.
		CurrentCategoryIndex = -1;
	}
	
	protected override IEnumerator RegenerateCategories_IE()
	{
		IsBuildingCategories = true;
		DestroyAllCategories();
		
		foreach (string package in UserData.PenPackages)
		{
			PenPackage penPackage = LoadPackage<PenPackage>("Packages/PenPackages/", package);
			
			// A package that fails to load is skipped, so no button is made for it.
			if (penPackage != null)
			{
				GameObject newCategoryObj = GameObject.Instantiate(PenCategoryPrefab.gameObject) as GameObject;
				newCategoryObj.transform.parent = PenCategoryGrid.transform;
				newCategoryObj.transform.localScale = Vector3.one;
				
				PenCategory newCategory = newCategoryObj.GetComponent<PenCategory>();
				newCategory.Package = penPackage;
				newCategory.CategoryIcon.mainTexture = penPackage.CategoryIconTexture;

				// Count before Add is the new button's list position. This keeps click indices
				// matching PenCategories even when packages were skipped.
				newCategory.GetComponent<UIEventDispatcher>().Index = PenCategories.Count;
				newCategory.GetComponent<UIEventDispatcher>().OnClick += OnClick_Category;
				
				PenCategories.Add(newCategory);
			}
		}
		PenCategoryGrid.Reposition();
		PenCategoryScrollView.ResetPosition();
		
		// With no loaded packages no category is selected, and the colour grid is left as it was.
		if (PenCategories.Count > 0)
		{
			OnClick_Category(0);
		}
		IsBuildingCategories = false;
		// All the work happens before this yield, so the coroutine finishes in a single step.
		yield break;
	}
	
	/// <summary>
	/// Radio behaviour by sprite swapping. The previous button gets back the normal sprite stashed
	/// in its disabledSprite. The new button then stashes its normal sprite there and shows its
	/// pressed sprite as normal. Calling this again for the button already selected restores it
	/// first, so its original sprite is kept.
	/// </summary>
	private void doRadioButtonCheck(GameObject buttonHolder)
	{
		UIButton button = buttonHolder.GetComponent<UIButton>();
		if (SelectedButton != null)
		{
			SelectedButton.normalSprite = SelectedButton.disabledSprite;
			SelectedButton = null;
		}
		button.disabledSprite = button.normalSprite;
		button.normalSprite = button.pressedSprite;
		SelectedButton = button;
	}
	
	public void OnClick_Category(int categoryIndex)
	{
		if (categoryIndex < 0 || categoryIndex >= PenCategories.Count)
		{
			return;
		}
		
		if (CurrentCategoryIndex == categoryIndex)
		{
			return;
		}
		
		displayCategory(categoryIndex);
	}
	
	private void displayCategory(int categoryIndex)
	{
		// While templates are being rebuilt the request is dropped entirely, including the index
		// update.
		if (!IsBuildingTemplates)
		{
			PenCategory penCategory = PenCategories[categoryIndex];
			
			CurrentCategoryIndex = categoryIndex;
			doRadioButtonCheck(penCategory.gameObject);
			doLockCheck(penCategory.Package);
			
			RegenerateColorTemplates();
		}
	}
	
	/// <summary>
	/// Redisplays the current category and skips the same-index check in OnClick_Category, so the
	/// lock state and swatches are rebuilt.
	/// </summary>
	public override void RefreshCategory()
	{
		if (CurrentCategoryIndex >= 0)
		{
			displayCategory(CurrentCategoryIndex);
		}
	}
	#endregion
	
	#region Generate templates
	/// <summary>
	/// Templates are only deactivated and removed from the list. The objects stay parented to the
	/// grid.
	/// </summary>
	private void DestroyColorTemplates()
	{
		foreach (PenColorTemplate template in ColorTemplates)
		{
			template.gameObject.SetActive(false);
		}
		ColorTemplates.Clear();
	}
	
	private void createNewTemplate(PenPackage.PenPackageElement packageElement, Color color, Color aroundColor, int colorIndex)
	{
		GameObject newTemplateObj = TemplatePool.Get();
		newTemplateObj.SetActive(true);
		newTemplateObj.transform.parent = ColorTemplateGrid.transform;
		newTemplateObj.transform.localScale = Vector3.one;
		
		PenColorTemplate newTemplate = newTemplateObj.GetComponent<PenColorTemplate>();
		// Color is what the pen will draw with. The icon sprite starts with it and may be replaced
		// by an override below.
		newTemplate.Color = color;
		newTemplate.ColorSprite.color = color;

		// colorIndex -1 (the eraser) skips both override lists. An override list shorter than
		// Colors leaves the later colours unchanged.
		if (colorIndex >= 0 && packageElement.IconFGColorOverride.Count > colorIndex)
		{
			newTemplate.ColorSprite.color = packageElement.IconFGColorOverride[colorIndex];
		}
		
		if (packageElement.PenMode == PenController.PenModes.Eraser)
		{
			newTemplate.AroundColorSprite.spriteName = "eraser_icon";
			newTemplate.ColorSprite.color = Color.clear;
		}
		else
		{
			// The stored camera clear colour keeps its RGB but gets zero alpha. The icon
			// background is drawn opaque if the colour had any alpha at all. For example, (1, 0,
			// 0, 0.4) is stored as (1, 0, 0, 0) and drawn as (1, 0, 0, 1), while a clear colour
			// stays invisible.
			newTemplate.AroundColor = aroundColor;
			newTemplate.AroundColor.a = 0f;

			aroundColor.a = (aroundColor.a > 0f) ? 1f : 0f;
			newTemplate.AroundColorSprite.color = aroundColor;

			if (colorIndex >= 0 && packageElement.IconBGColorOverride.Count > colorIndex)
			{
				newTemplate.AroundColorSprite.color = packageElement.IconBGColorOverride[colorIndex];
			}
		}

		// A custom texture hides both sprites and is tinted with the pen colour, so the sprite
		// colours set above only show without it.
		if (packageElement.PenIconCustomTexture != null)
		{
			newTemplate.AroundColorSprite.enabled = false;
			newTemplate.ColorSprite.enabled = false;
			newTemplate.CustomSprite.enabled = true;

			newTemplate.CustomSprite.mainTexture = packageElement.PenIconCustomTexture;
			newTemplate.CustomSprite.color = color;
		}
		else
		{
			newTemplate.CustomSprite.enabled = false;
			newTemplate.AroundColorSprite.enabled = true;
			newTemplate.ColorSprite.enabled = true;
		}
		
		newTemplate.PackageElement = packageElement;

		UIEventDispatcher dispatcher = newTemplate.GetComponent<UIEventDispatcher>();
		// Index is the position in ColorTemplates, which OnClick_ColorTemplate uses to look
		// the template up.
		dispatcher.Index = ColorTemplates.Count;
		// Handlers are reset before subscribing because template objects come from the pool and
		// are used again across rebuilds.
		dispatcher.ResetEvent();
		dispatcher.OnClick += OnClick_ColorTemplate;
		
		ColorTemplates.Add(newTemplate);
	}
	
	// add package to Color list.
	private void addPackageToTemplate(PenPackage.PenPackageElement packageElement)
	{
		// create all color templates of the package element.
		int colorCnt = 0;
		// This gives Colors.Count × max(1, CameraClearColors.Count) swatches; 3 colours and 2
		// clear colours give 6. colorCnt stays the same across the clear colours, so overrides are
		// chosen per colour.
		foreach (Color color in packageElement.Colors)
		{
			if (packageElement.CameraClearColors.Count == 0)
			{
				createNewTemplate (packageElement, color, Color.clear, colorCnt);
			}
			
			foreach(Color cameraColor in packageElement.CameraClearColors)
			{
				createNewTemplate (packageElement, color, cameraColor, colorCnt);
			}

			colorCnt++;
		}
	}
	
	private void addEraserTemplate()
	{
		// An element built in code rather than loaded. Because it is created right after the list
		// is cleared, the eraser swatch is always at index 0.
		PenPackage.PenPackageElement package = new PenPackage.PenPackageElement();
		package.PenMode = PenController.PenModes.Eraser;
		package.TextureMode = PenController.TextureModes.DepthCutout;
		package.PenMaterial = new Material(Shader.Find("Mobile/Particles/Alpha Blended"));
		Color color = Color.clear;
		
		createNewTemplate(package, Color.white, color, -1);
	}
	
	// This will scan every element of the current category's package.
	// Add and create templates.
	private void RegenerateColorTemplates()
	{
		// While this flag is set, displayCategory ignores category clicks.
		IsBuildingTemplates = true;
		DestroyColorTemplates();
		addEraserTemplate();
		
		// Needs a valid CurrentCategoryIndex; displayCategory sets it just before calling here.
		foreach (PenPackage.PenPackageElement packageElement in PenCategories[CurrentCategoryIndex].Package.PackageElements)
		{
			addPackageToTemplate(packageElement);
		}
		ColorTemplateGrid.Reposition();
		ColorTemplateScrollView.ResetPosition();
		IsBuildingTemplates = false;
	}
	public void OnClick_ColorTemplate(int colorIndex)
	{
		if (colorIndex < 0 || colorIndex >= ColorTemplates.Count)
		{
			return;
		}
		
		PenColorTemplate template = ColorTemplates[colorIndex];

		// The element's modes are pushed first, then the template's own colour and camera clear
		// colour, then brush material and size.
		PenController.GetInstance.SetPenMode(template.PackageElement.PenMode);
		PenController.GetInstance.SetUseTextureScale(template.PackageElement.UseTextureScale);
		PenController.GetInstance.SetPostProcessEffect(template.PackageElement.PostProcessEffect);
		PenController.GetInstance.SetTextureMode(template.PackageElement.TextureMode);
		PenController.GetInstance.SetColor(template.Color);
		PenController.GetInstance.SetCameraClearColor(template.AroundColor);
		PenController.GetInstance.SetBrush(template.PackageElement.PenMaterial);
		PenController.GetInstance.SetWidth(template.PackageElement.DefaultBrushSize);
	
		// Once the pen is set up, the library panels close and the pen becomes active for drawing.
		LibraryController.GetInstance.DisableAllLibraries();
		PenController.GetInstance.SetPenActive(true);
	}
	
	#endregion
}
