/*
 * Reports a guild sign-in result in three popups: a success message, then the silver coins gained
 * and the contribution gained. The amounts are read from the message passed as param. If the guild
 * window view exists, it is then told the sign-in succeeded.
 */
using UnityEngine;
using teltabex.assistants.ui;
using teltabex.mvc;
using game.modules.sociaty.views;
using game.service.data;
using game.modules.sociaty.model;
using game.service;
using game.modules.mainModule.views;

namespace game.modules.sociaty.commands
{
	public class SociatySignResultCommand : WCommand{
		public SociatySignResultCommand()
		{

		}

		public override void execute (object param)
		{
			// A param of another type makes this cast throw before any popup is shown.
			MsgGuildSignInResult msg = (MsgGuildSignInResult)param;
			
			PopUpTextManager.getInstance().add("签到成功");
			PopUpTextManager.getInstance().add("获得银币:"+msg.Money);
			PopUpTextManager.getInstance().add("获得贡献:"+msg.GuildContribute);

			if(mvcCharge.hasView("SociatyWindow"))
			{
				SociatyWindow view = mvcCharge.fetchView("SociatyWindow") as SociatyWindow;
				view.signSuccess();
			}

			base.execute (param);
		}
	}
}
