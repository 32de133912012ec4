/*
 * Runs a text stamp editor panel. The user picks a color and a font from swatches built out of
 * their color and font packages, sees them on a preview label, then sends that label to the stamp
 * manager. The Color and Font tab handlers first switch the visible holder with SetLibraryActive,
 * then rebuild that tab's templates. Each template's dispatcher Index equals its position in its
 * list, so the click handlers can look the template up. CurrentFont and CurrentColor are the
 * shared state that UpdatePreviewLabel pushes to the preview.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class StudioTextLibrary : ALibrary
{
	/// <summary>
	/// Which tab is showing; None is set only while both holders are hidden.
	/// </summary>
	private enum TextLibraries
	{
		None,
		TextColor,
		TextFont
	}

	public Font DefaultFont;

	public GameObject ColorButton;

	public GameObject ColorLibraryHolder;

	public TextColorTemplate ColorTemplatePrefab;

	public UIGrid ColorTemplateGrid;

	public UIScrollView ColorTemplateScrollView;

	public GameObject FontButton;

	public GameObject FontLibraryHolder;

	public TextFontTemplate FontTemplatePrefab;

	public UIGrid FontTemplateGrid;

	public UIScrollView FontTemplateScrollView;

	public TextStampTemplate StampTemplate;

	public UIInput InputController;

	public UILabel PreviewLabel;

	/// <summary>
	/// Compared in SetLibraryActive, so clicking the open tab again does not re-hide it or
	/// re-toggle its button, though the OnClick handlers still rebuild that tab's templates.
	/// </summary>
	private StudioTextLibrary.TextLibraries CurrentLibrary;

	private Font CurrentFont;

	/// <summary>
	/// The tab button showing its pressed sprite; its original normal sprite is parked in its
	/// disabledSprite until it is deselected.
	/// </summary>
	private UIButton SelectedButton;

	private TextFontTemplate SelectedFontButton;

	private List<TextColorTemplate> TextColorTemplates = new List<TextColorTemplate>();

	private List<TextFontTemplate> TextFontTemplates = new List<TextFontTemplate>();

	/// <summary>
	/// Sample text for font templates; ChangeLabel replaces it, with the caution label shown, once
	/// CheckIndex reaches ChangeLabelIndex.
	/// </summary>
	private string DefaultLabel = "あいうえおカキクケコ\nABCDEfghijk123456789";

	private string ChangeLabel = "ABCDEfghijklmno\n123456789";

	/// <summary>
	/// Counts package fonts during a RegenerateFontTemplates pass, then resets to 0. With
	/// ChangeLabelIndex 2, the default font and the first two package fonts are added at counts 0,
	/// 0 and 1 and get DefaultLabel; the third, at count 2, gets ChangeLabel.
	/// </summary>
	public int CheckIndex;

	private int ChangeLabelIndex = 2;

	private Color CurrentColor = Color.white;

	private void Awake()
	{
		// CurrentFont must be set before UpdatePreviewLabel, or the preview gets a null font.
		CurrentFont = DefaultFont;
		UpdatePreviewLabel();
		PreviewLabel.text = Localization.Get("Studio_DefaultTextStamp");
		// Opens the Color tab on start, marking its button pressed and building the swatches.
		OnClick_Color();
	}

	private void UpdatePreviewLabel()
	{
		PreviewLabel.trueTypeFont = CurrentFont;
		PreviewLabel.color = CurrentColor;
		// Gives typed input the same color as the preview.
		InputController.activeTextColor = CurrentColor;
	}

	public void OnSubmit_Input()
	{
		UpdatePreviewLabel();
	}

	private void DeactivateAllLibraries()
	{
		ColorLibraryHolder.SetActive(false);
		FontLibraryHolder.SetActive(false);
		CurrentLibrary = StudioTextLibrary.TextLibraries.None;
	}

	/// <summary>
	/// Does nothing for the tab already open. For None, both holders stay hidden and no button
	/// changes.
	/// </summary>
	private void SetLibraryActive(StudioTextLibrary.TextLibraries library)
	{
		if (library != CurrentLibrary)
		{
			DeactivateAllLibraries();
			GameObject libraryHolder = null;
			GameObject buttonHolder = null;
			switch (library)
			{
			case StudioTextLibrary.TextLibraries.TextColor:
				libraryHolder = ColorLibraryHolder;
				buttonHolder = ColorButton;
				break;
			case StudioTextLibrary.TextLibraries.TextFont:
				libraryHolder = FontLibraryHolder;
				buttonHolder = FontButton;
				break;
			}
			if (libraryHolder)
			{
				doRadioButtonCheck(buttonHolder);
				libraryHolder.SetActive(true);
				CurrentLibrary = library;
			}
		}
	}

	public override void RefreshCategory()
	{
	}

	protected override IEnumerator RegenerateCategories_IE()
	{
		yield break;
	}

	/// <summary>
	/// Radio behaviour by swapping sprites: the previous button gets back the normal sprite saved
	/// in its disabledSprite, and the new button saves its normal sprite there and shows its
	/// pressed sprite as normal.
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

	public void OnClick_Color()
	{
		SetLibraryActive(StudioTextLibrary.TextLibraries.TextColor);
		RegenerateColorTemplates();
	}

	private void DestroyColorTemplates()
	{
		foreach (TextColorTemplate textColorTemplate in TextColorTemplates)
		{
			// Hidden first because Destroy only takes effect after the current update, so the old
			// templates would otherwise stay visible during the rebuild.
			textColorTemplate.gameObject.SetActive(false);
			UnityEngine.Object.Destroy(textColorTemplate.gameObject);
		}
		TextColorTemplates.Clear();
	}

	private void addColorToTemplate(Color color)
	{
		GameObject newTemplateObj = UnityEngine.Object.Instantiate(ColorTemplatePrefab.gameObject) as GameObject;
		// Setting parent keeps world scale, so local scale is reset to one afterwards.
		newTemplateObj.transform.parent = ColorTemplateGrid.transform;
		newTemplateObj.transform.localScale = Vector3.one;
		TextColorTemplate newTemplate = newTemplateObj.GetComponent<TextColorTemplate>();
		newTemplate.ColorSprite.color = color;
		newTemplate.Color = color;
		// Index is taken before Add, so it matches this template's list position.
		newTemplate.GetComponent<UIEventDispatcher>().Index = TextColorTemplates.Count;
		newTemplate.GetComponent<UIEventDispatcher>().OnClick += OnClick_ColorTemplate;
		TextColorTemplates.Add(newTemplate);
	}

	private void RegenerateColorTemplates()
	{
		base.IsBuildingTemplates = true;
		DestroyColorTemplates();
		// Swatches follow the order of package names and of the colors in each package.
		foreach (string packageName in UserData.TextColorPackages)
		{
			TextColorPackage textColorPackage = ALibrary.LoadPackage<TextColorPackage>("Packages/TextColorPackages/", packageName);
			foreach (Color color in textColorPackage.Colors)
			{
				addColorToTemplate(color);
			}
		}
		ColorTemplateGrid.Reposition();
		ColorTemplateScrollView.ResetPosition();
		base.IsBuildingTemplates = false;
	}

	public void OnClick_ColorTemplate(int colorIndex)
	{
		// Ignores indices outside the current list.
		if (colorIndex >= 0 && colorIndex < TextColorTemplates.Count)
		{
			TextColorTemplate textColorTemplate = TextColorTemplates[colorIndex];
			CurrentColor = textColorTemplate.Color;
			UpdatePreviewLabel();
		}
	}

	public void OnClick_Font()
	{
		SetLibraryActive(StudioTextLibrary.TextLibraries.TextFont);
		RegenerateFontTemplates();
	}

	private void DestroyFontTemplates()
	{
		foreach (TextFontTemplate textFontTemplate in TextFontTemplates)
		{
			textFontTemplate.gameObject.SetActive(false);
			UnityEngine.Object.Destroy(textFontTemplate.gameObject);
		}
		TextFontTemplates.Clear();
	}

	private void addFontToTemplate(Font font)
	{
		// Null fonts get no template and use no Index.
		if (font == null)
		{
			return;
		}
		GameObject newTemplateObj = UnityEngine.Object.Instantiate(FontTemplatePrefab.gameObject) as GameObject;
		newTemplateObj.transform.parent = FontTemplateGrid.transform;
		newTemplateObj.transform.localScale = Vector3.one;
		TextFontTemplate newTemplate = newTemplateObj.GetComponent<TextFontTemplate>();
		newTemplate.Label.trueTypeFont = font;
		newTemplate.Label.text = DefaultLabel;
		newTemplate.CautionLabel.enabled = false;
		if (CheckIndex >= ChangeLabelIndex)
		{
			newTemplate.Label.text = ChangeLabel;
			newTemplate.CautionLabel.enabled = true;
		}
		newTemplate.CheckSprite.enabled = false;
		// Marks the template for the font already in use, so the check survives a rebuild.
		if (newTemplate.Label.trueTypeFont == CurrentFont)
		{
			newTemplate.CheckSprite.enabled = true;
			doFontCheckButtonCheck(newTemplate);
		}
		newTemplate.GetComponent<UIEventDispatcher>().Index = TextFontTemplates.Count;
		newTemplate.GetComponent<UIEventDispatcher>().OnClick += OnClick_FontTemplate;
		TextFontTemplates.Add(newTemplate);
	}

	private void RegenerateFontTemplates()
	{
		base.IsBuildingTemplates = true;
		DestroyFontTemplates();
		// The default font always comes first, at index 0.
		addFontToTemplate(DefaultFont);
		foreach (string packageName in UserData.FontPackages)
		{
			TextFontPackage textFontPackage = ALibrary.LoadPackage<TextFontPackage>("Packages/FontPackages/", packageName);
			// Packages that are missing or have no font list are skipped.
			if (textFontPackage == null || textFontPackage.Fonts == null)
			{
				continue;
			}
			foreach (Font font in textFontPackage.Fonts)
			{
				addFontToTemplate(font);
				// The count also rises for null fonts, which add no template.
				CheckIndex++;
			}
		}
		CheckIndex = 0;
		FontTemplateGrid.Reposition();
		FontTemplateScrollView.ResetPosition();
		base.IsBuildingTemplates = false;
	}

	public void OnClick_FontTemplate(int fontIndex)
	{
		if (fontIndex >= 0 && fontIndex < TextFontTemplates.Count)
		{
			TextFontTemplate textFontTemplate = TextFontTemplates[fontIndex];
			// The font is read from the template's label, which holds the font it was built with.
			CurrentFont = textFontTemplate.Label.trueTypeFont;
			doFontCheckButtonCheck(textFontTemplate);
			UpdatePreviewLabel();
		}
	}

	private void doFontCheckButtonCheck(TextFontTemplate fontTemplate)
	{
		// Only one font template shows its check at a time.
		if (SelectedFontButton != null)
		{
			SelectedFontButton.CheckSprite.enabled = false;
			SelectedFontButton = null;
		}
		fontTemplate.CheckSprite.enabled = true;
		SelectedFontButton = fontTemplate;
	}

	public void OnClick_AddText()
	{
		if (PreviewLabel.text.Length > 0)
		{
			// Passes the preview label itself, with its text, font and color, to the stamp
			// template.
			StampTemplate.Label = PreviewLabel;
			SimpleSingleton<StudioStampManager>.GetInstance.GenerateStamp(StampTemplate);
		}
		// Closes the libraries even when the text is empty and no stamp is made.
		SimpleSingleton<LibraryController>.GetInstance.DisableAllLibraries();
	}
}
