/*
 * Wraps the gained collection items; LoadData builds one StageFinishCollectionModel per Hashtable
 * element.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Models
{
    public class StageFinishCollectonListModel : WebModelBase
    {
        // 取得したコレクションアイテムリストを返します。
        public List<StageFinishCollectionModel> item
        {
            get;
            set;
        }
    }
}
