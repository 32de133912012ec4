namespace Models
{
	/// <summary>
	/// One present; kind uses the same numbers as the shop's consume_type.
	/// </summary>
	public class PlayerPresentModel : WebModelBase
	{
		public PlayerPresentModel()
		{
		}

		public int id
		{
			get;
			set;
		}


		/// <summary>
		/// プレゼント種別 
		/// 1：コイン
		/// 2：フレンドP
		/// 3：キャラクター
		/// 4：キャラデコ
		/// 5：カテゴリ
		/// 6：メダル
		/// 7：アイテム
		/// </summary>
		public int kind
		{
			get;
			set;
		}

		/// <summary>
		/// プレゼント名称
		/// </summary>
		public string object_name
		{
			get;
			set;
		}

		/// <summary>
		/// Id of the granted object, read according to kind.
		/// </summary>
		public string object_id
		{
			get;
			set;
		}

		/// <summary>
		/// 数量
		/// </summary>
		public int num
		{
			get;
			set;
		}

		/// <summary>
		/// プレゼント名称
		/// </summary>
		public string name
		{
			get;
			set;
		}

		/// <summary>
		/// プレゼント説明
		/// </summary>
		public string description
		{
			get;
			set;
		}

		/// <summary>
		/// プレゼントメッセージ
		/// </summary>
		public string message
		{
			get;
			set;
		}

		/// <summary>
		/// プレゼント送信元ユーザーID
		/// </summary>
		public int from_user_id
		{
			get;
			set;
		}

		/// <summary>
		/// プレゼント送信元ユーザー名
		/// </summary>
		public string from_user_name
		{
			get;
			set;
		}


		/// <summary>
		/// プレゼント期限
		/// </summary>
		public string expired_date
		{
			get;
			set;
		}

		/// <summary>
		/// プレゼント送信時
		/// </summary>
		public string created_at
		{
			get;
			set;
		}

	}
}
