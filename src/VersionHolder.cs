/// <summary>
/// Holds the app version string as a compile-time constant.
/// </summary>
public static class VersionHolder
{
    public const string Version = "0.0.26";
}
