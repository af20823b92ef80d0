/*
 * Edits the guild intro and notice. Start fills both inputs from the MsgGetGuildInfoResult passed
 * to show; cancel just hides, while save sends both texts to the model and then hides.
 */
using UnityEngine;
using teltabex.mvc;
using teltabex.display;
using game.modules.sociaty.model;
using teltabex.assistants.ui.comps;
using game.service.data;
using game.modules.sociaty.views.comps;
using game.modules.mainModule.model;
using teltabex.assistants.ui;
using teltabex.components;
namespace game.modules.sociaty.views 
{
	public class SociatyNoticeWindow : WWindow
	{
		UIInput mjianjie;
		UIInput mgonggao;
		SociatyModel mSociatyModel;

        protected override void Start()
        {
           base.Start();

			mjianjie = getChildComponentByName<UIInput>("jianjie");
			mgonggao = getChildComponentByName<UIInput>("gonggao");

			mSociatyModel = mvcCharge.fetchModel<SociatyModel>();

			// dataFromShow is cast without a check, so the window has to be shown with a
			// MsgGetGuildInfoResult.
			mjianjie.value=((MsgGetGuildInfoResult)dataFromShow).GuildIntro;
			mgonggao.value=((MsgGetGuildInfoResult)dataFromShow).GuildNotice;
        }

		public override void onTargetClick(DisplayObject objTarget)
        {
            base.onTargetClick(objTarget);

            if (objTarget.name == "quxiao")
            {
            	hide();
            }
            else if (objTarget.name == "baocun")
            {

            	// The notice text goes first and the intro second.
            	mSociatyModel.request_MsgSetGuildMessageData(mgonggao.value,mjianjie.value);
            	hide();
            }

        }
	}
}
