using System;

namespace Models
{
	/// <summary>
	/// Summary of a player, used for invited players; avatar_id is a string even though its range
	/// is given as a number.
	/// </summary>
	public class FriendInfoModel : WebModelBase
	{
		public FriendInfoModel()
		{
		}

		/// <summary>
		/// ユーザーID
		/// <para>1～</para>
		/// </summary>
		public int user_id
		{
			get;
			set;
		}

		/// <summary>
		/// ニックネーム
		/// <para>String(64)</para>
		/// </summary>
		public string nickname
		{
			get;
			set;
		}

		/// <summary>
		/// アバター画像ID
		/// <para>1～</para>
		/// </summary>
		public string avatar_id
		{
			get;
			set;
		}

		/// <summary>
		/// レベル
		/// <para>0 ～15</para>
		/// </summary>
		public int level
		{
			get;
			set;
		}
	}
}
