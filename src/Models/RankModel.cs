namespace Models
{
    /// <summary>
    /// One rank level and its name.
    /// </summary>
    public class RankModel : WebModelBase
    {
        public RankModel()
        {
        }

        /// <summary>
        /// MasterRank level
        /// </summary>
        /// <value>The level.</value>
        public int level
        {
            get;
            set;
        }

        /// <summary>
        /// MasterRank name
        /// </summary>
        /// <value>The name.</value>
        public string name
        {
            get;
            set;
        }
    }
}
