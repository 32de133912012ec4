namespace Models
{
	/// <summary>
	/// Experience and level state before and after a play, used to show level-up effects.
	/// </summary>
	public class ExpResultModel : WebModelBase
	{
		public ExpResultModel()
		{
		}

		/// <summary>
		/// レベル
		/// <para>0 ～</para>
		/// </summary>
		public int level
		{
			get;
			set;
		}

		/// <summary>
		/// レベルアップしたかどうか
		/// </summary>
		public bool is_level_up
		{
			get;
			set;
		}

		/// <summary>
		/// 経験値獲得前
		/// </summary>
		public int before_exp
		{
			get;
			set;
		}

		/// <summary>
		/// 経験値獲得後
		/// </summary>
		public int after_exp
		{
			get;
			set;
		}


		/// <summary>
		/// プレイヤー現経験値値
		/// </summary>
		public int now_exp
		{
			get;
			set;
		}

		/// <summary>
		/// プレイヤー要求経験値
		/// </summary>
		public int required_exp
		{
			get;
			set;
		}

		/// <summary>
		/// 次のレベルで要求される経験値
		/// </summary>
		public int next_required_exp
		{
			get;
			set;
		}

		/// <summary>
		/// 最大アクションポイント
		/// </summary>
		public int max_action_point
		{
			get;
			set;
		}

		/// <summary>
		/// 最大フレンド数
		/// </summary>
		public int max_friend_count
		{
			get;
			set;
		}
	}
}
