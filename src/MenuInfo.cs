/*
 * Pairs a menu object with a mode that picks which variant of it to show, such as a gem, skill,
 * list-select or friend screen; it holds no logic, so a new instance keeps default values until a
 * caller sets both properties.
 */
using UnityEngine;
	public class MenuInfo
    {
        public MenuInfo()
        {
        }

        public AMenu MenuObject { get; set; }

        /// <summary>
        /// A new instance starts at MenuInfoModeDefault, since that member is the enum's zero
        /// value.
        /// </summary>
        public MenuInfoMode MenuMode { get; set; }

        /// <summary>
        /// Members have no explicit values and number from zero in order, so inserting or
        /// reordering one changes the value of every member after it.
        /// </summary>
        public enum MenuInfoMode {
            MenuInfoModeDefault,
            MenuInfoModeGemListList,
            MenuInfoModeGemListCombineBase,
            MenuInfoModeGemListCombineMaterialSingle,
            MenuInfoModeGemListCombineMaterialMulty,
            MenuInfoModeGemListSell,
            MenuInfoModeGemListEvolBase,
            MenuInfoModeGemListCharacterEquip,
            MenuInfoModeSkillListAttack,
            MenuInfoModeSkillListHeal,
            MenuInfoModeSkillListSupport,
            MenuInfoModeListSelectPreTitle,
            MenuInfoModeListSelectMiddleTitle,
            MenuInfoModeListSelectPostTitle,
            MenuInfoModeListSelectLobby,
            MenuInfoModeFriendFriend,
            MenuInfoModeFriendInvite,
            MenuInfoModeFriendMessage,
            MenuInfoModeFriendSearch,
        }
    }
