/*
 * Shows one pending join request and lets the viewer accept or refuse it. Start fetches the
 * models. _updateUI fills in the portrait, level, nickname and fight power, and keeps the request
 * record. The "tongyi" and "jujue" buttons send request_MsgOperateJoinGuildData for that record's
 * ChaId, with operation 1 or 2 respectively.
 */
using UnityEngine;
using teltabex.mvc;
using game.modules.sociaty.model;
using game.service.data;
using game.service;
using teltabex.display;
using game.modules.palaistra.model;

namespace game.modules.sociaty.views.comps
{
    public class SociatyRequestListCell : teltabex.assistants.ui.comps.WListItem
    {
        public UILabel name;
        public UILabel zhandouli;
        public UISprite spIcon;

        SociatyModel mSocModel;
        PalaistraModel mPalaistraModel;
        /// <summary>
        /// The request last shown by _updateUI; clicks use its ChaId, so a click before any update
        /// finds it null.
        /// </summary>
        StructGuildRequestInfo mCellData;

        protected override void Start()
        {
            base.Start();
            // The models are fetched once here and then reused by the click handler.
            mSocModel = mvcCharge.fetchModel<SociatyModel>();
            mPalaistraModel = mvcCharge.fetchModel<PalaistraModel>();
        }

        protected override void _updateUI(object objParam)
        {
            base._updateUI(objParam);
            StructGuildRequestInfo tmp = objParam as StructGuildRequestInfo;
            // Kept so that onTargetClick acts on the same request this cell displays.
            mCellData = tmp;

            spIcon.spriteName = get_mRoleIcon(tmp.ChaProfession, tmp.ChaSex);
            // NGUI markup: "[00baff]" tints the text and "[-]" ends the tint.
            name.text = "[00baff]LV." + tmp.ChaLevel + " " + tmp.ChaNickName + "[-]";
            zhandouli.text = "[00baff]" + "战斗力：" + tmp.ChaFightPower + "[-]";
        }

        public override void onTargetClick(DisplayObject objTarget)
        {
            base.onTargetClick(objTarget);
            switch (objTarget.name)
            {
                case "tongyi":
                    mSocModel.request_MsgOperateJoinGuildData(mCellData.ChaId, 1);
                    break;
                case "jujue":
                    mSocModel.request_MsgOperateJoinGuildData(mCellData.ChaId, 2);
                    break;
            }
        }

        /// <summary>
        /// Same profession and sex mapping as SocietyMemberItem.get_mRoleIcon. Professions 2 and 3
        /// get their own prefix and everything else gets the profession-1 prefix; sex 2 adds "nvs"
        /// and anything else adds "nans". For example, (2, 1) gives "daoshi_nans".
        /// </summary>
        private string get_mRoleIcon(int mProfession, int mSex)
        {
            string Spriter = string.Empty;
            switch (mProfession)
            {
                case 1:
                    Spriter = "zhanshi_";
                    break;
                case 2:
                    Spriter = "daoshi_";
                    break;
                case 3:
                    Spriter = "fashi_";
                    break;
                default:
                    Spriter = "zhanshi_";
                    break;
            }
            switch (mSex)
            {
                case 1:
                    Spriter += "nans";
                    break;
                case 2:
                    Spriter += "nvs";
                    break;
                default:
                    Spriter += "nans";
                    break;
            }
            return Spriter;
        }
    }
}
