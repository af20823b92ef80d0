/*
 * World map screen. Each time it is shown, it fetches the battle model and asks it for map info.
 * "bnReturnBattle" reopens the battle window and "bnHelp" sends ShowHelpWindowCommand with entry
 * 10001.
 */
using UnityEngine;

using teltabex;
using teltabex.commands;
using teltabex.display;
using teltabex.mvc;
using teltabex.vo;

using game.modules.battle.model;
using game.modules.map.commands;
using game.modules.map.views.comps;
using game.modules.loginModule.commands;

namespace game.modules.map.views
{
	public class WorldMapWindow : WExclusionaryWindow
	{
		private BattleModel battleModel;
		
		public WorldMapWindow()
		{
		}
		public override void show(object param = null)
		{
			base.show(param);
			// The fetch and request sit in show rather than Start, so they run on every show and
			// not only on the first.
			battleModel = mvcCharge.fetchModel<BattleModel>();
			battleModel.requestMapInfo();
		}
		protected override void Start()
		{
			base.Start();
		}
		public override void onTargetClick(DisplayObject objTarget)
		{
			base.onTargetClick(objTarget);
			switch(objTarget.name)
			{
				case "bnReturnBattle":
					sendCommand<OpenWindowCommand>(new WindowVO("BattleWindow", null));
					break;
				case "bnHelp":
					sendCommand<ShowHelpWindowCommand>(10001);
					break;
			}
		}
		public override void dispose()
		{
			battleModel = null;
			base.dispose();
		}
	}
}
