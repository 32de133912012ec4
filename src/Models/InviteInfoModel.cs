using System.Collections.Generic;

namespace Models
{
	/// <summary>
	/// The player's invite code, who invited them, and whom they invited.
	/// </summary>
	public class InviteInfoModel : WebModelBase
	{
		public InviteInfoModel()
		{
		}
		
		/// <summary>
		/// 招待コード
		/// </summary>
		/// <value>The code.</value>
		public string code
		{
			get;
			set;
		}

		/// <summary>
		/// 入力したプレイヤー情報
		/// </summary>
		public InviteUserModel input_user
		{
			get;
			set;
		}

		/// <summary>
		/// 招待したプレイヤー情報
		/// </summary>
		public List<FriendInfoModel> invite_user
		{
			get;
			set;
		}

		/// <summary>
		/// A user_id of 0 or less counts as no inviter, since ids start at 1.
		/// </summary>
		public bool HasInputUserInfo()
		{
			return (input_user != null && input_user.user_id > 0);
		}
	}
}
