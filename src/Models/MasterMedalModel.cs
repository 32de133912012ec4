/*
 * Master row for an obtainable medal; MasterObjectModel filters by season_id and uses rarity as
 * the array slot.
 */
namespace Models
{
	/// <summary>
	/// 取得可能メダルのマスタデータ
	/// </summary>
	public class MasterMedalModel : WebModelBase
	{
		public MasterMedalModel()
		{
		}

		public string medal_id{ get; set; }
		public string name{ get; set; }
		public string description{ get; set; }
		public int rarity{ get; set; }
		public int season_id{ get; set; }
		public int value{ get; set; }
	}
}
