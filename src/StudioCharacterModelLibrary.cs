/*
 * Holds the studio's character-stamp and frame libraries and the controller that switches between
 * library panels. Each library rebuilds its category buttons from the user's package names,
 * selects the first one, and fills a pooled grid of templates for it. Clicking a template either
 * generates a stamp and closes every library, or applies a frame to the studio's frame texture and
 * records a history entry. The controller keeps one current library and opens it by activating its
 * holder and playing its fold tween; pressing the same tab again closes it. Its lookup from
 * library type to holder also moves the highlighted tab button.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Character model stamp library: packages load synchronously, and only stamps whose shop lock mode
/// is neither LockByIAP nor Error are listed.
/// </summary>
public class StudioCharacterModelLibrary : ALibrary {

  public UIScrollView StampCategoryScrollView;
  public UIGrid StampCategoryGrid;
  public SpriteCharacterModelCategory StampCategoryPrefab;
  public UIScrollView StampScrollView;
  public UIGrid StampLibraryGrid;
  public SpriteStampTemplate StampTemplatePrefab;

  const string CategoryIconSpriteName = "CategoryIcon";

  private UIButton SelectedButton;
  private List<SpriteCharacterModelCategory> StampCategories = new List<SpriteCharacterModelCategory>();

  /// <summary>
  /// -1 means no category is shown; rebuilding the categories resets it so the first one can be
  /// selected again.
  /// </summary>
  private int CurrentCategoryIndex = -1;

  private List<SpriteStampTemplate> StampTemplates = new List<SpriteStampTemplate>();
  string[] modelPackagename = new string[] { };

  private PoolSystem TemplatePool = new PoolSystem();
  private int CategoryTextStamp = 5;
  private int DefaultSize = 135;
  private int ClickCategory = -1;
  private int ScaleSize = 260;

  void Awake() {
    // Fifteen templates are pre-created under the stamp grid in Awake, which runs before any
    // Start.
    TemplatePool.GeneratePoolFromPrefab(StampTemplatePrefab.gameObject, 15, StampLibraryGrid.transform);
  }

  void DestroyAllStampCategories() {
    foreach (var stampCat in StampCategories) {
      Object.Destroy(stampCat.gameObject);
    }

    StampCategories.Clear();

    CurrentCategoryIndex = -1;
  }

  /// <summary>
  /// Each package loads synchronously, so the coroutine runs to its yield break without pausing.
  /// Packages that are missing or have no Frames list get no button.
  /// </summary>
  protected override IEnumerator RegenerateCategories_IE() {

    IsBuildingCategories = true;

    DestroyAllStampCategories();
    foreach (var packageName in UserData.CharacterModelPackages) {
      SpriteCharacterModelPackage package =
        LoadPackage<SpriteCharacterModelPackage>("Packages/CharacterModelPackages/",
          packageName);

      if (package != null && package.Frames != null) {

        GameObject newCategoryObj =
          Object.Instantiate(StampCategoryPrefab.gameObject) as GameObject;
        newCategoryObj.transform.parent = StampCategoryGrid.transform;
        newCategoryObj.transform.localScale = Vector3.one;
        SpriteCharacterModelCategory newCategory =
          newCategoryObj.GetComponent<SpriteCharacterModelCategory>();
        newCategory.Package = package;

        // Every category button is given the same sprite name rather than an icon from its
        // package.
        newCategory.CategoryIcon.spriteName = CategoryIconSpriteName;

        // The index is the count before adding, so it matches the button's position in
        // StampCategories.
        newCategory.GetComponent<UIEventDispatcher>().Index =
          StampCategories.Count;
        newCategory.GetComponent<UIEventDispatcher>().OnClick +=
          OnClick_Category;

        StampCategories.Add(newCategory);
      }
    }
    StampCategoryGrid.Reposition();
    StampCategoryScrollView.ResetPosition();

    // The destroy step reset CurrentCategoryIndex to -1, so index 0 passes the same-index check.
    if (StampCategories.Count > 0) {
      OnClick_Category(0);
    }

    IsBuildingCategories = false;
    yield break;
  }

  /// <summary>
  /// disabledSprite holds the selected button's own normal sprite so the previous selection can be
  /// restored when another button is chosen.
  /// </summary>
  void doRadioButtonCheck(GameObject buttonHolder) {
    UIButton buttonObj = buttonHolder.GetComponent<UIButton>();

    if (SelectedButton != null) {
      SelectedButton.normalSprite = SelectedButton.disabledSprite;
      SelectedButton = null;
    }

    buttonObj.disabledSprite = buttonObj.normalSprite;
    buttonObj.normalSprite = buttonObj.pressedSprite;
    SelectedButton = buttonObj;
  }

  public void OnClick_Category(int categoryIndex) {
    if (categoryIndex < 0 || categoryIndex >= StampCategories.Count) {
      return;
    }

    // Re-clicking the shown category is ignored; RefreshCategory goes straight to displayCategory
    // to rebuild it anyway.
    if (CurrentCategoryIndex == categoryIndex) {
      return;
    }

    displayCategory(categoryIndex);
  }

  void displayCategory(int categoryIndex) {
    // A click that arrives during a template build is dropped without changing the current index.
    if (IsBuildingTemplates) {
      return;
    }

    var category = StampCategories[categoryIndex];

    CurrentCategoryIndex = categoryIndex;

    doRadioButtonCheck(category.gameObject);

    doLockCheck(category.Package);

    StartCoroutine(RegenerateStampLibrary(category));
  }

  /// <summary>
  /// Rebuilds the current category, for example after an unlock, when one has been selected.
  /// </summary>
  public override void RefreshCategory () {
    if (CurrentCategoryIndex >= 0) {
      displayCategory(CurrentCategoryIndex);
    }
  }

  /// <summary>
  /// Templates are deactivated instead of destroyed; clearing the list restarts dispatcher indices
  /// at 0.
  /// </summary>
  void DestroyAllStampTemplates() {
    foreach (var stampTemp in StampTemplates) {
      stampTemp.gameObject.SetActive(false);
    }
    StampTemplates.Clear();
  }

  IEnumerator RegenerateStampLibrary(SpriteCharacterModelCategory category) {
    IsBuildingTemplates = true;

    DestroyAllStampTemplates();

    if (category.Package != null && category.Package.Frames != null) {
      // Locked stamps and stamps whose lookup failed are skipped, so dispatcher indices count only
      // the listed stamps. With stamps A (Open), B (LockByIAP) and C (None), A gets index 0 and C
      // gets index 1.
      foreach (var frameTex in category.Package.Frames) {

        var ss = MonoSingleton<UserDataModel>.GetInstance.Shops.GetCharacterInfo(frameTex.ModelStamp.ProductID);
        LockScreenController.LockMode mode =  GetLockMode(ss);

        if (mode == LockScreenController.LockMode.LockByIAP || mode == LockScreenController.LockMode.Error) {
          continue;
        }

        addNewTempalate(frameTex.ModelStamp.StampModelTexture);

      }
    }

    StampLibraryGrid.Reposition();
    StampScrollView.ResetPosition();

    IsBuildingTemplates = false;
    yield break;
  }

  /// <summary>
  /// Takes a pooled template, re-parents it to the grid at unit scale, sets its texture and frame
  /// width, and wires its click to OnClick_StampTemplate with its list position as the index.
  /// </summary>
  void addNewTempalate(Texture StampTexture) {
    GameObject newTemplateObj = TemplatePool.Get();
    newTemplateObj.SetActive(true);
    newTemplateObj.transform.parent = StampLibraryGrid.transform;
    newTemplateObj.transform.localScale = Vector3.one;

    SpriteStampTemplate newTemplate = newTemplateObj.GetComponent<SpriteStampTemplate>();
    newTemplate.Stamp.mainTexture = StampTexture;

    if(ClickCategory == CategoryTextStamp) {
      newTemplate.TargetFrame.width = ScaleSize;
    }
    else { 
      newTemplate.TargetFrame.width = DefaultSize;
    }

    var dispatcher = newTemplate.GetComponent<UIEventDispatcher>();
    dispatcher.Index = StampTemplates.Count;
    dispatcher.ResetEvent();
    dispatcher.OnClick += OnClick_StampTemplate;

    StampTemplates.Add(newTemplate);
  }

  public void OnClick_StampTemplate(int templateIndex) {
    if (templateIndex < 0 || templateIndex >= StampTemplates.Count) {
      return;
    }

    // The element is read through the StampTemplate type that StudioStampManager.GenerateStamp
    // receives.
    StampTemplate template = StampTemplates[templateIndex];

    // Each click sets the stamp width to 170 before generating, then closes every library through
    // LibraryController.
    SimpleSingleton<StudioStampManager>.GetInstance.SetStampWidth(170);
    SimpleSingleton<StudioStampManager>.GetInstance.GenerateStamp(template);
    SimpleSingleton<LibraryController>.GetInstance.DisableAllLibraries();

  }
}

/// <summary>
/// Category button for one frame package; Package is set when the button is built.
/// </summary>
public class FrameCategory : MonoBehaviour {
  [HideInInspector]
  public FramePackage Package = null;

  public UITexture TextureIcon;
}

/// <summary>
/// Frame package asset; a null entry in Frames is shown in the library as NoFrameTexture.
/// </summary>
public class FramePackage : Package {
  public Texture CategoryIconTexture; // use in library
  public List<Texture> Frames = new List<Texture>();
}

public class FrameTemplate : MonoBehaviour {
  public UITexture Texture;
}

/// <summary>
/// Frame library: selecting a template writes its texture to the shared FrameTexture, or clears it
/// when the no-frame tile is chosen.
/// </summary>
public class StudioFrameLibrary : ALibrary {
  public UIScrollView FrameCategoryScrollView;
  public UIGrid FrameCategoryGrid;
  public FrameCategory FrameCategoryPrefab;
  public UIScrollView FrameScrollView;
  public UIGrid FrameLibraryGrid;
  public FrameTemplate FrameTemplatePrefab;
  public UITexture FrameTexture;
  public Texture NoFrameTexture;

  private UIButton SelectedButton;
  private List<FrameCategory> FrameCategories = new List<FrameCategory>();

  private int CurrentCategoryIndex = -1;

  /// <summary>
  /// Holds FrameTemplate instances in display order; a template's dispatcher index is its position
  /// here.
  /// </summary>
  private List<FrameTemplate> StampTemplates = new List<FrameTemplate>();

  private PoolSystem TemplatePool = new PoolSystem();

  void Awake() {
    // Five templates are pre-created under the frame grid in Awake.
    TemplatePool.GeneratePoolFromPrefab(FrameTemplatePrefab.gameObject, 5, FrameLibraryGrid.transform);
  }

  void DestroyAllStampCategories() {
    foreach (var stampCat in FrameCategories) {
      Object.Destroy(stampCat.gameObject);
    }

    FrameCategories.Clear();

    CurrentCategoryIndex = -1;
  }

  protected override IEnumerator RegenerateCategories_IE() {

    IsBuildingCategories = true;

    // Resets CurrentCategoryIndex to -1 so that selecting index 0 at the end isn't ignored as a
    // repeat.
    DestroyAllStampCategories();
    foreach (var packageName in UserData.FramePackages) {
      FramePackage package =
        LoadPackage<FramePackage>("Packages/FramePackages/",
          packageName);

      // Packages that are missing or have no Frames list get no button.
      if (package != null && package.Frames != null) {

        GameObject newCategoryObj =
          Object.Instantiate(FrameCategoryPrefab.gameObject) as GameObject;
        newCategoryObj.transform.parent = FrameCategoryGrid.transform;
        newCategoryObj.transform.localScale = Vector3.one;
        FrameCategory newCategory = newCategoryObj.GetComponent<FrameCategory>();
        newCategory.Package = package;

        newCategory.TextureIcon.mainTexture = package.CategoryIconTexture;

        newCategory.GetComponent<UIEventDispatcher>().Index =
          FrameCategories.Count;
        newCategory.GetComponent<UIEventDispatcher>().OnClick +=
          OnClick_Category;

        FrameCategories.Add(newCategory);
      }
    }
    FrameCategoryGrid.Reposition();
    FrameCategoryScrollView.ResetPosition();

    if (FrameCategories.Count > 0) {
      OnClick_Category(0);
    }

    IsBuildingCategories = false;
    yield break;
  }

  void doRadioButtonCheck(GameObject buttonHolder) {
    UIButton buttonObj = buttonHolder.GetComponent<UIButton>();

    if (SelectedButton != null) {
      SelectedButton.normalSprite = SelectedButton.disabledSprite;
      SelectedButton = null;
    }

    buttonObj.disabledSprite = buttonObj.normalSprite;
    buttonObj.normalSprite = buttonObj.pressedSprite;
    SelectedButton = buttonObj;
  }

  public void OnClick_Category(int categoryIndex) {
    if (categoryIndex < 0 || categoryIndex >= FrameCategories.Count) {
      return;
    }

    // Repeat clicks on the shown category are ignored; RefreshCategory skips this check.
    if (CurrentCategoryIndex == categoryIndex) {
      return;
    }

    displayCategory(categoryIndex);
  }

  void displayCategory(int categoryIndex) {
    // A selection made during a template build is dropped and the current index stays as it was.
    if (IsBuildingTemplates) {
      return;
    }

    var category = FrameCategories[categoryIndex];

    CurrentCategoryIndex = categoryIndex;

    doRadioButtonCheck(category.gameObject);

    doLockCheck(category.Package);

    StartCoroutine(RegenerateFrameLibrary_IE(category));
  }

  public override void RefreshCategory () {
    if (CurrentCategoryIndex >= 0) {
      displayCategory(CurrentCategoryIndex);
    }
  }

  void DestroyAllFrameTemplates() {
    foreach (var stampTemp in StampTemplates) {
      stampTemp.gameObject.SetActive(false);
    }
    StampTemplates.Clear();
  }

  void addNewTempalate(Texture frameTexture) {
    GameObject newTemplateObj = TemplatePool.Get();
    newTemplateObj.SetActive(true);
    newTemplateObj.transform.parent = FrameLibraryGrid.transform;
    newTemplateObj.transform.localScale = Vector3.one;

    FrameTemplate newTemplate = newTemplateObj.GetComponent<FrameTemplate>();
    // A null frame becomes NoFrameTexture so its tile is visible; OnClick_StampTemplate later
    // compares against NoFrameTexture to clear the frame.
    if (frameTexture == null) {
      frameTexture = NoFrameTexture;
    }
    newTemplate.Texture.mainTexture = frameTexture;

    var dispatcher = newTemplate.GetComponent<UIEventDispatcher>();
    dispatcher.Index = StampTemplates.Count;
    dispatcher.ResetEvent();
    dispatcher.OnClick += OnClick_StampTemplate;

    StampTemplates.Add(newTemplate);
  }

  IEnumerator RegenerateFrameLibrary_IE(FrameCategory category) {
    IsBuildingTemplates = true;

    DestroyAllFrameTemplates();

    if (category.Package != null && category.Package.Frames != null) {
      // Every frame in the package is listed in package order, with no lock filtering.
      foreach (var frameTexture in category.Package.Frames) {
        addNewTempalate(frameTexture);
      }
    }

    FrameLibraryGrid.Reposition();
    FrameScrollView.ResetPosition();

    IsBuildingTemplates = false;
    yield break;
  }

  public void OnClick_StampTemplate(int templateIndex) {
    if (templateIndex < 0 || templateIndex >= StampTemplates.Count) {
      return;
    }

    // The current frame texture is recorded in history before it changes, even when the same frame
    // is picked again.
    SimpleSingleton<HistoryController>.GetInstance.AddFrameAction(FrameTexture.mainTexture);

    var frame = StampTemplates[templateIndex];

    // The no-frame tile sets FrameTexture to null instead of showing its placeholder texture.
    if (frame.Texture.mainTexture == NoFrameTexture) {
      ResetFrameTexture();
    }
    else {
      FrameTexture.mainTexture = frame.Texture.mainTexture;
    }

    // Either way, the frame takes the stamp manager's next depth and is positioned for it.
    FrameTexture.depth = SimpleSingleton<StudioStampManager>.GetInstance.GetNextDepth();
    StudioStampManager.SetDepthPosition(FrameTexture, FrameTexture.depth);

  }

  /// <summary>
  /// A null texture leaves FrameTexture empty, which is the no-frame state.
  /// </summary>
  public void ResetFrameTexture() {
    FrameTexture.mainTexture = null;
  }
}

/// <summary>
/// Tracks which library panel is open and keeps at most one tab button highlighted at a time.
/// </summary>
public class LibraryController : SimpleSingleton<LibraryController> {

  public const float VisualIconLerpSpeed = 5.0f;

  public UITweener FoldTween;

  public UIButton StampButton;
  public UIButton FrameButton;
  public UIButton TextButton;
  public UIButton PenButton;
  public UIButton ModelButton;
  public UIButton ShopButton;

  public ALibrary StampLibraryHolder;
  public ALibrary FrameLibraryHolder;
  public ALibrary TextLibraryHolder;
  public ALibrary PenLibraryHolder;
  public ALibrary CharacterModelLibraryHolder;
  public ALibrary ShopLibraryHolder;

  /// <summary>
  /// True after Fold(true), which plays FoldTween in reverse; Fold(false) plays it forward.
  /// </summary>
  public bool IsFolded {
    get;
    private set;
  }

  public Libraries CurrentLibrary;

  private UIButton SelectedButton;


  void Start() {
    DisableAllLibraries();
  }

  void Fold(bool fold) {
    IsFolded = fold;

    if (IsFolded) {
      FoldTween.PlayReverse();
    }
    else {
      FoldTween.PlayForward();
    }

  }

  public void OnClick_FoldButton() {
    Fold(!IsFolded);
  }

  /// <summary>
  /// Besides returning the holder, every call moves the tab highlight to the matching button. Shop
  /// returns StampLibraryHolder with ShopButton; None and any unmatched value return null and clear
  /// the highlight.
  /// </summary>
  ALibrary GetLibraryHolderForType(Libraries library) {
    ALibrary holder = null;
    UIButton radioButton = null;
    UIButton radioIconButton = null;
    switch (library) {

    case Libraries.Charamodel:
      holder = CharacterModelLibraryHolder;
      radioButton = ModelButton;
      break;
    case Libraries.Stamps:
      holder = StampLibraryHolder;
      radioButton = StampButton;
      break;
    case Libraries.Frames:
      holder = FrameLibraryHolder;
      radioButton = FrameButton;
      break;
    case Libraries.Texts:
      holder = TextLibraryHolder;
      radioButton = TextButton;
      break;
    case Libraries.Pen:
      holder = PenLibraryHolder;
      radioButton = PenButton;
      break;
    case Libraries.Shop:
      holder = StampLibraryHolder;
      radioButton = ShopButton;
      break;
    }

    doRadioButtonCheck(radioButton, radioIconButton);

    return holder;
  }

  private void doRadioButtonCheck(UIButton button, UIButton icon) {
    if (SelectedButton != null) {
      SelectedButton.normalSprite = SelectedButton.disabledSprite;
      SelectedButton = null;
    }

    if (button != null) {
      button.disabledSprite = button.normalSprite;
      button.normalSprite = button.pressedSprite;
      SelectedButton = button;
    }
  }

  public void DisableAllLibraries() {
    // With a current library, only its close zone and tween are closed. With None, as at Start,
    // all five listed holders are deactivated instead. The lookup first highlights the current
    // button, and the later doRadioButtonCheck(null, null) clears that highlight.
    var holder = GetLibraryHolderForType(CurrentLibrary);
    if(holder != null) {
      holder.CloseZone.gameObject.SetActive(false);
      holder.LibraryFoldTweener.PlayReverse();
    }
    else {
      StampLibraryHolder.gameObject.SetActive(false);
      FrameLibraryHolder.gameObject.SetActive(false);
      TextLibraryHolder.gameObject.SetActive(false);
      PenLibraryHolder.gameObject.SetActive(false);
      CharacterModelLibraryHolder.gameObject.SetActive(false);
    }

    SimpleSingleton<PenController>.GetInstance.SetPenActive(false);

    doRadioButtonCheck(null, null);

    // Reset to None last, so a following SelectLibrary call starts with nothing open.
    CurrentLibrary = Libraries.None;
  }

  /// <summary>
  /// Acts as a toggle. Choosing the open library closes it; choosing another closes the current one
  /// first, then highlights and opens the new one. CurrentLibrary is set only when a holder is
  /// found, so an unmapped type leaves it None.
  /// </summary>
  private void SelectLibrary(Libraries library) {
    if (library != CurrentLibrary) {
      DisableAllLibraries();

      var holder = GetLibraryHolderForType(library);

      if(holder != null) {
        holder.gameObject.SetActive(true);
        holder.CloseZone.gameObject.SetActive(true);
        holder.LibraryFoldTweener.PlayForward();
        CurrentLibrary = library;
      }
      else {

      }

    }
    else {
      DisableAllLibraries();
    }
  }

  public void OnClick_Stamp() {
    SelectLibrary(Libraries.Stamps);
  }

  public void OnClick_Frame() {
    SelectLibrary(Libraries.Frames);
  }

  public void OnClick_Text() {
    SelectLibrary(Libraries.Texts);
  }

  public void OnClick_Pen() {
    SelectLibrary(Libraries.Pen);
  }

  public void OnClick_CharacterModel() {
    SelectLibrary(Libraries.Charamodel);
  }

  public void OnClick_Shop() {
  }

  /// <summary>
  /// Rebuilds the open library's current category and re-applies its tab highlight through the
  /// lookup; does nothing when no library is open.
  /// </summary>
  public void DoRefresh() {
    var holder = GetLibraryHolderForType(CurrentLibrary);
    if (holder != null) {
      holder.RefreshCategory();
    }
  }

  /// <summary>
  /// None means no library is open and maps to no holder.
  /// </summary>
  public enum Libraries {
    None,
    Stamps,
    Texts,
    Frames,
    Pen,
    Charamodel,
    Shop
  }
}
