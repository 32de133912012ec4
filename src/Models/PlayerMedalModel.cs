namespace Models
{
	/// <summary>
	/// プレイヤー所有メダル
	/// </summary>
	public class PlayerMedalModel : WebModelBase
	{
		/// <summary>
		/// A medal the player owns; num is added to when a duplicate is merged.
		/// </summary>
		public PlayerMedalModel()
		{
		}

		/// <summary>
		/// メダルID
		/// </summary>
		public string medal_id
		{
			get;
			set;
		}

		/// <summary>
		/// メダル名称
		/// </summary>
		public string name
		{
			get;
			set;
		}

		/// <summary>
		/// メダル説明
		/// </summary>
		public string description
		{
			get;
			set;
		}

		/// <summary>
		/// シーズンID
		/// </summary>
		public int season_id
		{
			get;
			set;
		}

		/// <summary>
		/// レアリティ
		/// </summary>
		public int rarity
		{
			get;
			set;
		}

		/// <summary>
		/// メダル効果量
		/// </summary>
		public int value
		{
			get;
			set;
		}

		/// <summary>
		/// 所有数
		/// </summary>
		public int num
		{
			// Added to, not replaced, by PlayerMedalConstainer.MergeData.
			get;
			set;
		}

	}
}
