/*
 * Keeps the player's owned medals. LoadAPIData replaces the list from Hashtables, MergeData folds
 * in newly gained medals and records which ids were absent before, and GetMedalModelBySeason lays
 * out one season's medals by rarity.
 */
using System.Collections;
using Models;
using System.Collections.Generic;


public class PlayerMedalConstainer
{
	public List<PlayerMedalModel> Medals = new List<PlayerMedalModel>();
	public List<string> NewList = new List<string>();

	public PlayerMedalConstainer ()
	{
	}

	public void LoadAPIData(ArrayList data)
	{
		Medals.Clear ();

		foreach(Hashtable hashTable in data) {
			PlayerMedalModel model = new PlayerMedalModel();
			model.LoadData(hashTable);

			Medals.Add(model);
		}
	}

	public void MergeData(List<PlayerMedalModel> data)
	{
		if(data == null) {
			return;
		}

		// Cleared only for a non-null batch, so NewList holds just the ids first seen in the
		// latest merge.
		NewList.Clear ();

		foreach(PlayerMedalModel item in data) {

			PlayerMedalModel container = Medals.Find(x => x.medal_id == item.medal_id);

			if(container == null) {
				Medals.Add(item);

				// New列に格納（遷移先で参照し消す）
				NewList.Add(item.medal_id);

			} else {
				// Matching by medal_id sums the counts: 2 owned plus 3 gained gives 5.
				container.num += item.num;
			}
		}
	}

	/// <summary>
	/// 獲得メダルからシーズンで絞込み（シーズンに沿うレアリティの配列を返す）
	/// </summary>
	/// <param name="seasonid">Seasonid.</param>
	public PlayerMedalModel[] GetMedalModelBySeason(int seasonid)
	{
		PlayerMedalModel[] ret = new PlayerMedalModel[5];

		for(int i = 0; i < ret.Length; i++)
		{
			// なしのときは消したいぜ
			ret[i] = null;                                            
		}

		foreach(Models.PlayerMedalModel data in Medals)
		{
			if(data.season_id == seasonid)
			{
				ret[data.rarity] = data;
			}
		}

		return ret;
	}
}
