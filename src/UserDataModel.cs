using UnityEngine;
using Models;

/// <summary>
/// ---------------------------------------
/// ユーザー情報系
/// </summary>
public class UserDataModel : MonoSingleton<UserDataModel>
{
    /// <summary>
    /// Has no setter outside this class; it only shows whether loading has finished.
    /// </summary>
    public bool IsLoaded{ get; private set; }

    /// <summary>
    /// ユーザーアカウント情報
    /// </summary>
    [HideInInspector]
    public Models.UserAccount userAccount = new Models.UserAccount();

    /// <summary>
    /// クライアント情報
    /// </summary>
    [HideInInspector]
    public SystemDataModel SystemInfo = new SystemDataModel();

    /// <summary>
    /// ユーザー所有アイテム
    /// </summary>
    [HideInInspector]
    public PlayerItemContainer userItems = new PlayerItemContainer();

    /// <summary>
    /// ユーザーへの贈り物
    /// </summary>
    [HideInInspector]
    public Models.PlayerPresentList userPresents = new Models.PlayerPresentList();

    /// <summary>
    /// プレイヤー情報
    /// </summary>
    [HideInInspector]
    public Models.UserInfoModel UserInfo = new Models.UserInfoModel();

    /// <summary>
    /// ブラックリスト
    /// </summary>
    [HideInInspector]
    public BlackListContainer BlacklistData = new BlackListContainer();

    /// <summary>
    /// ログインボーナス
    /// </summary>
    [HideInInspector]
    public Models.LoginBonusModel LoginBonusInfo = new Models.LoginBonusModel();

    /// <summary>
    /// 招待コード情報
    /// </summary>
    [HideInInspector]
    public Models.InviteInfoModel InviteInfo = new Models.InviteInfoModel();

    /// <summary>
    /// ユーザー所有メダル
    /// </summary>
    [HideInInspector]
    public PlayerMedalConstainer medals = new PlayerMedalConstainer();

    /// <summary>
    /// システムメッセージ
    /// </summary>
    [HideInInspector]
    public SystemMessageContainer Messages = new SystemMessageContainer();

    /// <summary>
    /// フレンド
    /// </summary>
    [HideInInspector]
    public FriendContainer Friends = new FriendContainer();

    /// <summary>
    /// ゲーム内ショップ
    /// </summary>
    [HideInInspector]
    public ShopContainer Shops = new ShopContainer();

    /// <summary>
    /// システムテキスト
    /// </summary>
    [HideInInspector]
    public SystemTextContainer sysTexts = new SystemTextContainer();

    /// <summary>
    /// 購入アイテムマスタ
    /// </summary>
    [HideInInspector]
    public PurchaseItemContainer purchase = new PurchaseItemContainer();

    /// <summary>
    /// ニュースマスタ
    /// </summary>
    [HideInInspector]
    public NewsListContainer newslist = new NewsListContainer();

    /// <summary>
    /// ヘルプマスタ
    /// </summary>
    [HideInInspector]
    public HelpListContainer helplist = new HelpListContainer();

	/// <summary>
	/// 取得可能アイテムのマスタ情報
	/// </summary>
	[HideInInspector]
	public MasterObjectModel MasterObjects = new MasterObjectModel();

    /// <summary>
    /// バナーマスタ
    /// </summary>
    [HideInInspector]
    public MasterBannerConstainer MasterBanners = new MasterBannerConstainer();

    /// <summary>
    /// ランキングマスタ
    /// </summary>
    [HideInInspector]
    public MasterRankContainer MasteRrankList = new MasterRankContainer();

	/// <summary>
	/// ガチャ情報
	/// </summary>
	[HideInInspector]
	public GachaInfoContainer GachaInfo = new GachaInfoContainer();

	/// <summary>
	/// サーバーメンテナンス情報
	/// </summary>
	[HideInInspector]
	public CurrentMaintenanceInfoModel CurrentMaintenanceInfo = new CurrentMaintenanceInfoModel();

	/// <summary>
	/// ガチャ結果を選択画面まで飛ばすデータ
	/// </summary>
	[HideInInspector]
	public GachaResult CurrentGachaResult = new GachaResult();

	/// <summary>
	/// ローディング画面制御用データ
	/// </summary>
	[HideInInspector]
    public LoadScreenManageModel LoadScreenManageModel = new LoadScreenManageModel();

	/// <summary>
	/// 購入可能金額情報
	/// </summary>
	[HideInInspector]
	public PurchageAgeInfoModel PurchageAgeInfo = new PurchageAgeInfoModel();

    /// <summary>
    /// お知らせを表示しない
    /// </summary>
    [HideInInspector]
    public NewsNotShowInfoModel NewsNotShowInfo = new NewsNotShowInfoModel();

    /// <summary>
    /// バージョン情報
    /// </summary>
    [HideInInspector]
    public CurrentVersionInfoModel CurrentVersionInfo = new CurrentVersionInfoModel();
}
