/*
 * List row for an active role entry. _updateUI takes a MsgWorldTalkMsgResult: a null entry hides
 * the row, and otherwise the row is filled with a name and a profession/sex icon. A click on the
 * ui child opens ArenaRoleWindow with the row's CharacterId.
 */
using UnityEngine;
using teltabex.assistants.ui.comps;
using teltabex.commands;
using game.service.data;
using teltabex.vo;


namespace game.modules.chat.views.comp
{
    public class ChatActiveRoleItem : WListItem
    {
        private MsgWorldTalkMsgResult info;
        public ChatActiveRoleItem()
        {
           
        }

        protected override void Start()
        {
            base.Start();
            // Only the child named ui receives clicks; _onClick reads info, so it relies on
            // _updateUI having run first.
            addClickListener(getChildObjectByName("ui"), _onClick);
        }
       
        void _onClick(GameObject go)
        {
            this.sendCommand<OpenWindowCommand>(new WindowVO("ArenaRoleWindow", info.CharacterId));
        }
        
        protected override void _updateUI(object objParam)
        {
            base._updateUI(objParam);
            if (objParam == null)
            {
                visible = false;
                return;
            }

            visible = true;
            info = objParam as MsgWorldTalkMsgResult;
            // With CharacterId 0 the row is made visible, but its label and icon are not set here.
            if (info.CharacterId == 0)
            {
                return;
            }

            UILabel name = getChildComponentByName<UILabel>("ui/txtName");
            name.text = info.NickName;
            UISprite icon = getChildComponentByName<UISprite>("ui/icon");
            icon.spriteName = get_mRoleIcon(info.Profession, info.Sex);
        }

        /// <summary>
        /// Builds the sprite name from a profession prefix plus a sex suffix, with unknown values
        /// falling back to the case-1 strings. For example, profession 3 and sex 2 give fashi_nvs,
        /// and 7 and 0 give zhanshi_nans.
        /// </summary>
        private string get_mRoleIcon(int mProfession, int mSex)
        {
            string mIcon = string.Empty;
            switch (mProfession)
            {
                case 1:
                    mIcon = "zhanshi_";
                    break;
                case 2:
                    mIcon = "daoshi_";
                    break;
                case 3:
                    mIcon = "fashi_";
                    break;
                default:
                    mIcon = "zhanshi_";
                    break;
            }
            switch (mSex)
            {
                case 1:
                    mIcon = mIcon + "nans";
                    break;
                case 2:
                    mIcon = mIcon + "nvs";
                    break;
                default:
                    mIcon = mIcon + "nans";
                    break;
            }
            return mIcon;
        }
    }
}
