/*
 * Handles a successful guild application. When the join window view exists, it refreshes the
 * player's own guild data through SociatyModel, shows a success popup and disposes the join
 * window. Otherwise only base execution runs.
 */
using teltabex.assistants.ui;
using teltabex.mvc;
using game.modules.sociaty.views;
using game.service.data;
using game.modules.sociaty.model;
using game.service;
using game.modules.mainModule.views;

namespace game.modules.sociaty.commands
{
	public class RequestSociatySuccessCommand : WCommand
	{
		public RequestSociatySuccessCommand()
		{
			
		}
		
		public override void execute(object param)
		{
			if(mvcCharge.hasView("SociatyJoinWindow"))
			{
				mvcCharge.fetchModel<SociatyModel>().requestMySociety();

				PopUpTextManager.getInstance().add("申请公会成功");
				
				SociatyJoinWindow view = mvcCharge.fetchView("SociatyJoinWindow") as SociatyJoinWindow;
				view.dispose();
			}

			base.execute(param);
		}
	}
}
