/*
 * Passes an upgrade result to GhostUpgradeWindow.upgradeBack when that view exists. Otherwise the
 * result is dropped. base.execute runs in both cases.
 */
using UnityEngine;
using teltabex.mvc;
using game.modules.ghost.views;
using game.modules.config.models.dbvo;
using game.service.data;
using game.modules.config.models;
using game.modules.mainModule.model;
using game.modules.mainModule.commands;
using teltabex.commands;
using teltabex.vo;
using game.modules.battle.model.vo;
using game.modules.battle.model;
using game.modules.task.models.vo;

namespace game.modules.ghost.commands
{
	//------------------------------------------------------------
	//<T>GhostUpgradeBackCommand : 升级结果返回。</T>
	//------------------------------------------------------------
	public class GhostUpgradeBackCommand:WCommand
	{
		//------------------------------------------------------------
		//<T>构造函数。</T>
		//------------------------------------------------------------
		public GhostUpgradeBackCommand()
		{
		}
		
		//------------------------------------------------------------
		//<T>执行。</T>
		//------------------------------------------------------------
		public override void execute(object param)
		{
			// Without an open GhostUpgradeWindow the result is not stored or delivered anywhere.
			if(mvcCharge.hasView("GhostUpgradeWindow"))
			{
				GhostUpgradeWindow win = (GhostUpgradeWindow)mvcCharge.fetchView("GhostUpgradeWindow");
				// param is handed on unchanged; its type is whatever upgradeBack expects.
				win.upgradeBack(param);
			}
			base.execute(param);
		}
	}
}
