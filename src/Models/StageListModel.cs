/*
 * Describes one stage in a stage list, in three groups: the stage's own settings and record
 * scores, the playing user's own scores, and counts gathered across plays of the stage.
 * WebModelBase.LoadData sets every property from the response key of the same name, ignoring case.
 * Integer fields accept values held as long or uint, which are narrowed to int, while the time and
 * nickname fields take the response strings as they come.
 */
using UnityEngine;

namespace Models
{
    public class StageListModel : WebModelBase
    {
        /// <summary>
        /// ステージ情報
        /// </summary>        
        public int stage_id
        {
            get;
            set;
        }
        public string title
        {
            get;
            set;
        }
        public int difficulty
        {
            get;
            set;
        }
        public int question_num
        {
            get;
            set;
        }
        public int norma
        {
            get;
            set;
        }
        public int consume_ap
        {
            get;
            set;
        }
        public int best_score
        {
            get;
            set;
        }
        /// <summary>
        /// Times are held as strings, so LoadData's final branch assigns the response value
        /// unchanged, with no date parsing.
        /// </summary>
        public string best_score_time
        {
            get;
            set;
        }
        public int daily_best_score
        {
            get;
            set;
        }
        public string daily_best_score_time
        {
            get;
            set;
        }

        /// <summary>
        /// プレイユーザー情報
        /// </summary>
        public int user_best_score
        {
            get;
            set;
        }
        public int user_daily_best_score
        {
            get;
            set;
        }
        public string user_best_score_time
        {
            get;
            set;
        }

        /// <summary>
        /// ステージ別集計情報
        /// </summary>
        public int play_count
        {
            get;
            set;
        }
        public int clear_count
        {
            get;
            set;
        }        
        public int perfect_count
        {
            get;
            set;
        }
        public string best_user_nickname
        {
            get;
            set;
        }
        public string daily_best_user_nickname
        {
            get;
            set;
        }
        /// <summary>
        /// A fractional value that arrives as a double is converted to float through
        /// Convert.ChangeType on this property's type.
        /// </summary>
        public float user_average_time
        {
            get;
            set;
        }
        public int user_answer_count
        {
            get;
            set;
        }
        public int user_right_answer_count
        {
            get;
            set;
        }
    }
}
