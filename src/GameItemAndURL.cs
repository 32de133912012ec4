/// <summary>
/// Holds item identifier strings for three currency kinds and two other items, plus the base URLs
/// for support pages and banner images.
/// </summary>
public static class GameItem
{
    public const string Item_Charge_Currency = "I9000001";
    public const string Item_Free_Currency = "I9000002";
    public const string Item_Game_Currency = "I9000003";

    public const string Item_5050 = "I0000006";
    public const string Item_Audience = "I0000007";
}

public static class GameURL
{
    /// <summary>
    /// The {0} placeholder takes the user's support code.
    /// </summary>
    public const string GameURL_SUPPORT = "http://gameapi.example/support/top/{0}";
    public const string GameURL_BANNER_IMG = "http://gameapi.example/images/banner/";
}
