/*
 * Passes a RoleListVO array to "ArenaRoleWindow" so it shows another player's roles. If that
 * window is absent, the data is dropped.
 */
using teltabex.mvc;
using game.modules.palaistra.views;
using game.modules.roleModule.model.vo;

namespace game.modules.palaistra.commands
{
	public class ShowTargetUserInfoCommand : WCommand
	{
		public ShowTargetUserInfoCommand()
		{
			
		}
		public override void execute (object param)
		{
			if(mvcCharge.hasView("ArenaRoleWindow"))
			{
				ArenaRoleWindow win = (ArenaRoleWindow)(mvcCharge.fetchView("ArenaRoleWindow")) ;
				win.showInfo((RoleListVO[])param);
			}
			base.execute (param);
		}
	}
}
