/*
 * Holds one banner master row. banner_type and disp_area are stored as ints and match the
 * BANNER_TYPE and DISP_AREA enums only through a cast; parameter_id, image and text are kept as
 * received.
 */
namespace Models
{
	public class MasterBannerModel : WebModelBase
	{
		/// <summary>
		/// バナータイプ
		/// </summary>
		public enum BANNER_TYPE
		{
			BANNER_TYPE_NONE = 0,				// なし
			BANNER_TYPE_GACHA = 1,				// ガチャ
			BANNER_TYPE_SHOP = 2				// ショップ
		}

		/// <summary>
		/// 表示エリア
		/// </summary>
		public enum DISP_AREA
		{
			DISP_AREA_NONE = 0,					// なし
			DISP_AREA_TOP = 1,					// トップ
			DISP_AREA_GACHA = 2,				// ガチャ
			DISP_AREA_SHOP = 3					// ショップ
		}

		public MasterBannerModel()
		{
		}

		public int banner_id{ get; set; }
		public int banner_type{ get; set; }
		public int parameter_id{ get; set; }
		public string image{ get; set; }
		public string text{ get; set; }
		public int disp_area{ get; set; }
	}
}
