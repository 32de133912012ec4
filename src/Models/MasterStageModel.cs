using System.Collections.Generic;

namespace Models
{
	/// <summary>
	/// シーズン情報
	/// </summary>
	public class MasterStageModel : WebModelBase
	{
		/// <summary>
		/// One season with its scores, collection and stories for the player.
		/// </summary>
		public MasterStageModel()
		{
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
		/// シーズン番
		/// </summary>
		public string title
		{
			get;
			set;
		}

		/// <summary>
		/// シーズンタイプ
		/// <para>1：通常</para>
		/// <para>2：イベント：日替わり</para>
		/// <para>3：イベント：特別</para>
		/// </summary>
		public int season_type
		{
			get;
			set;
		}

		/// <summary>
		/// シーズン内スコア最高得点
		/// </summary>
		public int season_best_score
		{
			get;
			set;
		}

		/// <summary>
		/// 日替わりシーズン内最高得点
		/// </summary>
		public int daily_season_best_score
		{
			get;
			set;
		}

		/// <summary>
		/// ユーザーシーズン内最高得点
		/// </summary>
		public int user_season_best_score
		{
			get;
			set;
		}

		/// <summary>
		/// ユーザー日替わりシーズン内最高得点
		/// </summary>
		public int user_season_daily_best_score
		{
			get;
			set;
		}

		/// <summary>
		/// 期間内の整数値
		/// </summary>
		public int week
		{
			// A whole number for the period, with no unit given.
			get;
			set;
		}

		/// <summary>
		/// 図鑑
		/// </summary>
		public List<CollectionListModel> collection_list
		{
			get;
			set;
		}

		/// <summary>
		/// ストーリー
		/// </summary>
		public List<StageListModel> stage_list
		{
			get;
			set;
		}
	}
}
