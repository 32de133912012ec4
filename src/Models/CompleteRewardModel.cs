using System.Collections.Generic;

namespace Models
{
	/// <summary>
	/// ストーリー完了報酬
	/// </summary>
	public class CompleteRewardModel : WebModelBase
	{
		/// <summary>
		/// A reward for finishing a story, with the item master fields plus the amount given.
		/// </summary>
		public CompleteRewardModel()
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

		/// <summary>
		/// Amount of the item given by this reward.
		/// </summary>
		public int num
		{
			get;
			set;
		}
	}
}
