/*
 * Refreshes server time, MainModel's role info and coin-buy count from a new StructCharacterBase;
 * these are the same steps as EnterGameCommand, without switching modules.
 */
using teltabex.mvc;
using game.common.utils;
using game.modules.mainModule.model;
using game.service.data;
using game.modules.battle.views.scripts;

//从战斗返回的指令
namespace game.modules.mainModule.commands
{
	public class ReenterGameCommand : WCommand
	{
		
		public ReenterGameCommand ()
		{
		}
		
		public override void execute (object param)
		{

			// param must be a StructCharacterBase, otherwise the cast throws.
			StructCharacterBase roleInfo = (StructCharacterBase)param;
			
			ServerTime.setServerTime(roleInfo.ServerTime);
			
			MainModel mainModel = mvcCharge.fetchModel<MainModel> ();
			mainModel.roleInfo = roleInfo;
			mainModel.BuyCoinTimes = roleInfo.BuyCoinTimes;
			base.execute (param); 
		}
		
	

	}
}
