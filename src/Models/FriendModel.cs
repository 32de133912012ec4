/*
 * Carries one friend or friend-request entry: the other user's id, avatar id, nickname, level, a
 * date string and a status code. The status is kept as a plain int, so callers compare it with the
 * FriendStatus values through a cast.
 */
namespace Models
{
    public class FriendModel : WebModelBase
    {
        /// <summary>
        /// The codes are sparse (0, 1, 11, 21), and a status outside these four has no named
        /// meaning here.
        /// </summary>
        public enum FriendStatus
        {
            FriendStatusNone = 0,           // フレンドでない
            FriendStatusFriend = 1,         // フレンド
            FriendStatusRequest = 11,       // フレンド申請中（要求先）
            FriendStatusRequested = 21      // フレンド申請中（要求元）
        }

        public FriendModel()
        {
        }

        /// <summary>
        /// ユーザーID
        /// </summary>
        public int user_id
        {
            get;
            set;
        }

        /// <summary>
        /// アバター画像ID（キャラクター所有ID）
        /// </summary>
        public string avatar_id
        {
            get;
            set;
        }

        /// <summary>
        /// ニックネーム
        /// </summary>
        public string nickname
        {
            get;
            set;
        }

        /// <summary>
        /// レベル
        /// </summary>
        public int level
        {
            get;
            set;
        }

        /// <summary>
        /// 申請日時
        /// </summary>
        public string date
        {
            get;
            set;
        }

        /// <summary>
        /// 前述のフレンドの状態
        /// </summary>
        public int status
        {
            get;
            set;
        }
    }
}
