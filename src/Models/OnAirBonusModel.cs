/*
 * Both lists start empty at construction, so they are non-null unless reassigned.
 */
using System.Collections.Generic;
using Models;

namespace Models
{
    public class OnAirBonusModel : WebModelBase
    {
        public List<Models.PlayerMedalModel> medal = new List<Models.PlayerMedalModel>();

        public List<Models.PlayerItemModel> item = new List<Models.PlayerItemModel>();
    }
}
