using System.Collections.Generic;

namespace Models
{
	/// <summary>
	/// A gacha outcome, kept until the result screen reads it.
	/// </summary>
	public class GachaResult : WebModelBase
	{
		public GachaResult ()
		{
		}
		
		/// <summary>
		/// 消費アイテム情報
		/// </summary>
		public ShopConsumeItem consume_item{ get; set; }

		/// <summary>
		/// ガチャアイテム
		/// </summary>
		public List<PlayerItemModel> item{ get; set; }

		/// <summary>
		/// ガチャメダル
		/// </summary>
		public List<PlayerMedalModel> medal{ get; set; }

		/// <summary>
		/// ガチャ結果をクリア
		/// </summary>
		public void Clear()
		{
			// Lists the server never sent stay null, so each is checked before clearing;
			// consume_item is left as is.
			if (this.item != null) {
				this.item.Clear();
			}
			if (this.medal != null) {
				this.medal.Clear();
			}
		}
	}
}
