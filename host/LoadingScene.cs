using UnityEngine;

/// <summary>
/// The loading scene between the main and the camera scene: a percentage and a slider.
/// </summary>
public static class LoadingScene
{
    public static void Build()
    {
        GameObject root = Make.UIRoot();
        LoadingController controller = Make.Add<LoadingController>(root, "LoadingController");
        controller.LoadingPercentageLabel = Make.Label(root, "LoadingPercentageLabel", "0");
        controller.LoadingSlider = Make.Add<UISlider>(root, "LoadingSlider");
        controller.LoadingSlider.value = 0f;
        controller.SliderLerpSpeed = 5f;
        root.SetActive(true);
    }
}
