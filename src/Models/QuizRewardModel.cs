using System.Collections.Generic;

namespace Models
{
	/// <summary>
	/// A reward item with the item master fields, the amount and a display order.
	/// </summary>
	public class QuizRewardItem : WebModelBase
	{
		public QuizRewardItem()
		{
		}
		
		/// <summary>
		/// MasterItem item_id
		/// </summary>
		/// <value>The item_id.</value>
		public string item_id
		{
			get;
			set;
		}
		
		/// <summary>
		/// MasterItem item_type
		/// </summary>
		/// <value>The item_type.</value>
		public int item_type
		{
			get;
			set;
		}
		
		/// <summary>
		/// MasterItem name
		/// </summary>
		/// <value>The name.</value>
		public string name
		{
			get;
			set;
		}
		
		/// <summary>
		/// MasterItem description
		/// </summary>
		/// <value>The description.</value>
		public string description
		{
			get;
			set;
		}
		
		/// <summary>
		/// アイテム効果
		/// </summary>
		/// <value>The effect.</value>
		public List<Models.ItemEffectModel> effect
		{
			get;
			set;
		}
		
		public int num
		{
			get;
			set;
		}
		
		/// <summary>
		/// Display order of the reward.
		/// </summary>
		public int no
		{
			get;
			set;
		}
	}
	
	/// <summary>
	/// クイズ報酬
	/// </summary>
	public class QuizRewardModel : WebModelBase
	{
		/// <summary>
		/// Wraps the single reward item of a quiz.
		/// </summary>
		public QuizRewardModel()
		{
		}

        /// <summary>
        /// 報酬アイテム
        /// </summary>
		public QuizRewardItem item
		{
			get;
			set;
		}
	}
}
