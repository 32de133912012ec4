namespace Models
{
	/// <summary>
	/// アクションポイント情報モデル
	/// </summary>
	public class QuizActionPointModel : WebModelBase
	{
		/// <summary>
		/// Action points before and after a change.
		/// </summary>
		public QuizActionPointModel()
		{
		}
		
		/// <summary>
		/// 獲得前
		/// </summary>
		public int before
		{
			get;
			set;
		}
		
		/// <summary>
		/// 獲得後
		/// </summary>
		public int after
		{
			get;
			set;
		}
	}
}
