using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Text-sticker screen with two mutually exclusive panels (color, font). Opens on the color panel.
/// </summary>
public class StudioTextLibrary : ALibrary
{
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

	private StudioTextLibrary.TextLibraries CurrentLibrary;

	private Font CurrentFont;

	private UIButton SelectedButton;

	private TextFontTemplate SelectedFontButton;

	private List<TextColorTemplate> TextColorTemplates = new List<TextColorTemplate>();

	private List<TextFontTemplate> TextFontTemplates = new List<TextFontTemplate>();

	private string DefaultLabel = "あいうえおカキクケコ\nABCDEfghijk123456789";

	private string ChangeLabel = "ABCDEfghijklmno\n123456789";

	public int CheckIndex;

	/// <summary>
	/// The default font and the first two package fonts get the Japanese sample. Later package
	/// fonts get ChangeLabel and the caution note.
	/// </summary>
	private int ChangeLabelIndex = 2;

	private Color CurrentColor = Color.white;

	private void Awake()
	{
		// Font and color are applied before the localized default text is set. The screen then
		// opens on the color panel.
		CurrentFont = DefaultFont;
		UpdatePreviewLabel();
		PreviewLabel.text = Localization.Get("Studio_DefaultTextStamp");
		OnClick_Color();
	}

	private void UpdatePreviewLabel()
	{
		PreviewLabel.trueTypeFont = CurrentFont;
		PreviewLabel.color = CurrentColor;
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

	private void SetLibraryActive(StudioTextLibrary.TextLibraries library)
	{
		// Re-checking the same button would overwrite its saved normal sprite with the pressed
		// sprite, so the current panel is ignored.
		if (library != CurrentLibrary)
		{
			DeactivateAllLibraries();
			GameObject gameObject = null;
			GameObject buttonHolder = null;
			switch (library)
			{
			case StudioTextLibrary.TextLibraries.TextColor:
				gameObject = ColorLibraryHolder;
				buttonHolder = ColorButton;
				break;
			case StudioTextLibrary.TextLibraries.TextFont:
				gameObject = FontLibraryHolder;
				buttonHolder = FontButton;
				break;
			}
			// None (or any unknown value) leaves both panels hidden and CurrentLibrary at None.
			if ((bool)gameObject)
			{
				doRadioButtonCheck(buttonHolder);
				gameObject.SetActive(true);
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

	private void doRadioButtonCheck(GameObject buttonHolder)
	{
		UIButton component = buttonHolder.GetComponent<UIButton>();
		if (SelectedButton != null)
		{
			// disabledSprite holds the button's own normal sprite while it is selected, so this
			// restores it.
			SelectedButton.normalSprite = SelectedButton.disabledSprite;
			SelectedButton = null;
		}
		component.disabledSprite = component.normalSprite;
		component.normalSprite = component.pressedSprite;
		SelectedButton = component;
	}

	public void OnClick_Color()
	{
		SetLibraryActive(StudioTextLibrary.TextLibraries.TextColor);
		// Templates are rebuilt on every click, even when the color panel is already open.
		RegenerateColorTemplates();
	}

	private void DestroyColorTemplates()
	{
		foreach (TextColorTemplate textColorTemplate in TextColorTemplates)
		{
			// Destroy waits until the end of the frame, so the template is hidden now.
			textColorTemplate.gameObject.SetActive(false);
			UnityEngine.Object.Destroy(textColorTemplate.gameObject);
		}
		TextColorTemplates.Clear();
	}

	private void addColorToTemplate(Color color)
	{
		GameObject gameObject = UnityEngine.Object.Instantiate(ColorTemplatePrefab.gameObject) as GameObject;
		gameObject.transform.parent = ColorTemplateGrid.transform;
		gameObject.transform.localScale = Vector3.one;
		TextColorTemplate component = gameObject.GetComponent<TextColorTemplate>();
		component.ColorSprite.color = color;
		component.Color = color;
		// The index equals the list position. The list is cleared before rebuilding, so indices
		// start at 0.
		component.GetComponent<UIEventDispatcher>().Index = TextColorTemplates.Count;
		component.GetComponent<UIEventDispatcher>().OnClick += OnClick_ColorTemplate;
		TextColorTemplates.Add(component);
	}

	private void RegenerateColorTemplates()
	{
		base.IsBuildingTemplates = true;
		DestroyColorTemplates();
		foreach (string textColorPackage in UserData.TextColorPackages)
		{
			TextColorPackage textColorPackage2 = ALibrary.LoadPackage<TextColorPackage>("Packages/TextColorPackages/", textColorPackage);
			foreach (Color color in textColorPackage2.Colors)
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
		if (font == null)
		{
			return;
		}
		GameObject gameObject = UnityEngine.Object.Instantiate(FontTemplatePrefab.gameObject) as GameObject;
		gameObject.transform.parent = FontTemplateGrid.transform;
		gameObject.transform.localScale = Vector3.one;
		TextFontTemplate component = gameObject.GetComponent<TextFontTemplate>();
		component.Label.trueTypeFont = font;
		component.Label.text = DefaultLabel;
		component.CautionLabel.enabled = false;
		if (CheckIndex >= ChangeLabelIndex)
		{
			component.Label.text = ChangeLabel;
			component.CautionLabel.enabled = true;
		}
		component.CheckSprite.enabled = false;
		// Only the template using CurrentFont is checked. It becomes SelectedFontButton.
		if (component.Label.trueTypeFont == CurrentFont)
		{
			component.CheckSprite.enabled = true;
			doFontCheckButtonCheck(component);
		}
		component.GetComponent<UIEventDispatcher>().Index = TextFontTemplates.Count;
		component.GetComponent<UIEventDispatcher>().OnClick += OnClick_FontTemplate;
		TextFontTemplates.Add(component);
	}

	private void RegenerateFontTemplates()
	{
		base.IsBuildingTemplates = true;
		DestroyFontTemplates();
		// The default font is always template 0.
		addFontToTemplate(DefaultFont);
		foreach (string fontPackage in UserData.FontPackages)
		{
			TextFontPackage textFontPackage = ALibrary.LoadPackage<TextFontPackage>("Packages/FontPackages/", fontPackage);
			if (!(textFontPackage != null) || textFontPackage.Fonts == null)
			{
				// Skipped packages do not advance CheckIndex.
				continue;
			}
			foreach (Font font in textFontPackage.Fonts)
			{
				addFontToTemplate(font);
				CheckIndex++;
			}
		}
		// The counter is reset so the next rebuild numbers package fonts from zero again.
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
			CurrentFont = textFontTemplate.Label.trueTypeFont;
			doFontCheckButtonCheck(textFontTemplate);
			UpdatePreviewLabel();
		}
	}

	private void doFontCheckButtonCheck(TextFontTemplate fontTemplate)
	{
		// After a rebuild this may be a destroyed template. Unity's == treats that as null, so it
		// is skipped.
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
			// The stamp gets the preview label itself, carrying its text, font and color.
			StampTemplate.Label = PreviewLabel;
			SimpleSingleton<StudioStampManager>.GetInstance.GenerateStamp(StampTemplate);
		}
		// Libraries close even when the text is empty and no stamp is made.
		SimpleSingleton<LibraryController>.GetInstance.DisableAllLibraries();
	}
}
