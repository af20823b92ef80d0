/*
 * One row of the rush window, in one of two forms. A LeverRushDataVO gives a rank row, and the int
 * passed by LevelRushWindow gives the threshold-reward row. Both fetch their award with id
 * rankingAwardType*1000 plus the rank or int. For example, rankingAwardType 3 and rank 2 give id
 * 3002. The award then fills two reward slots: money first, then gold, and any free slot left
 * takes the config item. Clicking a slot opens an item tip for that slot's reward.
 */
using game.common.components;
using game.common.utils;
using game.modules.config.models;
using game.modules.config.models.dbvo;
using game.modules.eventModule.models;
using game.modules.eventModule.views;
using game.modules.task.models.vo;
using game.service.data;
using UnityEngine;
using teltabex.assistants.ui.comps;
using teltabex.commands;
using teltabex.mvc;
using teltabex.vo;

namespace game.modules.eventModule.views.comps
{
	public class LevelRushItemCell : WListItem
	{
		public  UILabel txtNum;
		
		public  ItemCell item1;
		public  ItemCell item2;
		
		public  UILabel txtName;
		public  UISprite spTopIcon;
		
		/// <summary>
		/// Must be assigned before data arrives; it supplies currentCvo and CrtType for every
		/// branch.
		/// </summary>
		public LevelRushWindow rushWindow;
		
		private CActivityAwardDBModel caDb;
		private EventsModel evtDb;
		private CEquipmentDBModel equipDb;

		private Day7RewardVO[] rewardList;
		private LeverRushDataVO infoData;
		private CActivityAwardVO info;

		protected override void Start ()
		{
			base.Start ();
			
			// _onClickItem dispatches by object name, so these two objects must be named ItemCell1
			// and ItemCell2.
			addClickListener(item1.gameObject, _onClickItem);
			addClickListener(item2.gameObject, _onClickItem);
		}
		
		protected override void _updateUI(object objParam)
		{
			base._updateUI(objParam);
			
			caDb = mvcCharge.fetchModel<CActivityAwardDBModel>();
			evtDb = mvcCharge.fetchModel<EventsModel>();
			equipDb = mvcCharge.fetchModel<CEquipmentDBModel>();

			// An int marks the threshold-reward row; the label shows the activity's rankingBase
			// goal instead of a player.
			if(objParam is int)
			{
				int id = rushWindow.currentCvo.rankingAwardType * 1000 + (int)objParam;
				info = caDb.getCActivityAwardVO(id);
				switch (rushWindow.CrtType) 
				{
				case LevelRushWindow.RushType.level:
					txtName.text = "达到[ff9812]"+ rushWindow.currentCvo.rankingBase +"[-]级奖励";
					break;
				case LevelRushWindow.RushType.fighting:
					txtName.text = "达到[ff9812]"+ rushWindow.currentCvo.rankingBase +"[-]战斗力奖励";
					break;
				case LevelRushWindow.RushType.stage:
					// For stage rushes rankingBase is a map template id, looked up for its name.
					CMapVO vo = mvcCharge.fetchModel<CMapDBModel>().getCMapVO(rushWindow.currentCvo.rankingBase);
					txtName.text = "通关[ff9812]" + vo.name +"[-]副本奖励";
					break;
				}
			}
			else
			{ 
				// Any non-int data is cast to LeverRushDataVO; another type throws
				// InvalidCastException.
				infoData = (LeverRushDataVO)objParam;
				int id = rushWindow.currentCvo.rankingAwardType * 1000 + infoData.ranking;
				info = caDb.getCActivityAwardVO(id);
				switch (rushWindow.CrtType) 
				{
				case LevelRushWindow.RushType.level:
					_setUIByLevel ();
					break;
				case LevelRushWindow.RushType.fighting:
					_setUIByFighting();
					break;
				case LevelRushWindow.RushType.stage:
					_setUIByStage ();
					break;
				}
			}
			// Slot filling: money and gold both set gives [money, gold]; money only gives [money,
			// item]; neither gives [item, empty], the empty one with a null cvo.
			rewardList = new Day7RewardVO[2];
			Day7RewardVO country = _getMoney ();
			if (country != null) 
			{
				rewardList [0] = country;
			}
			Day7RewardVO coin = _getGold ();
			if(coin != null)
			{
				if (rewardList [0] == null) 
				{
					rewardList [0] = coin;
				}
				else 
				{
					rewardList [1] = coin;
				}
			}
			// After _joinItems both slots are non-null, so _setItemData can read rvo.cvo without a
			// null check on rvo.
			_joinItems ();
			_setItemData(item1, rewardList[0]);
			_setItemData(item2, rewardList[1]);
		}

		private void _setUIByLevel()
		{
			switch (infoData.ranking) 
			{
			// Rank 1 keeps whatever spriteName the icon already has; only ranks 2 and 3 set one.
			case 1:
				spTopIcon.gameObject.SetActive(true);
				txtNum.text = string.Empty;
				break;
			case 2:
				spTopIcon.spriteName = "com_DiErMing";
				spTopIcon.gameObject.SetActive(true);
				txtNum.text = string.Empty;
				break;
			case 3:
				spTopIcon.spriteName = "com_DiSanMing";
				spTopIcon.gameObject.SetActive(true);
				txtNum.text = string.Empty;
				break;
			// Ranks above 3 show their number as text.
			default:
				txtNum.text = infoData.ranking+string.Empty;
				break;
			}
			if(infoData.data == null)
			{
				txtName.text = "暂无玩家上榜";
			}
			else
			{
				// For level rushes RankingValue is shown as the level.
				txtName.text = string.Format("[ff9812]{0}[-]\n[1c8ee5]Lv.{1}[-]", infoData.data.NickName, infoData.data.RankingValue);
			}
		}

		private void _setUIByFighting()
		{
			switch (infoData.ranking) 
			{
			case 1:
				spTopIcon.gameObject.SetActive(true);
				txtNum.text = string.Empty;
				break;
			case 2:
				spTopIcon.spriteName = "com_DiErMing";
				spTopIcon.gameObject.SetActive(true);
				txtNum.text = string.Empty;
				break;
			case 3:
				spTopIcon.spriteName = "com_DiSanMing";
				spTopIcon.gameObject.SetActive(true);
				txtNum.text = string.Empty;
				break;
			default:
				txtNum.text = infoData.ranking+string.Empty;
				break;
			}
			if(infoData.data == null)
			{
				txtName.text = "暂无玩家上榜";
			}
			else
			{
				txtName.text = string.Format("[ff9812]{0}[-]\n[1c8ee5]战力:{1}[-]", infoData.data.NickName, infoData.data.RankingValue);
			}
		}

		private void _setUIByStage()
		{
			switch (infoData.ranking) 
			{
			case 1:
				spTopIcon.gameObject.SetActive(true);
				txtNum.text = string.Empty;
				break;
			case 2:
				spTopIcon.spriteName = "com_DiErMing";
				spTopIcon.gameObject.SetActive(true);
				txtNum.text = string.Empty;
				break;
			case 3:
				spTopIcon.spriteName = "com_DiSanMing";
				spTopIcon.gameObject.SetActive(true);
				txtNum.text = string.Empty;
				break;
			default:
				txtNum.text = infoData.ranking+string.Empty;
				break;
			}
			if(infoData.data == null)
			{
				txtName.text = "暂无玩家上榜";
			}
			else
			{
				// For stage rushes RankingValue is a map template id, shown by its name and
				// alertLevel.
				CMapVO vo = mvcCharge.fetchModel<CMapDBModel>().getCMapVO(infoData.data.RankingValue);
				txtName.text = string.Format("[ff9812]{0}[-]\n[1c8ee5]{1}[-]\n怪物等级:{2}", infoData.data.NickName, vo.name, vo.alertLevel);
			}
		}
		
		private void _setItemData(ItemCell item, Day7RewardVO rvo)
		{
			// A slot whose reward has no equipment template, such as the second empty slot from
			// _joinItems, is hidden.
			item.gameObject.SetActive(rvo.cvo != null);
			if (rvo.cvo == null)
			{
				return;
			}
			item.setIcon(rvo.cvo.icon);
			item.setQuality(rvo.qulity);
			item.setStrongVisible(false);
			item.setBaseStandaloneDepth(10);
			// The count label is found by the child name "txtCount" on the item object.
			item.gameObject.transform.FindChild ("txtCount").gameObject.GetComponent<UILabel> ().text = "x" + rvo.count;
		}
		
		//----------------------------------------------------------
		private void _onClickItem(GameObject obj)
		{
			switch (obj.name) 
			{
			case "ItemCell1":
				_showItemInfo(rewardList[0]);
				break;
			case "ItemCell2":
				_showItemInfo(rewardList[1]);
				break;
			}
		}
		
		private void _showItemInfo(Day7RewardVO cvo)
		{
			this.sendCommand<OpenWindowCommand>(new WindowVO("ItemTipWindow", cvo));
		}

		private Day7RewardVO _getMoney ()
		{
			Day7RewardVO vo = null;
			if (info.money > 0) 
			{
				vo = new Day7RewardVO ();
				// Fixed template 500080 supplies the icon and quality; info.money supplies the
				// count.
				vo.cvo = equipDb.getCEquipmentVO (500080);
				vo.qulity = vo.cvo.baseQuality;
				vo.count = info.money;
			}
			return vo;
		}
		
		private Day7RewardVO _getGold ()
		{
			Day7RewardVO vo = null;
			if (info.gold > 0) 
			{
				vo = new Day7RewardVO ();
				// Fixed template 500088 supplies the icon and quality; info.gold supplies the
				// count.
				vo.cvo = equipDb.getCEquipmentVO (500088);
				vo.qulity = vo.cvo.baseQuality;
				vo.count = info.gold;
			}
			return vo;
		}

		private void _joinItems()
		{
			// k counts the empty slots met so far; only the first gets the config item, and any
			// later empty slot gets a reward with a null cvo.
			int k = 1;
			for(int i = 0;i<2;i++)
			{
				if (rewardList [i] == null) 
				{
					Day7RewardVO vo = new Day7RewardVO();
					switch(k)
					{
					case 1:
						vo.cvo = equipDb.getCEquipmentVO (info.itemTempletId);
						vo.qulity = info.itemQuailty;
						vo.count = info.itemCounts;
						break;
					}
					rewardList [i] = vo;
					k ++ ;
				}
			}
		}
	}
}
