/*
 * Holds one blacklisted user's id, avatar id and nickname; avatar_id is an int here, while the
 * friend and invite models in this folder store it as a string.
 */
namespace Models
{
    public class BlackList : WebModelBase
    {
        public BlackList()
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
        /// アバター画像ID
        /// </summary>
        public int avatar_id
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
    }
}
