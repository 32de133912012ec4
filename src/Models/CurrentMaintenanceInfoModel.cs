using System;

namespace Models
{
    /// <summary>
    /// サーバーメンテナンス情報: filled from the "maintenance" part of an API answer, reset when an
    /// answer has none.
    /// </summary>
    public class CurrentMaintenanceInfoModel
    {
        public bool IsMaintenance { get; set; }
        public DateTime maintenanceStartTime { get; set; }
        public DateTime maintenanceEndTime { get; set; }
        public int type { get; set; }
        public int term_disp_flg { get; set; }
        public string message { get; set; }
        public bool is_admin { get; set; }

        public void Reset()
        {
            IsMaintenance = false;
            maintenanceStartTime = DateTime.MinValue;
            maintenanceEndTime = DateTime.MinValue;
            type = 0;
            term_disp_flg = 0;
            message = string.Empty;
            is_admin = false;
        }
    }
}
