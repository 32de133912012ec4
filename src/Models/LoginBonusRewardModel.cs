namespace Models
{
	/// <summary>
	/// One step on a login bonus track.
	/// </summary>
	public class LoginBonusRewardModel : WebModelBase
	{
		public LoginBonusRewardModel()
		{
		}
		
		/// <summary>
		/// 経過日数
		/// <para>0 ～</para>
		/// </summary>
		public int day
		{
			get;
			set;
		}

		/// <summary>
		/// 獲得可能オブジェクトID
		/// </summary>
		public string object_id
		{
			get;
			set;
		}

		/// <summary>
		/// 獲得可能オブジェクト名称
		/// </summary>
		public string name
		{
			get;
			set;
		}

		/// <summary>
		/// 獲得数
		/// </summary>
		public int num
		{
			get;
			set;
		}
		
		/// <summary>
		/// スタンプ獲得状態
		/// <para>0 ～</para>
		/// </summary>
		public int receive_flg
		{
			get;
			set;
		}
	}
}
