/*
 * One story list entry: season and story ids as ints plus title and air times as strings, filled
 * by LoadData, which narrows long ids to int.
 */
using UnityEngine;

namespace Models
{
    public class StoryListModel : WebModelBase
    {
        public int season_id
        {
            get;
            set;
        }
        public int story_id
        {
            get;
            set;
        }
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
        public string air_start_time
        {
            get;
            set;
        }
        public string air_end_time
        {
            get;
            set;
        }
    }
}
