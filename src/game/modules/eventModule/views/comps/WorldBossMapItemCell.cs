/*
 * List cell for one world boss config row. It shows the start–end time with the last three
 * characters trimmed. If worldEventInfo reports EventsStats 2 for this id, it hides the fight
 * button and shows "ended". Otherwise the fight button shows only while the local time is strictly
 * between start and end, and "not open" shows at other times.
 */
using UnityEngine;
using teltabex.mvc;
using teltabex.assistants.ui.comps;
using game.modules.config.models;
using game.modules.config.models.dbvo;
using game.modules.eventModule.models;
using game.service.data;
using System.Collections.Generic;

namespace game.modules.eventModule.views.comps
{
	public class WorldBossMapItemCell : WListItem
	{
		public UILabel txtTime;
		public UISprite icon;

		protected override void _updateUI (object objParam)
		{
			base._updateUI (objParam);
			
			CWorldEventsVO wvo = data as CWorldEventsVO;
			// 设置内容
			txtTime.text = "开启时间\n"+_getTimeStr(wvo.startTime)+"-"+_getTimeStr(wvo.endTime);
			// worldEventInfo must already be set; WorldBossMapWindow binds the list only after
			// that reply is published.
			List<StructWorldEventsStats> InstanceStatusList = mvcCharge.fetchModel<EventsModel> ().worldEventInfo.WorldEvents;
			foreach(StructWorldEventsStats stats in InstanceStatusList)
			{
				// A matching entry with state 2 overrides the time check and returns early.
				if(stats.EventsId == wvo.id && stats.EventsStats == 2)
				{
					getChildByName("bnFight").visible = false;
					getChildByName("txtUnOpen").visible = true;
					this.getChildComponentByName<UILabel>("txtUnOpen").text = "已结束";
					return;
				}
			}
			System.DateTime startDT = System.DateTime.Parse (wvo.startTime);
			System.DateTime endDT = System.DateTime.Parse (wvo.endTime);
			if(startDT.CompareTo(System.DateTime.Now) < 0 && endDT.CompareTo(System.DateTime.Now) > 0)
			{
				getChildByName("bnFight").visible = true;
				getChildByName("txtUnOpen").visible = false;
			}
			else
			{
				getChildByName("bnFight").visible = false;
				getChildByName("txtUnOpen").visible = true;
				this.getChildComponentByName<UILabel>("txtUnOpen").text = "未开启";
			}
		}

		private string _getTimeStr(string p)
		{
			// Drops the last three characters, e.g. "20:00:00" becomes "20:00"; a string shorter
			// than three throws.
			return p.Remove(p.Length - 3, 3);
		}
	}
}
