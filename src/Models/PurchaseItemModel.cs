namespace Models
{
	/// <summary>
	/// ゲーム内課金マスタModel
	/// </summary>
	public class PurchaseItemModel : WebModelBase
	{
		/// <summary>
		/// Platform numbers start at 1.
		/// </summary>
		public enum PurchasePlatform {
			PurchasePlatformiOS = 1,					// iOS
			PurchasePlatformAndroid = 2,				// Android
		}

		/// <summary>
		/// An in-app purchase product with the paid and free amounts it gives.
		/// </summary>
		public PurchaseItemModel()
		{
		}

		/// <summary>
		/// 課金ファイル紐づけID
		/// </summary>
		/// <value>The identifier.</value>
		public string product_id				{ get; set; }

		/// <summary>
		/// 商品名
		/// </summary>
		/// <value>The name of the item.</value>
		public string title						{ get; set; }

		/// <summary>
		/// 付与される有料チップ数
		/// </summary>
		/// <value>The buy cash.</value>
		public int buy_cash						{ get; set; }

		/// <summary>
		/// 付与される無料チップ数
		/// </summary>
		/// <value>The free cash.</value>
		public int free_cash						{ get; set; }

		/// <summary>
		/// 単価（税抜き）
		/// </summary>
		/// <value>The price.</value>
		public int price						{ get; set; }
	}
}
