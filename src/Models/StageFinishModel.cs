using UnityEngine;

namespace Models
{
    /// <summary>
    /// Stage end response. LoadData creates nested objects such as exp_result itself, so their
    /// types must derive from WebModelBase and have a parameterless constructor.
    /// </summary>
    public class StageFinishModel : WebModelBase
    {
        /// <summary>
        /// スコアランク (1:NORMAL 2:SUPER 3:WONDERFUL 4:PERFECT)
        /// </summary>
        public int score_rank
        {
            get;
            set;
        }

        /// <summary>
        /// ゲーム結果 (0:失敗 1:成功)
        /// </summary>
        public int result
        {
            get;
            set;
        }

        /// <summary>
        /// 経験値獲得結果
        /// </summary>
        public ExpResultModel exp_result
        {
            get;
            set;
        }
        
        /// <summary>
        /// クイズ報酬
        /// </summary>
        public QuizRewardModel reward
        {
            get;
            set;
        }

        /// <summary>
        /// 獲得コレクションリスト
        /// </summary>
        public StageFinishCollectonListModel collection_list
        {
            get;
            set;
        }
    }
}
