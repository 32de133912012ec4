/*
 * Holds a title and body text for display, both strings set by LoadData from the matching keys.
 */
using UnityEngine;

namespace Models
{
    // 規約などの表示テキストモデル
    public class SystemTextModel : WebModelBase
    {
        // 表示タイトル
        public string title
        {
            get;
            set;
        }

        // 表示テキスト
        public string text
        {
            get;
            set;
        }
    }
}
