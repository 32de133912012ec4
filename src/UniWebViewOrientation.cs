/// <summary>
/// Screen orientation passed to the UniWebView inset callback.
/// </summary>
public enum UniWebViewOrientation {
	Portrait = 0,
	LandScape = 1,
}
