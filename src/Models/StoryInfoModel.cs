/*
 * Holds the title, air date, outline and cast text of one story, each a string set by LoadData.
 */
using UnityEngine;

namespace Models
{
    public class StoryInfoModel : WebModelBase
    {
        public string title
        {
            get;
            set;
        }
        public string air_date
        {
            get;
            set;
        }
        public string outline
        {
            get;
            set;
        }
        public string stuff_cast
        {
            get;
            set;
        }
    }
}
