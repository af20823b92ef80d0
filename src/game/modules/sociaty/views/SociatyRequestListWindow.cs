/*
 * Shows the users asking to join the player's guild and offers a reject-all button. Start fills
 * the list from the model's current requestedJoinMySociatyUsers and binds Refresh to that key for
 * later changes. Closing asks for the player's guild data again and removes the binding.
 */
using game.service.data;
using game.modules.sociaty.model;
using game.modules.sociaty.views.comps;

using teltabex.assistants.ui.comps;
using UnityEngine;
using teltabex.mvc;
using teltabex.display;
using teltabex.assistants.ui;
using teltabex.assistants.ui.layers;
using teltabex.components;

namespace game.modules.sociaty.views 
{
    /// <summary>
    /// 我的申请列表
    /// </summary>
    public class SociatyRequestListWindow : WWindow
    {
        public WDynamicList mList;

        SociatyModel mSociatyModel;


        protected override void Start()
        {
            base.Start();
            mSociatyModel = mvcCharge.fetchModel<SociatyModel>();
            mSociatyModel.addDataBinding(Refresh, "requestedJoinMySociatyUsers");
            mList.setArrangeMethod(-180, true);
            // Filled right away from what the model already holds, rather than waiting for an
            // update.
            mList.setDataSource(mSociatyModel.requestedJoinMySociatyUsers.ToArray());
        }

        void Refresh(object objParam)
        {
            mList.setDataSource(mSociatyModel.requestedJoinMySociatyUsers.ToArray());
        }

        public override void onTargetClick(DisplayObject objTarget)
        {
            base.onTargetClick(objTarget);
            switch (objTarget.name)
            {
                case "quanbujujue":
                    // Sends the operation with the fixed arguments -1 and 4; the list changes only
                    // when the model's key triggers Refresh.
                    mSociatyModel.request_MsgOperateJoinGuildData(-1,4);
                    break;
            }
        }

        public override void dispose()
        {
            mSociatyModel.requestMySociety();
            mSociatyModel.removeDataBinding(Refresh, "requestedJoinMySociatyUsers");
            base.dispose();
        }
    }
}
