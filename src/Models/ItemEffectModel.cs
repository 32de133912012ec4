namespace Models
{
	/// <summary>
	/// ストーリー完了報酬 プレイヤーアイテム効果
	/// </summary>
	public class ItemEffectModel : WebModelBase
	{
		/// <summary>
		/// One effect of an item; the meaning of effect_value depends on effect_type.
		/// </summary>
		public ItemEffectModel()
		{
		}

		/// <summary>
		/// アイテムのエフェクト
		/// 1：アクションポイント回復量
		/// 2：プレイヤー経験値
		/// 3：スコアアップ
		/// 4：ライフゲージゲイン
		/// 5：スワップ不使用
		/// 6：クリアボーナス
		/// 7：ライフ回復量
		/// 8：ライフ上限値
		/// </summary>
		/// <value>The effect type.</value>
		public int effect_type
		{
			get;
			set;
		}

		/// <summary>
		/// アイテムのエフェクト量
		/// </summary>
		public int effect_value
		{
			get;
			set;
		}
	}
}
