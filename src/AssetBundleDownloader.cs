using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Downloads the bundle list (list.json at the bundle URL) and then each bundle it names, handing
/// the bundles to AssetBundleManager. A failed download raises OnWWWError, a list that does not
/// parse OnParseError; either ends the process.
/// </summary>
public class AssetBundleDownloader : MonoBehaviour
{
    public const string BundleListName = "list.json";

    public event Action<string> OnWWWError;
    public event Action<string> OnParseError;

    public bool IsDone { get; private set; }
    public int TotalBundle { get; private set; }

    private int LoadedBundle;
    private Request CurrentRequest;

    /// <summary>
    /// Share of the bundles downloaded, counting the one in progress by its progress.
    /// </summary>
    public float TotalProgress
    {
        get
        {
            if (TotalBundle == 0)
            {
                return IsDone ? 1f : 0f;
            }
            float current = CurrentRequest != null ? CurrentRequest.Progress : 0f;
            return (LoadedBundle + current) / TotalBundle;
        }
    }

    public void LaunchDownloadProcess()
    {
        IsDone = false;
        TotalBundle = 0;
        LoadedBundle = 0;
        StartCoroutine(Download_IE(AssetBundleSettings.GetAssetBundleURL()));
    }

    private IEnumerator Download_IE(string url)
    {
        Request listRequest = new Request(url + BundleListName);
        yield return listRequest.Send();
        if (listRequest.exception != null)
        {
            Raise(OnWWWError, listRequest.exception.Message);
            yield break;
        }

        Hashtable list = HTTP.JsonSerializer.Decode<Hashtable>(listRequest.Text);
        ArrayList names = list != null ? list["bundles"] as ArrayList : null;
        if (names == null)
        {
            Raise(OnParseError, listRequest.Text);
            yield break;
        }

        TotalBundle = names.Count;
        foreach (object name in names)
        {
            CurrentRequest = new Request(url + name);
            yield return CurrentRequest.Send();
            if (CurrentRequest.exception != null)
            {
                Raise(OnWWWError, CurrentRequest.exception.Message);
                yield break;
            }

            AssetBundleCreateRequest bundleRequest = CurrentRequest.GetAssetBundle();
            yield return bundleRequest;
            bundleRequest.assetBundle.name = name.ToString();
            AssetBundleManager.AddBundle(bundleRequest.assetBundle);
            LoadedBundle++;
            CurrentRequest = null;
        }

        IsDone = true;
    }

    private static void Raise(Action<string> handler, string error)
    {
        if (handler != null)
        {
            handler(error);
        }
    }
}
