using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps the downloaded asset bundles, one container per bundle name.
/// </summary>
public class AssetBundleManager
{
    public class AssetBundleContainer
    {
        public AssetBundle Bundle;
    }

    private static List<AssetBundleContainer> Containers = new List<AssetBundleContainer>();

    public static AssetBundleContainer[] GetAllLoadedBundleContainers()
    {
        return Containers.ToArray();
    }

    /// <summary>
    /// A bundle replaces the one loaded earlier under the same name.
    /// </summary>
    public static void AddBundle(AssetBundle bundle)
    {
        Containers.RemoveAll(x => x.Bundle.name == bundle.name);
        AssetBundleContainer container = new AssetBundleContainer();
        container.Bundle = bundle;
        Containers.Add(container);
    }
}
