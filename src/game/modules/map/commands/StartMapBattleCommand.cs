/*
 * Asks the battle model to switch to the map described by a StartMapBattleVO. It then opens
 * "BattleWindow" right away, in the same call, and does not wait for any reply.
 */
using UnityEngine;

using teltabex.commands;
using teltabex.mvc;
using teltabex.vo;


using game.modules.battle.model;
using game.modules.battle.model.vo;
using game.service.protocols;
using game.service.socket;

namespace game.modules.map.commands
{
	public class StartMapBattleCommand : WCommand
	{
		public StartMapBattleCommand()
		{
		}
		public override void execute(object param)
		{
			StartMapBattleVO vo = param as StartMapBattleVO;
			BattleModel battleModel = mvcCharge.fetchModel<BattleModel>();
			battleModel.requestSwitchMap(vo);
			sendCommand<OpenWindowCommand>(new WindowVO("BattleWindow", null));
			base.execute(param);
		}
	}
}
