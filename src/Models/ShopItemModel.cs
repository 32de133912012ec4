using System;
using System.Collections.Generic;

namespace Models
{
	/// <summary>
	/// ゲーム内ショップマスタModel
	/// </summary>
	public class ShopItemModel : WebModelBase
	{
		/// <summary>
		/// A shop entry with its price, discount, limits and granted goods.
		/// </summary>
		public ShopItemModel()
		{
			
		}

		/// <summary>
		/// ショップID
		/// </summary>
		/// <value>The identifier.</value>
		public int shop_id
		{
			get;
			set;
		}

		/// <summary>
		/// 購入希望アイテムカテゴリー
		/// 3：キャラクター
		/// 4：キャラクターデコレーション
		/// </summary>
		public int kind
		{
			// Also the key in ShopContainer.Items, so it must match ShopContainer.ShopKind for
			// lookups to find it.
			get;
			set;
		}

		/// <summary>
		/// 商品名
		/// </summary>
		/// <value>The name.</value>
		public string name
		{
			get;
			set;
		}

		/// <summary>
		/// 商品説明
		/// </summary>
		/// <value>The description.</value>
		public string description
		{
			get;
			set;
		}

		/// <summary>
		/// 支払い種別
		/// 1：コイン
		/// 2：フレンドP
		/// 3：キャラクター
		/// 4：キャラデコ
		/// 5：カテゴリ
		/// 6：メダル
		/// 7：アイテム
		/// </summary>
		/// <value>The type of the consume.</value>
		public int consume_type
		{
			get;
			set;
		}

		/// <summary>
		/// 支払いアイテムID
		/// </summary>
		/// <value>The Object ID.</value>
		public string consume_item_id
		{
			get;
			set;
		}

		/// <summary>
		/// 支払いアイテム名
		/// </summary>
		/// <value>The name of the consume item.</value>
		public string consume_item_name
		{
			get;
			set;
		}

		/// <summary>
		/// 支払い数量
		/// 0：無料
		/// </summary>
		/// <value>The consume item.</value>
		public int consume_num
		{
			// 0 means free, as in the first dummy entry.
			get;
			set;
		}

		/// <summary>
		/// 割引適用回数
		/// </summary>
		/// <value>The discount_count.</value>
		public int discount_count
		{
			// How many purchases the discount price applies to.
			get;
			set;
		}

		/// <summary>
		/// 割引適用価格
		/// </summary>
		/// <value>The discount_consume_num.</value>
		public int discount_consume_num
		{
			get;
			set;
		}

		/// <summary>
		/// 獲得制限条件
		/// 0：制限なし
		/// 1：購入制限
		/// 2：所持制限
		/// </summary>
		/// <value>The limit.</value>
		public int limit
		{
			// Works with limit_term and buy_count; the reset period is in limit_term.
			get;
			set;
		}

		/// <summary>
		/// 獲得制限期間
		/// 0：期間未設定
		/// 1：毎日リセット
		/// 2：毎週リセット
		/// 3：毎月リセット
		/// </summary>
		/// <value>The limit_term.</value>
		public int limit_term
		{
			get;
			set;
		}

		/// <summary>
		/// その商品を購入した回数
		/// </summary>
		/// <value>The buy_count.</value>
		public int buy_count
		{
			// Compared with the limit rule; the second dummy entry already has one purchase under
			// a limit of 1.
			get;
			set;
		}

		/// <summary>
		/// ショップ獲得アイテムリスト
		/// </summary>
		public List<ShopGoodsModel> shop_goods
		{
			// Lookups read only the first entry, so the main good has to come first.
			get;
			set;
		}
	}
}
