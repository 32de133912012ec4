using System.Collections.Generic;

namespace Models
{
    /// <summary>
    /// クイズ一覧モデル
    /// </summary>
    public class QuizListModel : WebModelBase
    {
        /// <summary>
        /// A play session's quizzes and the action points it cost.
        /// </summary>
        public QuizListModel()
        {
        }

        /// <summary>
        /// プレイID
        /// </summary>
        /// <value>The play_id.</value>
        public int play_id
        {
            get;
            set;
        }

        /// <summary>
        /// クイズ
        /// </summary>
        public List<QuizModel> quiz_list
        {
            get;
            set;
        }

        /// <summary>
        /// アクションポイント情報
        /// </summary>
        public QuizActionPointModel action_point
        {
            get;
            set;
        }
    }
}
