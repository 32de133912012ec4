/*
 * Holds the player's profile: level and experience bounds, action points with their maximum and
 * last recovery time, the tutorial state and the friend limit. WebModelBase.LoadData fills it from
 * response keys. The action point helpers keep action_point within zero to max_action_point:
 * AddActionPoint applies a change and then clamps, while SetActionPoint clamps a new value and
 * reports whether anything changed.
 */
using UnityEngine;

namespace Models
{
    // ユーザー情報モデル
    public class UserInfoModel : WebModelBase
    {
        // ユーザーID
        public int user_id
        {
            get;
            set;
        }
        // ニックネーム
        public string nickname
        {
            get;
            set;
        }

        public string avatar_id
        {
            get;
            set;
        }

        public int level
        {
            get;
            set;
        }

        public int exp
        {
            get;
            set;
        }

        public int min_exp
        {
            get;
            set;
        }

        public int max_exp
        {
            get;
            set;
        }
        // アクションポイント
        public int action_point
        {
            get;
            set;
        }

        public int max_action_point
        {
            get;
            set;
        }

        // 最後にアクションポイント回復処理が行われた日時
        public long last_recover_date
        {
            get;
            set;
        }

        public int tutorial
        {
            get;
            set;
        }

        public int max_friend_count
        {
            get;
            set;
        }

        // AP最大値になっているかどうか
        public bool IsActionPointMax()
        {
            // Uses equality, so a value above the maximum, set directly, reports false.
            return (action_point == max_action_point);
        }

        // AP値を増減する（0未満にはならないし、最大値以下にはならない）
        public void AddActionPoint(int add)
        {
            // Clamping follows the addition: with max 50 and current 45, adding 10 gives 55, then
            // 50; adding -60 gives -15, then 0.
            action_point += add;

            if (action_point > max_action_point)
            {
                action_point = max_action_point;
            }
            if (action_point < 0)
            {
                action_point = 0;
            }
        }

        // AP値設定(処理も入るならAddActionPoint)
        // APの値が変わったかどうか
        public bool SetActionPoint(int point)
        {
            // 最大値以下
            if (point > max_action_point)
            {
                point = max_action_point;
            }
            // 0以上
            if (point < 0)
            {
                point = 0;
            }

            // Compares the clamped value: with max 50 and current 50, a request of 80 clamps to 50
            // and returns false.
            if (action_point == point)
            {
                return false;
            }
            action_point = point;
            return true;
        }

        // チュートリアルが終わっているかどうか
        public bool IsTutorialFinished()
        {
            return (tutorial == Constants.TUTORIAL_FINISH);
        }
    }
}
