namespace Models
{
	/// <summary>
	/// One price step of a gacha with its discount and play conditions.
	/// </summary>
	public class GachaPriceModel : WebModelBase
	{
		public GachaPriceModel()
		{
		}

		/// <summary>
		/// ガチャを引いた回数
		/// </summary>
		public int draw_count
		{
			get;
			set;
		}

		/// <summary>
		/// ガチャ価格
		/// </summary>
		public int consume_num
		{
			get;
			set;
		}

		/// <summary>
		/// ガチャ割引適用回数
		/// </summary>
		public int discount_count
		{
			get;
			set;
		}

		/// <summary>
		/// ガチャ割引価格
		/// </summary>
		public int discount_consume_num
		{
			get;
			set;
		}

		/// <summary>
		/// ガチャが順番に引かれず、100％次消費コイン量になってしまう条件
		/// <para>1：プレイ回数</para>
		/// <para>2：ユーザーレベル</para>
		/// </summary>
		public int limit
		{
			get;
			set;
		}

		/// <summary>
		/// ガチャプレイに必要な値タイプ
		/// </summary>
		public int limit_type
		{
			get;
			set;
		}

		/// <summary>
		/// ガチャプレイに必要な値
		/// </summary>
		public int limit_value
		{
			get;
			set;
		}

		/// <summary>
		/// ガチャを引いた回数
		/// </summary>
		public int play_count
		{
			get;
			set;
		}
	}
}
