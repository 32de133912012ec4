/*
 * Runs the studio's model library. It has a lock overlay that shows localized text for a lock
 * state and forwards unlock clicks to its library. The library loads model packages as category
 * buttons and fills a pooled grid of model templates for the selected category. Rebuilding
 * categories resets the current index and then selects the first category, which highlights its
 * button, runs the lock check and starts the template coroutine. Category selection is ignored
 * while templates are being built. Each template's lock state comes from shop info looked up by
 * product ID, and is read again when the library opens and after an unlock menu closes.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Overlay whose mode decides both its visibility and the localized strings on its labels; the
/// unlock button acts on whatever mode was last set.
/// </summary>
public class LockScreenController : MonoBehaviour {

  public enum LockMode {

    None,
    LockByIAP,
    Open,
    Error
  }

  public UILabel LockLabel;
  public UILabel UnlockButtonLabel;
  public ALibrary LibraryHolder;

  public GameObject ButtonObject;

  public LockMode CurrentLockMode { get; private set; }

  /// <summary>
  /// Only a true result refreshes the library's category, which rebuilds its templates and lock
  /// state; a false result changes nothing.
  /// </summary>
  void onReceiveFanClubResult(bool result) {
    if (result) {
      LibraryHolder.RefreshCategory();
    }
  }

  /// <summary>
  /// Only LockByIAP starts an unlock, through the library's package unlock; every other mode falls
  /// through the switch and does nothing.
  /// </summary>
  public void DoUnlockProcess(LockScreenController.LockMode lockMode) {

    switch (lockMode) {

    case LockScreenController.LockMode.LockByIAP:
      LibraryHolder.OnClick_UnlockPackage();
      break;
    }

  }

  public void OnClick_UnlockButton() {
    DoUnlockProcess(CurrentLockMode);
  }

  public void SetDisplayMode(LockMode mode) {
    // The mode is stored before the UI changes so a later unlock click acts on it. None and Open
    // hide the overlay, LockByIAP shows it with only the button text visible, and Error shows the
    // failure label and hides ButtonObject, which the other modes leave as it is.
    CurrentLockMode = mode;

    switch (mode) {
    case LockMode.None:
      gameObject.SetActive(false);
      break;
    case LockMode.LockByIAP:
      gameObject.SetActive(true);

      LockLabel.text = Localization.Get("Studio_Lock_IAPLockedContent");
      // The lock text is assigned but its label stays hidden, so only the unlock button text is
      // seen in this mode.
      LockLabel.gameObject.SetActive(false);

      UnlockButtonLabel.text = Localization.Get("Studio_Lock_buttonIAPUnlock");

      break;
    case LockMode.Open:
      gameObject.SetActive(false);
      LockLabel.text = Localization.Get("Studio_Lock_DecideIAPUnlock");
      LockLabel.gameObject.SetActive(false);
      UnlockButtonLabel.text = Localization.Get("Studio_Lock_DecideIAPUnlock");
      break;

    case LockMode.Error:
      gameObject.SetActive(true);
          LockLabel.gameObject.SetActive(true);
          LockLabel.text = Localization.Get("Support_RestorePurchase_Fail");
          ButtonObject.SetActive(false);
          break;
    }
  }
}

/// <summary>
/// Category button for one loaded ModelPackage; Package is assigned when the button is built and
/// read when the category is selected.
/// </summary>
public class ModelCategory : MonoBehaviour {
  public UITexture CategoryIcon;

  [HideInInspector]
  public ModelPackage Package = null;
}

public class ModelLibrary : ALibrary {
  public UIScrollView ModelCategoryScrollView;
  public UIGrid ModelCategoryGrid;
  public ModelCategory ModelCategoryPrefab;
  public UIScrollView ModelScrollView;
  public UIGrid ModelLibraryGrid;
  public ModelTemplate ModelTemplatePrefab;

  private UIButton SelectedButton;
  private List<ModelCategory> ModelCategories = new List<ModelCategory>();

  /// <summary>
  /// Position in ModelCategories of the shown category, or -1 when none; rebuilding the categories
  /// resets it to -1.
  /// </summary>
  private int CurrentCategoryIndex = -1;

  private List<ModelTemplate> ModelTemplates = new List<ModelTemplate>();

  private PoolSystem TemplatePool = new PoolSystem();

  public CameraSceneUIController UIController;

  protected override void Start () {
    base.Start();

    LibraryFoldTweener.ResetToBeginning();

    // Pre-creates ten template objects under the grid; templates taken from the pool are
    // re-parented and reconfigured each time a category is shown.
    TemplatePool.GeneratePoolFromPrefab(ModelTemplatePrefab.gameObject, 10, ModelLibraryGrid.transform);
  }

  public void OpenLibrary() {
    // Lock states are read again before the library is shown so the templates match the current
    // shop info.
    RefreshLockInfo();

    gameObject.SetActive(true);
    CloseZone.SetActive(true);
    LibraryFoldTweener.PlayForward();
  }

  /// <summary>
  /// Only the close zone and the tween are reversed; the library object itself stays active.
  /// </summary>
  public void CloseLibrary() {
    CloseZone.SetActive(false);
    LibraryFoldTweener.PlayReverse();
  }

  void DestroyAllModelCategories() {
    foreach (var cat in ModelCategories) {
      Object.Destroy(cat.gameObject);
    }

    ModelCategories.Clear();

    CurrentCategoryIndex = -1;
  }

  protected override IEnumerator RegenerateCategories_IE() {

    IsBuildingCategories = true;

    DestroyAllModelCategories();
    // Packages load one after another, and the coroutine yields until each load completes. A
    // package that fails to load or lacks a ModelPackage component gets no button.
    foreach (var packageName in UserData.ModelPackages) {

      var asyncOp = LoadPackageAsync<GameObject>("Packages/ModelPackages/",
                                                        packageName);
      yield return asyncOp;

      var packageHolder = AssetLoader.LoadAssetFromAsyncOp<GameObject>(asyncOp);
      ModelPackage package = packageHolder != null ? packageHolder.GetComponent<ModelPackage>() : null;
      if (package != null) {

        GameObject newCategoryObj =
          Object.Instantiate(ModelCategoryPrefab.gameObject) as GameObject;
        newCategoryObj.transform.parent = ModelCategoryGrid.transform;
        newCategoryObj.transform.localScale = Vector3.one;
        ModelCategory newCategory = newCategoryObj.GetComponent<ModelCategory>();
        newCategory.Package = package;

        newCategory.CategoryIcon.mainTexture = package.CategoryIconTexture;

        // The index is the list count before adding, so it equals the button's list position: the
        // third kept package gets index 2 even if an earlier package was skipped.
        newCategory.GetComponent<UIEventDispatcher>().Index =
          ModelCategories.Count;
        newCategory.GetComponent<UIEventDispatcher>().OnClick +=
          OnClick_Category;

        ModelCategories.Add(newCategory);
      }
    }
    ModelCategoryGrid.Reposition();
    ModelCategoryScrollView.ResetPosition();

    // The destroy step reset CurrentCategoryIndex to -1, so selecting 0 passes the same-index
    // check.
    if (ModelCategories.Count > 0) {
      OnClick_Category(0);
    }

    IsBuildingCategories = false;
    yield break;
  }

  /// <summary>
  /// Uses disabledSprite to keep a button's own normal sprite while it is selected. For a button
  /// with normal 'a' and pressed 'a_p', selecting gives normal 'a_p' and disabled 'a', and
  /// deselecting restores normal to 'a'.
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
    if (categoryIndex < 0 || categoryIndex >= ModelCategories.Count) {
      return;
    }

    // Re-clicking the shown category does nothing; RefreshCategory calls displayCategory directly
    // to get past this check.
    if (CurrentCategoryIndex == categoryIndex) {
      return;
    }

    displayCategory(categoryIndex);
  }

  void displayCategory(int categoryIndex) {
    // While a template build is running the request is dropped and the current index is left
    // unchanged.
    if (IsBuildingTemplates) {
      return;
    }

    var category = ModelCategories[categoryIndex];

    CurrentCategoryIndex = categoryIndex;

    doRadioButtonCheck(category.gameObject);

    doLockCheck(category.Package);

    StartCoroutine(RegenerateModelLibrary_IE(category));
  }

  public override void RefreshCategory () {
    if (CurrentCategoryIndex >= 0) {
      displayCategory(CurrentCategoryIndex);
    }
  }

  /// <summary>
  /// Templates are deactivated rather than destroyed, and emptying the list restarts new dispatcher
  /// indices at 0.
  /// </summary>
  void DestroyAllModelTemplates() {
    foreach (var modelTemp in ModelTemplates) {
      modelTemp.gameObject.SetActive(false);
    }
    ModelTemplates.Clear();
  }

  public void RefreshLockInfo() {
    foreach (var modelTemp in ModelTemplates)  {
      var shopinfo = MonoSingleton<UserDataModel>.GetInstance.Shops.GetCharacterInfo(modelTemp.ModelInfos.ProductID);
      LockScreenController.LockMode mode =  GetLockMode(shopinfo);

      modelTemp.SetLockMode(mode);
    }
  }

  IEnumerator RegenerateModelLibrary_IE(ModelCategory category) {
    IsBuildingTemplates = true;

    DestroyAllModelTemplates();

    // Models with no ModelInfos, an empty product ID or no shop entry are skipped, so dispatcher
    // indices count only the models that are shown.
    foreach (var modelInfo in category.Package.Models) {

      if(modelInfo.Model == null) {
        continue;
      }

      if(string.IsNullOrEmpty(modelInfo.Model.ProductID)) {
        continue;
      }

      var shopInfo = MonoSingleton<UserDataModel>.GetInstance.Shops.GetCharacterInfo(modelInfo.Model.ProductID);

      if (shopInfo == null) {
        continue;
      }

      GameObject newTemplateObj = TemplatePool.Get();
      newTemplateObj.SetActive(true);
      newTemplateObj.transform.parent = ModelLibraryGrid.transform;
      newTemplateObj.transform.localScale = Vector3.one;

      ModelTemplate newTemplate = newTemplateObj.GetComponent<ModelTemplate>();
      if (modelInfo.ModelIcon != null) {
        newTemplate.ModelIcon.mainTexture = modelInfo.ModelIcon;
      }
      newTemplate.ModelInfos = modelInfo.Model;
      newTemplate.ModelPrefab = modelInfo.Model.gameObject;
      // Name and price come from the shop entry, not from the package description.
      newTemplate.ModelName.text = shopInfo.name;
      newTemplate.ModelPrice.text = shopInfo.consume_num.ToString();

      var mode = GetLockMode(shopInfo);
      newTemplate.SetLockMode(mode);

      newTemplate.OnClicked_Unlock += OnClick_UnlockTemplate;

      var dispatcher = newTemplate.GetComponent<UIEventDispatcher>();
      dispatcher.Index = ModelTemplates.Count;
      dispatcher.ResetEvent();
      dispatcher.OnClick += OnClick_ModelTemplate;

      ModelTemplates.Add(newTemplate);
    }
    ModelLibraryGrid.Reposition();
    ModelScrollView.ResetPosition();

    IsBuildingTemplates = false;
    yield break;
  }

  /// <summary>
  /// Records the model as the unlock target and shows its preview and the device menu for its shop
  /// entry. It then waits for the menu to close before reading the lock states again.
  /// </summary>
  public void OnClick_UnlockTemplate(ModelTemplate modelTemplate) {
    SetTargetUnlockPackage(modelTemplate.ModelInfos);
    Models.ShopItemModel shopInfo = MonoSingleton<UserDataModel>.GetInstance.Shops.GetCharacterInfo(modelTemplate.ModelInfos.ProductID);
    UIController.SetShowPreviewModel(modelTemplate.ModelInfos.PreviewTexture);
    UIController.ShowDeviceMenu(shopInfo);

    StartCoroutine(WaitToRefresh_IE());
  }

  IEnumerator WaitToRefresh_IE() {
    // Yielding 0 waits one frame per check, so the lock states refresh on the first frame after
    // the menu stops showing.
    while (SimpleSingleton<NavMenuManager>.GetInstance.IsShowing) {
      yield return 0;
    }

    RefreshLockInfo();
  }

  /// <summary>
  /// Out-of-range indices are ignored. A valid template's prefab goes to the model manager and the
  /// library closes; a template with no prefab leaves the library open.
  /// </summary>
  public void OnClick_ModelTemplate(int templateIndex) {
    if (templateIndex < 0 || templateIndex >= ModelTemplates.Count) {
      return;
    }

    GameObject newModel = null;

    ModelTemplate modelTemplate = ModelTemplates[templateIndex];

    if (modelTemplate != null) {
      newModel = modelTemplate.ModelPrefab;
    }


    if (newModel != null) {

      SimpleSingleton<MultiModelManager>.GetInstance.TryCreateNewModel(newModel);
      CloseLibrary();

    }
    else {

    }
  }
}

/// <summary>
/// Package asset that lists the models of one category, along with the icon for its category
/// button.
/// </summary>
public class ModelPackage : Package {
  public Texture CategoryIconTexture; // use in library
  public List<ModelDescription> Models = new List<ModelDescription>();

  [System.Serializable]
  public class ModelDescription {
    public ModelInfos Model;
    public Texture ModelIcon;
    public string ModelName;
  }
}
