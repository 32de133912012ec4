/// <summary>
/// Loader of loose resources, cleared with the asset cache while the loading scene runs.
/// </summary>
public static class ResourceLoader
{
    /// <summary>
    /// Nothing is loaded through this loader, so there is nothing to release.
    /// </summary>
    public static void ClearAssets()
    {
    }
}
