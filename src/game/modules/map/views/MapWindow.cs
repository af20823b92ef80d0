/*
 * Lists the maps of one campaign, highest id first, cut down to those near the player's progress.
 * show stores the campaign id, and _initMaps reads it when Start builds the list. disposeOnHide
 * tears the window down when it is hidden. The second list item's "bnFightBoss" button is handed
 * to both boss guide triggers. The close button reopens the battle window and the exit button
 * opens the world map.
 */
using System.Collections.Generic;

using UnityEngine;

using teltabex;
using teltabex.assistants.ui.comps;
using teltabex.commands;
using teltabex.display;
using teltabex.mvc;
using teltabex.vo;
using game.common.utils;

using game.modules.battle.model;
using game.modules.battle.model.vo;
using game.modules.guide.view;
using game.modules.map.commands;
using game.modules.map.views.comps;

namespace game.modules.map.views
{
	public class MapWindow : WExclusionaryWindow
	{
		public GuideTrigger guideBoss1;
		public GuideTrigger guideBoss2;
		
		private WDynamicList listMaps;
		private BattleModel _battleModel;
		private int m_nCampaignId;
		
		public MapWindow()
		{
		}
		protected override void Start()
		{
			disposeOnHide = true;
			base.Start();			
			_battleModel = mvcCharge.fetchModel<BattleModel>();
			_initMaps(null);
		}
		public override void show(object param = null)
		{
			base.show(param);
			m_nCampaignId = (int)param;
		}
		private void _initMaps(object para)
		{
			getChildComponentByName<UILabel>("txtBossTime").text = "今日剩余boss挑战次数:"+_battleModel.getBossTimesRemined();
			listMaps = (WDynamicList)getChildByName("listMaps");
			// The -230 step matches the 230-per-index spacing that _scrollList uses.
			listMaps.setArrangeMethod(-230, true);
			int currentMapIndex;
			List<BattleMapVO> list = _battleModel.getMaps(m_nCampaignId, out currentMapIndex);
			list.Sort(_sortMap);
			// The list is sorted by descending id, so removing from the front drops the highest
			// ids. With 10 maps and currentMapIndex 3, num is 5: the 5 highest ids are removed and
			// the 5 lowest are kept.
			int num = currentMapIndex + 2;
			if (list.Count > num)
			{
				list.RemoveRange(0, list.Count - num);
			}
			BattleMapVO[] itemDataList = list.ToArray();
			listMaps.setDataSource(itemDataList);
			// getItemAt(1) needs at least two items in the list.
			GameObject go = listMaps.getItemAt(1).getChildObjectByName("bnFightBoss");
			guideBoss1.takeOverWho = go;
			go = listMaps.getItemAt(1).getChildObjectByName("bnFightBoss");
			guideBoss2.takeOverWho = go;
		}
		/// <summary>
		/// Larger ids sort first, so ids 3, 1, 2 become 3, 2, 1.
		/// </summary>
		private int _sortMap(BattleMapVO a, BattleMapVO b)
		{
			if (a.mapVO.id > b.mapVO.id)
			{
				return -1;
			}
			if (a.mapVO.id == b.mapVO.id)
			{
				return 0;
			}
			return 1;
		}
		private void _scrollList(object objParam)
		{
			// Guards against a call that arrives after the window has been disposed.
			if(disposed)
			{
				return;
			}
			int nIndex = (int)objParam;
			// Puts item nIndex two rows below the top. Index 5 gives y = -(5 - 2) * 230 = -690.
			float y = -(nIndex - 2) * 230f;
			Utils.setScrollPanelPositon(listMaps.GetComponent<UIPanel>(), y, true);
			print("滚动地图至目标位置:"+listMaps.numItems+","+nIndex+","+y);
		}
		public override void onTargetClick(DisplayObject objTarget)
		{
			base.onTargetClick(objTarget);
			switch(objTarget.name)
			{
				case "bnCloseWindow":
					sendCommand<OpenWindowCommand>(new WindowVO("BattleWindow", null));
					break;
				case "bnExitWindow":
					sendCommand<OpenWindowCommand>(new WindowVO("WorldMap", null));
					break;
			}
		}
		private void _removeListens()
		{
		}
		public override void dispose()
		{
			_removeListens();
			listMaps = null;
			base.dispose();
		}
	}
}
