/*
 * Holds the item and medal master lists and answers lookups on them. FindItem and FindMedal return
 * the first entry whose id equals the argument, or null when the list is null or nothing matches.
 */
using System;
using System.Collections.Generic;

namespace Models
{
	/// <summary>
	/// 取得可能アイテムのマスタデータ表示用リスト
	/// </summary>
	public class MasterObjectModel : WebModelBase
	{
		public MasterObjectModel()
		{
		}

		public List<MasterItemModel> item {
			get;
			set;
		}

		public List<MasterMedalModel> medal {
			get;
			set;
		}

		/// <summary>
		/// idからメダルを検索
		/// </summary>
		/// <param name="medal_id">Medal identifier.</param>
		public MasterMedalModel FindMedal(string medal_id)
		{
			if (medal == null)
			{
				return null;
			}

			return medal.Find(x => (medal_id.Equals(x.medal_id)));
		}

		/// <summary>
		/// idからアイテムを検索
		/// </summary>
		/// <param name="item_id">Item identifier.</param>
		public MasterItemModel FindItem(string item_id)
		{
			if (item == null)
			{
				return null;
			}
			return item.Find(x => (item_id.Equals(x.item_id)));
		}


		/// <summary>
		/// マスタメダルからシーズンで絞込み（シーズンに沿うレアリティの配列を返す）
		/// </summary>
		/// <param name="seasonid">Seasonid.</param>
		public MasterMedalModel[] GetMedalModelBySeason(int seasonid)
		{
			// Rarity is the slot index in a ten-slot array; slots with no medal of that season
			// stay null, and a later medal with the same season and rarity overwrites an earlier
			// one.
			MasterMedalModel[] ret = new MasterMedalModel[10];
			for (int i = 0; i < ret.Length; i++)
			{
				ret[1] = null;
			}

			foreach (Models.MasterMedalModel data in medal)
			{
				if (data.season_id == seasonid)
				{
					ret[data.rarity] = data;
				}
			}

			return ret;
		}
	}
}
