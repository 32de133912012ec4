using UnityEngine;

/// <summary>
/// The maintenance scene: the period and message, and a button back to the top.
/// </summary>
public static class MaintenanceScene
{
    public static void Build()
    {
        GameObject root = Make.UIRoot();
        Make.Label(root, "Title", "Maintenance");
        MaintenanceSceneController controller = Make.Add<MaintenanceSceneController>(root, "MaintenanceSceneController");
        controller.TimeLabel = Make.Label(root, "TimeLabel");
        controller.MessageLabel = Make.Label(root, "MessageLabel");
        controller.RefreshTime = 60f;
        Make.Button(root, "BtnBackTop", "Back to title", controller, "BackTop");
        root.SetActive(true);
    }
}
