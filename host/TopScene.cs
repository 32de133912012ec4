using UnityEngine;

/// <summary>
/// The boot scene: the controller that logs in or creates the user, loads the API data and the
/// asset bundles, and its gauge.
/// </summary>
public static class TopScene
{
    public static void Build()
    {
        GameObject root = Make.UIRoot();
        Make.Sprite(root, "Logo", "title_logo");

        GameObject gauge = Make.Child(root, "GagueTop");
        Make.Sprite(gauge, "GaugeFrame", "gauge_frame");
        UISprite fill = Make.Sprite(gauge, "Gauge", "gauge_fill");
        UILabel detail = Make.Label(gauge, "DetailLabel", "0%");

        GameObject controller = Make.Child(root, "AssetBundleSceneController");
        AssetBundleSceneController scene = controller.AddComponent<AssetBundleSceneController>();
        scene.GagueTop = gauge;
        scene.gaugeSprite = fill;
        scene.detailLabel = detail;
        scene.bundleDownloader = controller.AddComponent<AssetBundleDownloader>();
        scene.apiDataloader = controller.AddComponent<ApiDataController>();
        root.SetActive(true);
    }
}
