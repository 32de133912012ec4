using System.Runtime.InteropServices;
using UnityEngine;

public class ClipboardManager
{
	[DllImport ("__Internal")]
	private static extern void _SetClipboard (string text);
	public static void CopytoClipboard(string text){
	#if UNITY_IPHONE
		_SetClipboard(text);
	#elif UNITY_ANDROID
		AndroidJavaClass unityC = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject activity = unityC.GetStatic<AndroidJavaObject>("currentActivity");
		
		activity.Call("runOnUiThread", new AndroidJavaRunnable(() =>
		{
			AndroidJavaObject clipboard = activity.Call<AndroidJavaObject>("getSystemService", "clipboard");
			AndroidJavaClass ClipData = new AndroidJavaClass("android.content.ClipData");
			AndroidJavaObject clip = ClipData.CallStatic<AndroidJavaObject>("newPlainText", "simple text", text);
			clipboard.Call("setPrimaryClip", clip);
		}));
	#endif
	}
}	
