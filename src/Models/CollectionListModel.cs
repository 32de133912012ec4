namespace Models
{
	/// <summary>
	/// 図鑑一覧情報
	/// </summary>
	public class CollectionListModel : WebModelBase
	{
		/// <summary>
		/// One entry of a season's collection list, shown in the order given by no.
		/// </summary>
		public CollectionListModel()
		{
		}

		/// <summary>
		/// 入手アイテムID
		/// </summary>
		/// <value>The object_id.</value>
		public string object_id
		{
			get;
			set;
		}

		/// <summary>
		/// 入手アイテム名称
		/// </summary>
		/// <value>The name.</value>
		public string name
		{
			get;
			set;
		}

		/// <summary>
		/// 入手アイテム入手数
		/// </summary>
		/// <value>The num.</value>
		public int num
		{
			get;
			set;
		}

		/// <summary>
		/// 入手アイテム表示順
		/// </summary>
		/// <value>The no.</value>
		public int no
		{
			get;
			set;
		}
	}
}
