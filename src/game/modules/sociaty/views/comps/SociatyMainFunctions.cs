/*
 * Routes clicks on the guild main panel's function buttons by the clicked object's name. Sign-in
 * goes through SociatyModel, the skill button only shows a popup text, and the other buttons send
 * OpenWindowCommand with a WindowVO naming the window to open. Names with no case do nothing after
 * the base handler has run.
 */
using teltabex.mvc;
using teltabex.display;
using teltabex.vo;
using teltabex.commands;
using game.modules.sociaty.model;

namespace game.modules.sociaty.views.comps
{
    public class SociatyMainFunctions : WComponent
    {
        /// <summary>
        /// Fetched from mvcCharge on each access instead of being cached, so it returns whatever
        /// model mvcCharge holds at click time.
        /// </summary>
        public SociatyModel sociatyModel
        {
            get { return mvcCharge.fetchModel<SociatyModel>(); }
        }
        public override void onTargetClick(teltabex.display.DisplayObject objTarget)
        {
            base.onTargetClick(objTarget);
            switch (objTarget.name)
            {
                case "bnSignIn":
                    sociatyModel.requestSignIn();
                    break;
                case "bnPart":
                    sendCommand<OpenWindowCommand>(new WindowVO("SociatyFeastWindow"));
                    break;
                case "bnShop":
                    sendCommand<OpenWindowCommand>(new WindowVO("StoreWindow", 5));
                    break;
                case "bnSkill":
                    // This button only shows a popup text and opens no window.
                    teltabex.assistants.ui.PopUpTextManager.getInstance().add("功能暂未开放");
                    break;
                case "bnMembers":
                    sendCommand<OpenWindowCommand>(new WindowVO("SocietyMemberWindow"));
                    break;
                case "bnRank":
                    sendCommand<OpenWindowCommand>(new WindowVO("SociatyListView"));
                    break;
                case "bnRequestList":
                    sendCommand<OpenWindowCommand>(new WindowVO("SociatyRequestListWindow"));
                    break;
            }
        }
    }
}
