namespace Models
{
	/// <summary>
	/// One notice entry; kind holds the notice type as an int.
	/// </summary>
	public class NewsModel : WebModelBase
	{
		public NewsModel()
		{
		}

		/// <summary>
		/// 情報ID
		/// </summary>
		public int id
		{
			get;
			set;
		}

		/// <summary>
		/// 種別
		/// 1：新着
		/// 2：大型
		/// 3：イベント
		/// 4：メンテナンス
		/// 5：障害
		/// </summary>
		public int kind
		{
			get;
			set;
		}

		/// <summary>
		/// タイトル
		/// </summary>
		public string title
		{
			get;
			set;
		}

		/// <summary>
		/// 本文
		/// </summary>
		public string text
		{
			get;
			set;
		}

		/// <summary>
		/// 強制表示フラグ
		/// </summary>
		public int force_view
		{
			// Flag for showing the notice whatever the hide setting says.
			get;
			set;
		}

		/// <summary>
		/// バナーId
		/// </summary>
		public int banner_id
		{
			get;
			set;
		}

		/// <summary>
		/// 投稿日時
		/// </summary>
		public string date
		{
			get;
			set;
		}

		public string image{ get; set; }
		public string url{ get; set; }
	}
}
