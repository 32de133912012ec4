/*
 * Master row for an obtainable item; MasterObjectModel.FindItem matches entries on item_id.
 */
namespace Models
{
	/// <summary>
	/// 取得可能アイテムのマスタデータ
	/// </summary>
	public class MasterItemModel : WebModelBase
	{
		public MasterItemModel()
		{
		}

		public int item_type{ get; set; }
		public string item_id{ get; set; }
		public string name{ get; set; }
		public string description{ get; set; }
	}
}
