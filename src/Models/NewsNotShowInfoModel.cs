/*
 * Remembers a day on which news is hidden. The constructor loads the saved value from PlayerPrefs
 * under HIDE_NEWS_KEY, SetHideNow stores the first ten characters of the current server time
 * string there, and CheckIsShow returns false only while the current string has that same
 * ten-character prefix.
 */
using System;
using Models;
using UnityEngine;

namespace Models
{
    /// <summary>
    /// 当日中はお知らせを表示しない
    /// </summary>
    public class NewsNotShowInfoModel
    {
        public NewsNotShowInfoModel()
        {
            this.hide_time = PlayerPrefs.GetString("HIDE_NEWS_KEY",string.Empty);
        }
        public string hide_time
        {
            get;
            set;
        }

        public void SetHideNow()
        {
            this.hide_time = NetApiManager.GetCurrentServerTimeString().Substring(0, 10);
            PlayerPrefs.SetString("HIDE_NEWS_KEY",this.hide_time);
        }

        public bool CheckIsShow()
        {
            if (string.IsNullOrEmpty(this.hide_time)) {
                return true;
            }

            var currentDay = NetApiManager.GetCurrentServerTimeString().Substring(0, 10);
            if (currentDay.Equals(this.hide_time)) {
                return false;
            }

            return true;
        }
    }
}
