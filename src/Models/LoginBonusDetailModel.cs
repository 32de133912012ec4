using System;
using System.Collections.Generic;

namespace Models
{
	/// <summary>
	/// One login bonus track; day says which reward step is today's.
	/// </summary>
	public class LoginBonusDetailModel : WebModelBase
	{
		// ボーナス定数
		public const int KIND_WEEKLY        = 1;        // 週間
		/// <summary>
		/// These constants give the kind values listed below.
		/// </summary>
		public const int KIND_MONTHLY       = 2;        // 月間
		public const int KIND_CONTINUOUSLY  = 3;        // 連続
		public const int KIND_TOTALLY       = 4;        // 累計
		public const int KIND_SPECIALLY     = 5;        // スペシャル


		public LoginBonusDetailModel()
		{
		}
		
		/// <summary>
		/// ログインボーナス種類
		/// <para>1：週間ボーナス</para>
		/// <para>2：月間ボーナス</para>
		/// <para>3：連続ボーナス</para>
		/// <para>4：累計ボーナス</para>
		/// <para>5：スペシャルボーナス</para>
		/// </summary>
		public int kind
		{
			get;
			set;
		}
		
		/// <summary>
		/// ログインボーナス名
		/// <para>String(64)</para>
		/// </summary>
		public string name
		{
			get;
			set;
		}

		/// <summary>
		/// ステップ進行方向
		/// 0:止まる
		/// 1:繰り返し
		/// </summary>
		public int direction_flg
		{
			get;
			set;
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
		/// All the rewards of the track; today's are those whose day equals this model's day.
		/// </summary>
		public List<Models.LoginBonusRewardModel> reward_list {
			get;
			set;
		}
	}
}
