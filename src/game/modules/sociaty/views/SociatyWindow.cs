/*
 * Main guild window that switches between the in-guild and not-in-guild layouts. Awake binds three
 * model keys and requests the player's guild. societyInfo updates drive _updateUI, notice updates
 * refresh the dinner and task flags, and join-request updates toggle the new-request marker.
 * Sign-in state is shown by signTip, signButton and signOKFlag, which both _updateUI and
 * signSuccess set; dispose removes all three bindings.
 */
using UnityEngine;
using teltabex.mvc;
using teltabex.display;
using game.modules.sociaty.views.comps;
using game.modules.sociaty.model;
using teltabex.components;
using teltabex.assistants.ui.comps;
using game.modules.mainModule.model;
using game.modules.loginModule.commands;
using game.modules.store.views;
using game.service.data;

namespace game.modules.sociaty.views 
{
	public class SociatyWindow : WExclusionaryWindow
	{
		public SociatyMainInfo inSociaty;
		public SociatyMainInfoOut outSociaty;

		public SociatyMainFunctions inFunctions;
		public DisplayObject outFunctions;

		public DisplayObject signOKFlag;
		public DisplayObject signTip;

		public WButton signButton;

		public DisplayObject taskFlag;
		public DisplayObject dinnerFlag;
		/// <summary>
		/// Fetched on every access rather than cached.
		/// </summary>
		public SociatyModel sociatyModel{
			get{
				return mvcCharge.fetchModel<SociatyModel>();
			}
		}


		protected override void Awake ()
		{
			base.Awake ();
			sociatyModel.addDataBinding(_updateUI,"societyInfo");
			sociatyModel.addDataBinding(_onNoticeTip,"notice");
			sociatyModel.addDataBinding(_TipRequestList,"requestedJoinMySociatyUsers");

			//请求血盟
			sociatyModel.requestMySociety();

			// The flags are set from the model at once, without waiting for a notice update.
			dinnerFlag.visible=sociatyModel.hasDinner;
			taskFlag.visible=sociatyModel.hasTask;
		}

		void _onNoticeTip(object objData)
		{
			dinnerFlag.visible=sociatyModel.hasDinner;
			taskFlag.visible=sociatyModel.hasTask;
		}

		void _TipRequestList(object objData)
		{
			// The marker shows only when at least one join request is pending.
			getChildComponentByName<UISprite>("inFunctions/bnRequestList/new").gameObject.SetActive(sociatyModel.requestedJoinMySociatyUsers.Count>0?true:false);
		}
		/// <summary>
		/// 根据有无血盟切换UI
		/// </summary>
		void _updateUI(object objData)
		{
			// A GuildId above zero is treated as membership.
			if(sociatyModel.societyInfo.GuildId>0){
				inSociaty.visible=true;
				outSociaty.visible=false;

				inFunctions.visible=true;
				outFunctions.visible=false;

				inSociaty.showInfo(sociatyModel.societyInfo);

				// GuildSignInFlg 0 means sign-in is still open, so the tip shows and the button
				// accepts clicks; any other value shows the done flag instead.
				bool signFlag=sociatyModel.societyInfo.GuildSignInFlg==0;
				signTip.visible=signButton.mouseEnabled=signFlag;
				signOKFlag.visible=!signFlag;


				// The request-list button shows only when MemberJob is not 0.
				getChildComponentByName<WButton>("inFunctions/bnRequestList").visible=sociatyModel.societyInfo.MemberJob!=0?true:false;


			}else{

				inSociaty.visible=false;
				outSociaty.visible=true;

				inFunctions.visible=false;
				outFunctions.visible=true;

				signTip.visible=signButton.mouseEnabled=false;
				signOKFlag.visible=false;
				
			}

			taskFlag.visible=sociatyModel.hasTask;
		}



		public override void onTargetClick (DisplayObject objTarget)
		{
			base.onTargetClick (objTarget);
			switch(objTarget.name){
				case "bnHelp":
					sendCommand<ShowHelpWindowCommand>(10013);
					break;
			}
		}

        
		public void signSuccess(){
            signTip.visible=false;
			signButton.mouseEnabled=false;
			signOKFlag.visible=true;
		}
		


		public override void dispose ()
		{
			sociatyModel.removeDataBinding(_TipRequestList,"requestedJoinMySociatyUsers");
			sociatyModel.removeDataBinding(_updateUI,"societyInfo");
			sociatyModel.removeDataBinding(_onNoticeTip,"notice");
			base.dispose ();
		}
    }
}
