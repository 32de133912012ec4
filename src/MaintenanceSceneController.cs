/*
 * Shows the maintenance notice. While maintenance is on and the user is not an admin, it refreshes
 * the labels and pings the server every RefreshTime seconds. When the loop ends, it returns to the
 * top scene. The loop checks fields of the info object fetched once at start.
 */
using UnityEngine;
using System.Collections;

public class MaintenanceSceneController : MonoBehaviour
{
    public UILabel TimeLabel;
    public UILabel MessageLabel;
    public float RefreshTime = 60f;

    private Models.CurrentMaintenanceInfoModel maintenanceInfo;

    private IEnumerator Start()
    {
        // Any open dialog is closed so none stays over the maintenance screen.
        DialogManager.CloseAllWindow();

        maintenanceInfo = MonoSingleton<UserDataModel>.GetInstance.CurrentMaintenanceInfo;

        while (maintenanceInfo.IsMaintenance && !maintenanceInfo.is_admin)
        {
            RefreshData();
            yield return new WaitForSeconds(RefreshTime);
            MonoSingleton<NetApiManager>.GetInstance.StartApi("system/ping", null, false);
        }

        WorldLoader.LoadLevel(Constants.Scene_Top);
    }

    private void RefreshData()
    {
        // The time range is shown only when term_disp_flg is 1 and a start time later than
        // DateTime.MinValue is set; otherwise the label is cleared.
        if (maintenanceInfo.term_disp_flg == 1 && maintenanceInfo.maintenanceStartTime > System.DateTime.MinValue)
        {
            string start = maintenanceInfo.maintenanceStartTime.ToString("MM月dd日HH時mm分");
            string end = maintenanceInfo.maintenanceEndTime.ToString("MM月dd日HH時mm分");
            TimeLabel.text = string.Format("-- {0}〜{1} --", start, end);
        }
        else
        {
            TimeLabel.text = string.Empty;
        }
        MessageLabel.text = maintenanceInfo.message;
    }

    public void BackTop()
    {
        WorldLoader.LoadLevel(Constants.Scene_Top);
    }
}
