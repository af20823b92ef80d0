/*
 * List cell for one guild in the join list. _updateUI hides the cell for null data and otherwise
 * writes name, level, leader, intro, head count and power from a StructGuildInfo. It then chooses
 * between bnJoin and bnJoin1, depending on whether the player already has a pending request to
 * that guild. A click on bnJoin sends a join request with the bound guild.
 */
using UnityEngine;
using teltabex.assistants.ui.comps;
using teltabex.assistants.ui;
using teltabex.display;
using teltabex.mvc;
using game.modules.sociaty.model;
using System.Collections.Generic;
using game.service.data;
namespace game.modules.sociaty.views.comps 
{
	public class SociatyJoinCell : WListItem
	{
		public UILabel txtName;
		public UILabel txtLeaderName;
		public UILabel txtDesc;
		public UILabel txtMemberCount;
        public UILabel txtPower;
		public SociatyJoinWindow myParent;

		protected override void _updateUI (object objParam)
		{
            base._updateUI(objParam);

			if(objParam==null){
				visible=false;
                return;
			}
			visible=true;
			StructGuildInfo dt = objParam as StructGuildInfo;
			// The name line puts level and guild name inside a colour span, then adds the leader
			// in plain text.
			txtName.text = "[00ccfc]LV" + dt.GuildLevel + " " + dt.GuildName + "[-](会长：" + dt.GuildMasterName + ")";
			txtLeaderName.text =  dt.GuildMasterName;
			txtDesc.text = dt.GuildIntro;
			txtMemberCount.text = "人数" + dt.GuildRoleCounts + "/" + dt.GuildRoleCountsMax;
            txtPower.text = "战力:" + dt.GuildFightPower;

            // A full guild hides the join button.
            if (dt.GuildRoleCounts == dt.GuildRoleCountsMax)
            {
                getChildByName("bnJoin").visible = false;
            }
            else
            {
                getChildByName("bnJoin").visible = true;
            }

			List<StructUserRequestGuild> myRequestedSociaties=mvcCharge.fetchModel<SociatyModel>().myRequestedSociaties;

			UISprite sprite = getChildComponentByName<UISprite>("bnJoin");
			// Matches by GuildId against the model's myRequestedSociaties; a match swaps in
			// bnJoin1.
			if(myRequestedSociaties.Find((StructUserRequestGuild a)=>{
				return a.GuildId==dt.GuildId;
			})!=null){
				getChildObjectByName("bnJoin").SetActive(false);
				getChildObjectByName("bnJoin1").SetActive(true);
			}else{
				getChildObjectByName("bnJoin").SetActive(true);
				getChildObjectByName("bnJoin1").SetActive(false);
			}
		}

		StructGuildInfo getStruct(){
			return data as StructGuildInfo;
		}

		public override void onTargetClick (DisplayObject objTarget)
		{
			base.onTargetClick (objTarget);
			if(objTarget.name=="bnJoin"){
				mvcCharge.fetchModel<SociatyModel>().requestJoinGuild(getStruct());

			}
		}
	}
}
