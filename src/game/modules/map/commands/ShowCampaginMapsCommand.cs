/*
 * Opens "MapWindow" for the campaign id passed as the command parameter. An id of zero or below is
 * replaced by the battle model's current fight campaign, so a caller can pass 0 to mean the
 * current one.
 */
using teltabex;
using teltabex.commands;
using teltabex.mvc;
using teltabex.vo;


using game.modules.battle.model;
using game.modules.battle.model.vo;

namespace game.modules.map.commands
{
	public class ShowCampaginMapsCommand : WCommand
	{
		public ShowCampaginMapsCommand()
		{
		}
		public override void execute(object param)
		{
			int campaignId = (int)param;
			if(campaignId <= 0)
			{
				BattleModel battleModel = mvcCharge.fetchModel<BattleModel>();
				campaignId = battleModel.getCurrentFightCampaginId();
			}
			sendCommand<OpenWindowCommand>(new WindowVO("MapWindow", campaignId));
			base.execute(param);
		}
	}
}
