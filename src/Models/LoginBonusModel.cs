/*
 * Holds the player's login-bonus state and builds display data from it. InitShowBonusInfo picks
 * one bonus from login_bonus_list and groups its rewards by day into ShowingDetails and
 * MaxShowingDay. GetTodayRewards and GetTodayAllRewards pick the rewards whose day equals their
 * bonus's current day, and BonusListInfo pairs a bonus name with such a list. The Showing
 * properties change only through InitShowBonusInfo.
 */
using System;
using System.Collections.Generic;

namespace Models
{
	// 表示用ボーナス情報
	public class BonusListInfo
	{
		public string bonusName;
		public List<Models.LoginBonusRewardModel> itemlist{ get; set; }
	}

	/// <summary>
	/// Player login bonus.
	/// </summary>
	public class LoginBonusModel : WebModelBase
	{
		public LoginBonusModel()
		{
		}

		/// <summary>
		/// 累積ログイン日数
		/// <para>0 ～</para>
		/// </summary>
		public int total_day
		{
			get;
			set;
		}

		/// <summary>
		/// 連続ログイン日数
		/// <para>0 ～</para>
		/// </summary>
		public int continuous_day
		{
			get;
			set;
		}

		/// <summary>
		/// ログインボーナス
		/// </summary>
		public List<LoginBonusDetailModel> login_bonus_list
		{
			get;
			set;
		}

		/// <summary>
		/// 表示用のボーナス
		/// </summary>
		public LoginBonusDetailModel ShowingBonusList
		{
			get;
			private set;
		}

		/// <summary>
		/// キーに対してその場での獲得量をリストにし持たせたもの
		/// </summary>
		public Dictionary<int, List<LoginBonusRewardModel>> ShowingDetails
		{
			get;
			private set;
		}

		/// <summary>
		/// 最大経過日数
		/// </summary>
		public int MaxShowingDay
		{
			get ;
			private set;
		}

		/// <summary>
		/// ユーザーにログインボーナスがあるかどうかのフラグ
		/// </summary>
		public bool HasLoginBonus()
		{
			return (this.login_bonus_list != null && this.login_bonus_list.Count > 0);
		}

		/// <summary>
		/// Resets the counters and drops the bonus list, but ShowingBonusList, ShowingDetails and
		/// MaxShowingDay keep their values until InitShowBonusInfo runs again.
		/// </summary>
		public void Clear()
		{
			total_day = 0;
			continuous_day = 0;
			login_bonus_list = null;
		}

		/// <summary>
		/// 表示する用のボーナスリストを生成する
		/// </summary>
		public bool InitShowBonusInfo()
		{
			// Display state is cleared first, so every false return leaves ShowingBonusList and
			// ShowingDetails null and MaxShowingDay 0.
			this.ShowingBonusList = null;
			this.ShowingDetails = null;
			this.MaxShowingDay = 0;

			if (login_bonus_list == null)
			{
				return false;
			}

			if (login_bonus_list.Count < 1)
			{
				return false;
			}


			// direction_flgを見て判定する
			foreach (LoginBonusDetailModel _bonusModel in this.login_bonus_list)
			{
				// Only the first bonus in list order with a positive direction_flg and at least
				// one reward is shown; later matches are ignored.
				if (_bonusModel.direction_flg > 0 && _bonusModel.reward_list.Count > 0)
				{
					this.ShowingBonusList = _bonusModel;
					InitShowindDetails();
					return true;
				}
			}

			return false;
		}

		private void InitShowindDetails()
		{
			// Rewards with days 1, 1 and 3 give key 1 with two entries, key 3 with one, and
			// MaxShowingDay 3; since the maximum starts at 0, days at or below 0 never raise it.
			ShowingDetails = new Dictionary<int, List<Models.LoginBonusRewardModel>>();
			MaxShowingDay = 0;
			foreach (LoginBonusRewardModel rewardModel in ShowingBonusList.reward_list)
			{
				if (!ShowingDetails.ContainsKey(rewardModel.day))
				{

					ShowingDetails.Add(rewardModel.day, new List<Models.LoginBonusRewardModel>());
				}

				if (rewardModel.day > MaxShowingDay)
				{
					MaxShowingDay = rewardModel.day;
				}

				// 日付け
				ShowingDetails[rewardModel.day].Add(rewardModel);
				
			}
		}

		/// <summary>
		/// 選択したリストの当日受け取りアイテムを返す
		/// 対象の日にアイテムがない場合はnullを返す
		/// </summary>
		/// <returns>The today rewards.</returns>
		/// <param name="index">Index.</param>
		public List<LoginBonusRewardModel> GetTodayRewards(int index)
		{
			// An index outside 0 to Count-1 yields null, as does a bonus with no reward for its
			// current day, so callers get null rather than an empty list.
			if (index < 0)
			{
				return null;
			}

			if (index >= login_bonus_list.Count)
			{
				return null;
			}

			List<LoginBonusRewardModel> ret = new List<LoginBonusRewardModel>();
			foreach (LoginBonusRewardModel reward in login_bonus_list[index].reward_list)
			{
				if (reward.day == login_bonus_list[index].day)
				{
					ret.Add(reward);
				}
			}

			if (ret.Count > 0)
			{
				return ret;

			}

			return null;

		}

		/// <summary>
		/// 全ボーナスリスト情報渡す。
		/// 当日受け取りアイテムがないボーナスは含めない
		/// </summary>
		/// <returns>The today rewards.</returns>
		public List<BonusListInfo> GetTodayAllRewards()
		{
			// One BonusListInfo per bonus that has rewards for its current day; bonuses with none
			// are skipped, so the new list may be empty.
			List<BonusListInfo> All = new List<BonusListInfo>();
			foreach (LoginBonusDetailModel detail in login_bonus_list)
			{
				BonusListInfo _bl = new BonusListInfo();
				_bl.bonusName = detail.name;
				_bl.itemlist = new List<LoginBonusRewardModel>();
				foreach (LoginBonusRewardModel reward in detail.reward_list)
				{
					if (reward.day == detail.day)
					{
						_bl.itemlist.Add(reward); 
					}
				}
				if (_bl.itemlist.Count > 0)
				{
					All.Add(_bl);
				}
			}

			return All;
		}
	}
}
