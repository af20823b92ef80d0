/*
 * Shows the player's own guild details from a MsgGetGuildInfoResult and handles the weekly-task
 * and city-attack buttons. showInfo copies each field into its label. It also keeps the message,
 * so that a click on the notice can open SociatyNoticeWindow with it. That click listener is
 * attached only when MemberJob is 2.
 */
using UnityEngine;
using teltabex.mvc;
using game.modules.sociaty;
using teltabex.display;
using teltabex.vo;
using teltabex.commands;
using game.modules.sociaty.model;
using game.modules.palaistra.model;
using game.service.data;
using game.service;

namespace game.modules.sociaty.views.comps
{
    public class SociatyMainInfo : WComponent
    {
        public UILabel txtNotice;
        public UILabel txtLevel;
        public UILabel txtPower;
        public UILabel txtMembers;
        public UILabel txtName;
        public UILabel txtExp;
        public UILabel txtId;
        public UILabel txtContribute;

        protected override void Start()
        {
            base.Start();
        }

        /// <summary>
        /// The last message given to showInfo; _ClickNotice passes it on, so the notice window gets
        /// the data from the most recent showInfo call.
        /// </summary>
        MsgGetGuildInfoResult mdata;

        void _ClickNotice(GameObject obj)
        {
            sendCommand<OpenWindowCommand>(new WindowVO("SociatyNoticeWindow", mdata));
        }

        public void showInfo(MsgGetGuildInfoResult info)
        {
            mdata = info;
            // Only this job value makes the notice label clickable; for other jobs the label just
            // displays the notice text.
            if (info.MemberJob == 2)
            {//盟主
                addClickListener(txtNotice.gameObject, _ClickNotice);
            }
            txtNotice.text = info.GuildNotice;
            // Appending "" turns each numeric field into its string form.
            txtId.text = info.GuildId + "";
            txtLevel.text = info.GuildLevel + "";
            txtMembers.text = info.MemberCounts + "/" + info.MemberCountsMax;
            txtPower.text = info.GuildFightPower + "";
            txtName.text = info.GuildName + "";
            txtExp.text = info.GuildExp + "/" + info.GuildExpMax;
            txtContribute.text = info.GuildContribute + "";
        }

        public override void onTargetClick(teltabex.display.DisplayObject objTarget)
        {
            base.onTargetClick(objTarget);
            switch (objTarget.name)
            {
                case "bnWeekTasks":
                    sendCommand<OpenWindowCommand>(new WindowVO("SociatyWeekTaskWindow"));
                    break;
                case "bnAttackCity":
                    // Shows only a popup text; no window is opened.
                    teltabex.assistants.ui.PopUpTextManager.getInstance().add("功能暂未开放");
                    break;
            }
        }
    }
}
