namespace Models
{
	/// <summary>
	/// One help entry; categoru_name is spelled as it is and may match a server field name.
	/// </summary>
	public class HelpModel : WebModelBase
	{
		public HelpModel()
		{
		}

		/// <summary>
		/// カテゴリーID
		/// </summary>
		public int category_id
		{
			get;
			set;
		}

		/// <summary>
		/// カテゴリー名
		/// </summary>
		public string categoru_name
		{
			get;
			set;
		}

		/// <summary>
		/// ヘルプタイトル
		/// </summary>
		public string title
		{
			get;
			set;
		}

		/// <summary>
		/// ヘルプ本文
		/// </summary>
		public string text
		{
			get;
			set;
		}
	}
}
