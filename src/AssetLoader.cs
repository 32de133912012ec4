using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Loads assets by path from Resources and keeps them in a cache. The asynchronous load is an
/// AsyncOperation that is already done; its asset is read with LoadAssetFromAsyncOp or cloned with
/// CloneAssetFromAsyncOp.
/// </summary>
public static class AssetLoader
{
    private class AssetLoadOperation : AsyncOperation
    {
        public Object Asset;
    }

    private static Dictionary<string, Object> Cache = new Dictionary<string, Object>();

    /// <summary>
    /// Null when nothing of type T is found at the path.
    /// </summary>
    public static T LoadAsset<T>(string path) where T : Object
    {
        Object asset;
        if (!Cache.TryGetValue(path, out asset))
        {
            asset = Resources.Load(path);
            if (asset == null)
            {
                return null;
            }
            Cache[path] = asset;
        }
        return asset as T;
    }

    public static T LoadAndCloneAsset<T>(string path) where T : Object
    {
        return Clone(LoadAsset<T>(path));
    }

    public static AsyncOperation LoadAssetAsync<T>(string path) where T : Object
    {
        AssetLoadOperation operation = new AssetLoadOperation();
        operation.Asset = LoadAsset<T>(path);
        return operation;
    }

    public static T LoadAssetFromAsyncOp<T>(AsyncOperation op) where T : Object
    {
        return ((AssetLoadOperation)op).Asset as T;
    }

    public static T CloneAssetFromAsyncOp<T>(AsyncOperation op) where T : Object
    {
        return Clone(LoadAssetFromAsyncOp<T>(op));
    }

    public static void ClearCache()
    {
        Cache.Clear();
    }

    public static int GetCachedObjectsCount()
    {
        return Cache.Count;
    }

    private static T Clone<T>(T asset) where T : Object
    {
        return asset != null ? Object.Instantiate(asset) : null;
    }
}
