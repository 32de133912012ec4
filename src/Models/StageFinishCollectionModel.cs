/*
 * Describes one collection item gained when a stage finishes; WebModelBase.LoadData sets each
 * property from the response key of the same name, ignoring case.
 */
using UnityEngine;

namespace Models
{
    public class StageFinishCollectionModel : WebModelBase
    {
        // ID（picture_idを設定）
        public string item_id
        {
            get;
            set;
        }

        // タイプ(2:写真)
        public int item_type
        {
            get;
            set;
        }

        // 名称
        public string name
        {
            get;
            set;
        }

        // 説明
        public string description
        {
            get;
            set;
        }

        // 表示順
        public int no
        {
            get;
            set;
        }

        // 入手フラグ(1:取得済み)
        public int get_flg
        {
            get;
            set;
        }

    }
}
