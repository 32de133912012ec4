using System.Collections.Generic;

namespace Models
{
	/// <summary>
	/// Gacha id with its price steps.
	/// </summary>
	public class GachaInfoModel : WebModelBase
	{
		public GachaInfoModel()
		{
		}

		/// <summary>
		/// ガチャID
		/// </summary>
		public int gacha_id
		{
			get;
			set;
		}

		/// <summary>
		/// MasterGacha 価格
		/// </summary>
		public List<GachaPriceModel> price_list
		{
			get;
			set;
		}
	}
}
