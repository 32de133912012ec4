/*
 * Holds the present box total and its entries.
 */
using System.Collections.Generic;

namespace Models 
{
	public class PlayerPresentList : WebModelBase
	{
		public PlayerPresentList()
		{
		}

		/// <summary>
		/// プレゼントボックスの合計
		/// </summary>
		/// <value>The count.</value>
		public int count
		{
			get;
			set;
		}

		/// <summary>
		/// プレゼントボックス
		/// </summary>
		public List<Models.PlayerPresentModel> present_list
		{
			get;
			set;
		}


		/// <summary>
		/// count is reset only when present_list exists; with a null list, both are left untouched.
		/// </summary>
		public void Clear()
		{
			if (present_list != null)
			{
				count = 0;
				present_list.Clear();
			}
		}

	}
}
