namespace Models
{
	/// <summary>
	/// クイズモデル
	/// </summary>
	public class QuizModel : WebModelBase
	{
		/// <summary>
		/// One quiz with four answers and the share of players who picked each.
		/// </summary>
		public QuizModel()
		{
		}
		
		/// <summary>
		/// クイズID
		/// </summary>
		public int quiz_id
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
		/// ストーリーID
		/// </summary>
		/// <value>The story_id.</value>
		public int story_id
		{
			get;
			set;
		}
		
		/// <summary>
		/// 問題文
		/// </summary>
		public string question_text
		{
			get;
			set;
		}
		
		/// <summary>
		/// 答え1
		/// </summary>
		public string answer1
		{
			get;
			set;
		}
		
		/// <summary>
		/// 答え2
		/// </summary>
		public string answer2
		{
			get;
			set;
		}
		
		/// <summary>
		/// 答え3
		/// </summary>
		public string answer3
		{
			get;
			set;
		}
		
		/// <summary>
		/// 答え4
		/// </summary>
		public string answer4
		{
			get;
			set;
		}
		
		/// <summary>
		/// 回答者の割合1
		/// </summary>
		public float audience1
		{
			// A share per answer, in the same order as answer1 to answer4.
			get;
			set;
		}
		
		/// <summary>
		/// 回答者の割合2
		/// </summary>
		public float audience2
		{
			get;
			set;
		}
		
		/// <summary>
		/// 回答者の割合3
		/// </summary>
		public float audience3
		{
			get;
			set;
		}
		
		/// <summary>
		/// 回答者の割合4
		/// </summary>
		public float audience4
		{
			get;
			set;
		}

		/// <summary>
		/// クイズタイトル
		/// </summary>
		public string title
		{
			get;
			set;
		}
    }
}
