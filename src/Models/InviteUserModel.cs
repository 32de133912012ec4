using System;

namespace Models
{
	/// <summary>
	/// 招待コード入力したユーザー
	/// </summary>
	public class InviteUserModel : WebModelBase
	{
		/// <summary>
		/// A player who entered an invite code.
		/// </summary>
		public InviteUserModel()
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
		
		/// <summary>
		/// 招待コード
		/// </summary>
		public string invite_code
		{
			get;
			set;
		}
	}
}
