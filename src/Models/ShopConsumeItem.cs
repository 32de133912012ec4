namespace Models
{
	/// <summary>
	/// What was paid, as the item and amount used.
	/// </summary>
	public class ShopConsumeItem : WebModelBase
	{
		public ShopConsumeItem ()
		{

		}

		/// <summary>
		/// 支払に使用した消費アイテムのID
		/// </summary>
		public string item_id{ get; set; }

		/// <summary>
		/// 支払に使用した消費アイテム名
		/// </summary>
		public string name{ get; set; }

		/// <summary>
		/// 支払に使用した消費アイテム数量
		/// </summary>
		public int num{ get; set; }
	}
}
