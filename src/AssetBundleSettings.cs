/// <summary>
/// Asset bundle switches, set from the debug menu (which keeps them in PlayerPrefs), and the URL
/// the bundles are downloaded from.
/// </summary>
public static class AssetBundleSettings
{
    public enum AssetBundleURLType
    {
        Dev,
        Release,
        Custom
    }

    public static AssetBundleURLType BundleURLType = AssetBundleURLType.Dev;
    public static string AssetBundleURLCustom = string.Empty;

    public static bool LoadFromResourcesFirst = true;
    public static bool LoadResourceBundles = true;
    public static bool LoadFromAssetBundles = false;
    public static bool FallbackOnResources = true;

    public static string GetAssetBundleURL()
    {
        switch (BundleURLType)
        {
            case AssetBundleURLType.Release:
                return "http://gameapi.example/assetbundles/release/";
            case AssetBundleURLType.Custom:
                return AssetBundleURLCustom;
            default:
                return "http://gameapi.example/assetbundles/dev/";
        }
    }
}
