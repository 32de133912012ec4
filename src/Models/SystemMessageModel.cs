/*
 * Holds a system message response: the display area code and the message strings, which LoadData
 * collects from an ArrayList into a List<string>.
 */
using UnityEngine;

// システムメッセージ情報モデル
// 参照 SystemMessageDialog.cs
namespace Models
{
    public class SystemMessageModel : WebModelBase
    {
        // メッセージの表示エリア
        public enum DISP_AREA
        {
            DISP_AREA_NONE = 0,  // 表示しない
            DISP_AREA_TOP = 1,    // トップボタン表示
        };
        /// <summary>
        /// Stored as a plain int rather than DISP_AREA, since LoadData assigns the numeric response
        /// value as an int.
        /// </summary>
        public int disp_area
        {
            get;
            set;
        }

        // 表示するシステムメッセージ
        public System.Collections.Generic.List<string> message_list
        {
            get;
            set;
        }
    }
}
