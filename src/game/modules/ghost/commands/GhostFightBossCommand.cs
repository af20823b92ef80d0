/*
 * Starts a fight from a ghost drop stage. It first closes the exchange and drop windows. It then
 * wraps the stage's cmap in a BattleMapVO marked open and passes it to BattleModel.tryFightMap
 * with true.
 */
using UnityEngine;
using teltabex.assistants.ui.comps;
using teltabex.commands;
using teltabex.mvc;
using teltabex.vo;
using game.common;
using game.common.components;
using game.common.utils;
using game.modules.battle.model;
using game.modules.battle.model.vo;
using game.modules.config.models;
using game.modules.config.models.dbvo;
using game.modules.mainModule.model;
using game.service.data;
using game.service.socket;

using game.modules.ghost.model;
using game.modules.ghost.model.vo;
using game.modules.ghost.views;


namespace game.modules.ghost.commands
{
	//------------------------------------------------------------
	//<T>GhostFightBossCommand : 开始战斗BOSS。</T>
	//------------------------------------------------------------
	public class GhostFightBossCommand:WCommand
	{
		//------------------------------------------------------------
		//<T>构造函数。</T>
		//------------------------------------------------------------
		public GhostFightBossCommand()
		{
		}
		
		//------------------------------------------------------------
		//<T>执行。</T>
		//------------------------------------------------------------
		public override void execute(object param)
		{
			// Both ghost windows are closed before the battle request, so neither stays on screen
			// during the fight.
			this.sendCommand<CloseWindowCommand>("GhostExchangeWindow");
			this.sendCommand<CloseWindowCommand>("GhostDropWindow");
			
			// param must be a GhostDropGuanQiaVO; any other type throws InvalidCastException.
			GhostDropGuanQiaVO wmvo = (GhostDropGuanQiaVO)param;
			BattleMapVO bvo = new BattleMapVO();
			// The map is marked open here before being handed to tryFightMap.
			bvo.isOpen = true;
			bvo.mapVO = wmvo.cmap;
			mvcCharge.fetchModel<BattleModel>().tryFightMap(bvo,true);
			base.execute(param);
		}
	}
}
