using Models;

namespace Models
{
	/// <summary>
	/// 購入可能金額情報のモデル
	/// </summary>
	public class PurchageAgeInfoModel
	{
		/// <summary>
		/// The values run 0, 1, 2 in declaration order, matching the age_type list below.
		/// </summary>
		public enum PurchaseAgeType {
			PurchaseAgeTypeLessThan16,			// 16歳未満
			PurchaseAgeTypeLessThan19,			// 16-19歳
			PurchaseAgeTypeMoreThan20			// 20歳以上
		}

		public PurchageAgeInfoModel()
		{
			// Defaults to the 20-and-over type until the server sends the player's age.
			this.age_type = PurchaseAgeType.PurchaseAgeTypeMoreThan20;
		}

		/// <summary>
		/// 年齢種別
		/// <para>0：16歳未満</para>
		/// <para>1：16-19歳</para>
		/// <para>2：20歳以上</para>
		/// </summary>
		public PurchaseAgeType age_type
		{
			get;
			set;
		}
	}
}
