/*
 * Draws a debug-menu panel that shows and edits the asset bundle loading settings, keeping each
 * one in PlayerPrefs so a choice survives restarts. On every GUI pass, OnDisplay reads the URL
 * type, the custom URL and four boolean switches from PlayerPrefs and copies them into the static
 * fields of AssetBundleSettings. It writes PlayerPrefs back only when a button is pressed or the
 * custom URL text changes. Below the settings it offers a cache clear and a scrollable list of
 * loaded bundle names, followed by the cached object count.
 */
using System;
using UnityEngine;

public class AssetBundleWatcher : ADebugWatcher
{
    private Vector2 scrollViewPos = Vector2.zero;
    private const float MinLabelWidth = 0.0f;
    private const float BundleURLWidth = 200.0f;
    private const float SwitchButtonWidth = 80.0f;

    /// <summary>
    /// Draws one labelled row for a boolean setting. The shown value comes from PlayerPrefs, and
    /// currValue is used only as the default when the key is absent. currValue itself is written
    /// only on a press, set to the inverse of the stored value, and the new value is saved to
    /// PlayerPrefs at once.
    /// </summary>
    protected void DisplaySwitchButton(string playerPref, ref bool currValue, string label)
    {
        GUILayout.BeginHorizontal();

        var currPlayerPrefValue = (PlayerPrefs.GetInt(playerPref, currValue ? 1 : 0) == 1);

        GUILayout.Label(label, GUILayout.MinWidth(MinLabelWidth));
        GUILayout.Label(currPlayerPrefValue.ToString());

        var switchButtonPress = GUILayout.Button("SWITCH", GUILayout.MinWidth(SwitchButtonWidth), GUILayout.MaxWidth(SwitchButtonWidth));

        if (switchButtonPress)
        {
            currValue = !currPlayerPrefValue;

            PlayerPrefs.SetInt(playerPref, (currValue ? 1 : 0));
        }

        GUILayout.EndHorizontal();
    }

    public override void OnDisplay()
    {
        GUILayout.BeginVertical("Box");

        GUILayout.Label("ASSET BUNDLES : ", DebugMenu.Instance.TitleStyle);

        GUILayout.BeginHorizontal();

        GUILayout.Label("BUNDLE URL Type : ", GUILayout.MinWidth(MinLabelWidth));
        // Reloaded from PlayerPrefs on each pass, with the current value as the default, so the
        // stored choice overrides whatever was set in memory.
        AssetBundleSettings.BundleURLType = (AssetBundleSettings.AssetBundleURLType)
                                            PlayerPrefs.GetInt("AssetBundleURLType", (int)AssetBundleSettings.BundleURLType);

        var buttonPressed = GUILayout.Button(AssetBundleSettings.BundleURLType.ToString(), GUILayout.MinWidth(BundleURLWidth), GUILayout.MaxWidth(BundleURLWidth));

        if (buttonPressed)
        {
            // Cycles to the next enum value; once the number reaches the count of enum members, it
            // wraps back to Dev.
            AssetBundleSettings.BundleURLType = (AssetBundleSettings.AssetBundleURLType)((int)AssetBundleSettings.BundleURLType + 1);

            if ((int)AssetBundleSettings.BundleURLType >= Enum.GetValues(typeof(AssetBundleSettings.AssetBundleURLType)).Length)
            {
                AssetBundleSettings.BundleURLType = AssetBundleSettings.AssetBundleURLType.Dev;
            }

            PlayerPrefs.SetInt("AssetBundleURLType", (int)AssetBundleSettings.BundleURLType);
        }
        GUILayout.EndHorizontal();

        GUILayout.BeginHorizontal();
        GUILayout.Label("BUNDLE URL : ", GUILayout.MinWidth(MinLabelWidth));

        // The custom URL is pulled from PlayerPrefs only while the Custom type is selected.
        if (AssetBundleSettings.BundleURLType == AssetBundleSettings.AssetBundleURLType.Custom)
        {
            AssetBundleSettings.AssetBundleURLCustom = PlayerPrefs.GetString("AssetBundleCustomURL", AssetBundleSettings.AssetBundleURLCustom);
        }

        var textFieldResult = GUILayout.TextField(AssetBundleSettings.GetAssetBundleURL(), GUILayout.MinWidth(BundleURLWidth), GUILayout.MaxWidth(BundleURLWidth));

        // Edits are kept only in Custom mode; for other types the field shows GetAssetBundleURL
        // again on the next pass, so typing there has no lasting effect. The string comparison
        // keeps PlayerPrefs from being written on passes with no change.
        if (AssetBundleSettings.BundleURLType == AssetBundleSettings.AssetBundleURLType.Custom && textFieldResult.CompareTo(AssetBundleSettings.AssetBundleURLCustom) != 0)
        {
            AssetBundleSettings.AssetBundleURLCustom = textFieldResult;
            PlayerPrefs.SetString("AssetBundleCustomURL", AssetBundleSettings.AssetBundleURLCustom);
        }

        GUILayout.EndHorizontal();

        DisplaySwitchButton("LoadFromResourcesFirst", ref AssetBundleSettings.LoadFromResourcesFirst, "Load resources first ? : ");
        DisplaySwitchButton("LoadResourcesBundle", ref AssetBundleSettings.LoadResourceBundles, "Download/Load resource asset bundles ? : ");
        DisplaySwitchButton("LoadFromAssetBundles", ref AssetBundleSettings.LoadFromAssetBundles, "Load from bundles at runtime ? : ");
        DisplaySwitchButton("FallBackOnResources", ref AssetBundleSettings.FallbackOnResources, "Fallback on runtime resources load ? : ");

        buttonPressed = GUILayout.Button("CLEAR CACHE", GUILayout.MinWidth(SwitchButtonWidth), GUILayout.MaxWidth(SwitchButtonWidth));
        if (buttonPressed)
        {
            Caching.CleanCache();
        }

        scrollViewPos = GUILayout.BeginScrollView(scrollViewPos, false, false);
        {
            GUILayout.Label("LOADED BUNDLES : ", DebugMenu.Instance.TitleStyle);

            AssetBundleManager.AssetBundleContainer[] bundleContainers = AssetBundleManager.GetAllLoadedBundleContainers();
            foreach (AssetBundleManager.AssetBundleContainer bundleContainer in bundleContainers)
            {
                GUILayout.Label(bundleContainer.Bundle.name);
            }

            GUILayout.Label("CACHED OBJECTS : ", DebugMenu.Instance.TitleStyle);
            GUILayout.Label("Total count : " + AssetLoader.GetCachedObjectsCount());
        }
        GUILayout.EndScrollView();
        GUILayout.EndVertical();
    }

    public override void Update()
    {
    }
}
