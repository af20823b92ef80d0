/*
 * Lists the world boss entries and starts the boss fight. show fetches EventsModel and
 * BattleModel, subscribes to "worldEventInfo" and then requests it. When the reply is published,
 * the list is bound to the config-based worldBosslist, and its cells read worldEventInfo for each
 * boss's state. bnFight asks BattleModel to enter the world boss battle and opens BattleWindow.
 * bnReward opens the award window.
 */
using teltabex.display;
using teltabex.assistants.ui.comps;
using teltabex.mvc;
using UnityEngine;

using game.modules.eventModule.models;
using game.common.components;
using game.modules.mainModule.model;
using teltabex.commands;
using teltabex.vo;
using game.modules.battle.model;
using game.modules.config.models;
using game.modules.config.models.dbvo;
using game.modules.battle.model.vo;

namespace game.modules.eventModule.views
{
	//------------------------------------------------------------
	//<T>BaseWindow的实现类。</T>
	//------------------------------------------------------------
	public class WorldBossMapWindow : WExclusionaryWindow
	{
		public WList bossList;
		private EventsModel evtModel;
		private BattleModel batModel;
		//------------------------------------------------------------
		//<T>显示。</T>
		//------------------------------------------------------------
		public override void show (object param = null)
		{
			base.show(param);
			evtModel = mvcCharge.fetchModel<EventsModel>();
			batModel = mvcCharge.fetchModel<BattleModel>();
			
			// The subscription is made before sending so that the published reply reaches
			// _onInfoRefresh.
			evtModel.addDataBinding(_onInfoRefresh, "worldEventInfo");
			evtModel.requestGetWorldEvent();
		}
		
		//------------------------------------------------------------
		//<T>回收时的处理函数。</T>
		//------------------------------------------------------------
		public override void dispose()
		{
			// evtModel is assigned in show, so this relies on show having run before dispose.
			evtModel.removeDataBinding(_onInfoRefresh, "worldEventInfo");
			base.dispose();
		}
		
		//------------------------------------------------------------
		//<T>信息更新。</T>
		//------------------------------------------------------------
		private void _onInfoRefresh(object objData)
		{
			// The rows come from config, not from the reply; waiting for the reply matters because
			// each cell reads worldEventInfo while it draws.
			bossList.setDataSource(evtModel.worldBosslist.ToArray());
		}
	
	  
		//------------------------------------------------------------
		//<T>目标单击处理函数。</T>
		//------------------------------------------------------------
		//------------------------------------------------------------
		//<T>添加目标事件。</T>
		//------------------------------------------------------------
		public override void onTargetClick( DisplayObject objTarget )
		{
			base.onTargetClick( objTarget );	
		
			switch(objTarget.name)
			{
				case "bnFight":
					StartMapBattleVO cmbVO = new StartMapBattleVO();
					// battleType 4 together with map template 5999999 form the entry request
					// passed to BattleModel.
					cmbVO.battleType = 4;
					cmbVO.battleMap = new BattleMapVO();
					cmbVO.battleMap.mapVO = mvcCharge.fetchModel<CMapDBModel>().getCMapVO(5999999);
					batModel.requestEnterWorldBoss(cmbVO); 
					// BattleWindow is opened right after the request, without waiting for its
					// reply.
					this.sendCommand<OpenWindowCommand>(new WindowVO("BattleWindow"));
					break;
				case "bnReward":
					game.modules.palaistra.model.AwardWindowDataVO windowVO = new game.modules.palaistra.model.AwardWindowDataVO();
					windowVO.type = 2;
					// No own rank is known here, so 0 is passed.
					windowVO.myRank = 0;
					this.sendCommand<OpenWindowCommand>(new WindowVO("PalaistraAwardWindow",windowVO));
					break;
			}
		}
	}
}
