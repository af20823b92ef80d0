/*
 * Shows the guild's members and handles leaving. show binds _onMemberBack to MemberResult and
 * requests the member list, and the reply is sorted by job and shown. The exit button looks up the
 * player's own entry and then either refuses or asks to dissolve or to leave; _onsureQuit sends
 * the exit request on confirmation. Closing asks for the player's guild data again and removes the
 * binding.
 */
using System.Collections.Generic;
using UnityEngine;
using teltabex.mvc;
using teltabex.display;
using teltabex.assistants.ui.comps;
using game.modules.sociaty.model;
using game.modules.sociaty.views.comps;
using game.service.data;
using teltabex.components;
using game.modules.mainModule.model;
using teltabex.assistants.ui;
using teltabex.assistants.ui.layers;
namespace game.modules.sociaty.views 
{
	public class SocietyMemberWindow : WWindow
	{
		public WDynamicList list;
		public WButton bnExitSociety;
		SociatyModel md;
		public override void show (object param = null)
		{	
			base.show (param);
			md=mvcCharge.fetchModel<SociatyModel>();
			list.setArrangeMethod(-190,true);
			md.addDataBinding(_onMemberBack,"MemberResult");
			md.requestSocietyMember();
			
		}

		protected override void _addToDisplay(){
			TopLayer.Instance.add(gameObject);//为了解决场景移动时与界面遮挡
		}

		void _onMemberBack(object objData){
			MsgGetGuildMemberResult result=objData as MsgGetGuildMemberResult;
			List<StructGuildMemberInfo> arrNewMem=result.Member;
			// Sorts by GuildJob in descending order, so higher job values come first, for example
			// job 2 before job 1.
			arrNewMem.Sort((StructGuildMemberInfo a ,StructGuildMemberInfo b)=>{
                if (a.GuildJob>b.GuildJob)
                {
                    return -1;
                }
                else if(a.GuildJob<b.GuildJob)
                {
                    return 1;
                }
                return 0;

					
			});
			list.setDataSource(arrNewMem.ToArray());
		}

		public override void dispose ()
		{
			md.requestMySociety();
			mvcCharge.fetchModel<SociatyModel>().removeDataBinding(_onMemberBack,"MemberResult");
			base.dispose ();
		}

		public override void onTargetClick (DisplayObject objTarget)
		{
			base.onTargetClick (objTarget);

			switch (objTarget.name) {
				case "bnExitSociety":
					
					// Reads the last reply kept on the model, so MemberResult must already have
					// arrived.
					List<StructGuildMemberInfo> arrMem = md.MemberResult.Member;
					StructGuildMemberInfo member = arrMem.Find((StructGuildMemberInfo info) => {
						return info.CharacterId==mvcCharge.fetchModel<MainModel>().roleId;
					});
					
					// Job 2 with other members present is blocked; job 2 alone gets the dissolve
					// prompt, and anyone else gets the leave prompt. Both prompts end in
					// _onsureQuit.
					if(member.GuildJob == 2 && md.MemberResult.Member.Count>1)
					{
						PopUpTextManager.getInstance().add("盟主退盟前，请禅让盟主职位");
						
					}
					else if (member.GuildJob == 2 && md.MemberResult.Member.Count==1)
					{
						MsgBox.ask("您确定要解散血盟吗？", "温馨提示", _onsureQuit);
						
					}else{
						MsgBox.ask("您确定要退出血盟吗？", "温馨提示", _onsureQuit);
					}

					
					break;
			}
		}


		void _onsureQuit(int button,object objParams){
			// Only button 2 sends the exit request and closes the window.
			if(button==2){
				md.request_MsgExitGuildData();
				
				hide();
			}
		}
	}
}
