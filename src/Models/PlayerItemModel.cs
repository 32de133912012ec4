using System.Collections.Generic;

namespace Models
{
	/// <summary>
	/// プレイヤー所有アイテム
	/// </summary>
	public class PlayerItemModel : WebModelBase
	{
		/// <summary>
		/// Type 0 is not in the item_type list below.
		/// </summary>
		public const int ItemTypeSpecial = 0;		// 特殊
		public const int ItemTypeConsumption = 1;	// 消費
		public const int ItemTypeMaterial = 2;		// 合成素材
		public const int ItemTypeOthers = 3;		// その他

		/// <summary>
		/// An item the player owns, with how many they hold.
		/// </summary>
		public PlayerItemModel()
		{
		}

		/// <summary>
		/// アイテムID
		/// </summary>
		public string item_id
		{
			get;
			set;
		}

		/// <summary>
		/// アイテム種類
		/// <para>1：消費アイテム</para>
		/// <para>2：合成素材アイテム</para>
		/// <para>3：その他</para>
		/// </summary>
		public int item_type
		{
			get;
			set;
		}

		/// <summary>
		/// アイテム名称
		/// </summary>
		public string name
		{
			get;
			set;
		}

		/// <summary>
		/// アイテム説明
		/// </summary>
		public string description
		{
			get;
			set;
		}

		/// <summary>
		/// アイテム効果
		/// </summary>
		public List<Models.ItemEffectModel> effect
		{
			get;
			set;
		}


		/// <summary>
		/// 所有数
		/// </summary>
		public int num
		{
			get;
			set;
		}
	}
}
