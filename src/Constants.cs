public static class Constants {

	/// <summary>
	/// Reference resolution in landscape, 1280 by 720.
	/// </summary>
	public const int TargetHeight = 720;
	public const int TargetWidth = 1280;

	/// 共通URL

	// サーバー
	public const string BaseName = "Maruko"; // ベース名称

	// 各WEB
	public const string FileURI = "file://";
	public const string SupportURL = "http://www.google.com"; // サポートページ
	public const string PrivacyPolicyURL = "http://www.google.com"; // プライバシーポリシーページ
	public const string InquiryURL = "http://www.google.com"; // 問い合わせページ

	/// <summary>
	/// A single fixed file name, so each temporary save overwrites the previous picture.
	/// </summary>
	public const string TmpPictureName = "TMP_PIC.jpg"; //一時保存される画像のファイル名

	/// <summary>
	/// HTTP success status code.
	/// </summary>
	public const int Response_Status_OK = 200;

	/// SCENE
	public static string Scene_Top = "TopScene";
	public static string Scene_AssetBundle = "AssetBundleScene";
	public static string Scene_Main = "MainScene";
	public static string Scene_Camera = "CameraScene"; // 撮影画面
	public static string Scene_Crop = "CropScene";
	public static string Scene_Studio = "StudioScene";
	public static string Scene_Loading = "LoadingScene";
	/// <summary>
	/// The shop scene name points to a scene named IAPTestScene.
	/// </summary>
	public static string Scene_Shop = "IAPTestScene"; // ショップ
	public const string Scene_Maintenance = "MaintenanceScene"; // メンテナンス

	/// <summary>
	/// These must match layer indices set up in the Unity project. MultiModelManager hit-tests
	/// against Layer_Camera3DClickable.
	/// </summary>
	public static int Layer_Camera3DClickable = 11;
	public static int Layer_Stamps = 23;
	public static int Layer_Pen = 24;

	/// BGM
	public static string BGM_TOP = "Sound/BGM/Top";
	public static string BGM_MYPAGE = "Sound/BGM/MyPage";

	/// SE
	public static string SE_TITLETAP = "Sound/SE/SE_TitleTap";
	public static string SE_SELECT = "Sound/SE/SE_ButtonTap";
	public static string SE_CANCEL = "Sound/SE/SE_ButtonCancel";
	public static string SE_ButtonBeep = "Sound/SE/SE_Button13";
	public static string SE_CameraSceneIntro = "Sound/SE/SE_CameraSceneIntro";
	public static string SE_CAMERASHUTTER = "Sound/SE/SE_CameraShutter";
	public static string SE_CameraModelSpawn = "Sound/SE/SE_CameraModelSpawn";

	/// パッケージ
	public const string PackageObjName = "package";

	public const string CameraModels_Path = "CameraModels/";
	public const string ModelPackage_Path = "Packages/ModelPackages/";
	public const string CharacterModelPackage_Path = "Packages/CharacterModelPackages/";
	public const string SpriteStampPackage_Path = "Packages/SpriteStampPackages/";
	public const string FramePackage_Path = "Packages/FramePackages/";
	public const string FontPackage_Path = "Packages/FontPackages/";
	public const string TextColorPackage_Path = "Packages/TextColorPackages/";
	public const string PenPackage_Path = "Packages/PenPackages/";
	
	public const string Prefab_News_Cell = "Prefabs/UI/NewsCell";
	public const string Prefab_Item_Cell = "Prefabs/UI/ItemCell";

	public static string Prefab_BaseContainer = "Base/BaseContainer";
	public static string Prefab_DebugMenu = "Base/DebugMenu";
	public static string Prefab_ScreenTransitionUI = "Base_UI/ScreenTransitionUI";
	public static string Prefab_DialogUI = "Base_UI/DialogControllerUI";

	/// <summary>
	/// PlayerPrefs keys. Renaming one loses the value already stored under the old key.
	/// </summary>
	public static string PLAYER_PREFS_KEY_BGM_VOLUME = "PLAYER_PREFS_KEY_BGM_VOLUME";
	public static string PLAYER_PREFS_KEY_SE_VOLUME = "PLAYER_PREFS_KEY_SE_VOLUME";

	public const string MIGRATION_KEY = "MIGRATION_KEY";
	public const string HIDE_NEWS_KEY = "HIDE_NEWS_KEY";
	public static string USER_NEWS_HISTORY = "USER_NEWS_HISTORY";

	/// <summary>
	/// Sentinel meaning no data, chosen to stay apart from valid non-negative values.
	/// </summary>
	public const int RET_NO_DATA = -1;

	/// <summary>
	/// Marker value for a finished tutorial.
	/// </summary>
	public const int TUTORIAL_FINISH = 999;

	/// <summary>
	/// {0} is the start and {1} the end of the maintenance term, each formatted with
	/// Maintenance_Date_Format.
	/// </summary>
	public const string Maintenance_Term_Format = "-- {0}〜{1} --";
	/// <summary>
	/// .NET date pattern giving month, day, hour and minute with Japanese unit suffixes.
	/// </summary>
	public const string Maintenance_Date_Format = "MM月dd日HH時mm分";
}
