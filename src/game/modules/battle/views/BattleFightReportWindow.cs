/*
 * Shows the quick or offline battle report as a panel that drops in from above, bounces and
 * settles, and slides back up when hidden. Each motion is a fresh TweenPosition whose onFinished
 * handler starts the next one, and the tweenPos field always holds the tween currently playing.
 * show also fills the text label from the MsgFastFightResult. While the panel is open,
 * GuideModel.notTrigger is set true, and hide sets it back to false.
 */
using System.Collections.Generic;
using game.modules.battle.views;
using game.modules.config.models;
using game.modules.config.models.dbvo;
using game.modules.guide.model;
using game.service.data;
using UnityEngine;
using teltabex.assistant.manager;
using teltabex.assistants.ui.layers;
using teltabex.display;
using teltabex.mvc;

namespace game.modules.battle.views
{
	/// <summary>
	/// 快速战斗窗口
	/// </summary>
	public class BattleFightReportWindow : WWindow
	{
		public BattleFightReportWindow()
		{
		}
		
		private TweenPosition tweenPos;
		
		protected override void _addToDisplay()
		{
			TopLayer.Instance.add(this);
		}
		
		public override void show(object param=null)
		{
			base.show(param);
			// Moves the panel off-screen before the first frame so it does not flash at its
			// resting spot before the tween starts.
			this.y=1200;
			
			MsgFastFightResult res=(MsgFastFightResult)param;
			tweenPos=gameObject.AddComponent<TweenPosition>();
			
			// Only Type 2 reports wait 0.2 s before dropping in; Type 1 drops at once.
			if(res.Type==2)
			{
				tweenPos.delay=0.2f;
			}
			
			tweenPos.duration=0.3f;
			tweenPos.method=UITweener.Method.Linear;
			tweenPos.from=new Vector3(0, 1200, 0);
			tweenPos.to=new Vector3(0, 0, 0);
			tweenPos.PlayForward();
			
			// Starts the chain: drop, then bounce in _onPosDown, then settle in _onPosDownAndUp.
			EventDelegate.Add(tweenPos.onFinished, _onPosDown);
			
			this.showContent(res);
			
			mvcCharge.fetchModel<GuideModel>().notTrigger=true;
		}
		
		/// <summary>
		/// Unhooks and destroys the finished drop tween so only one TweenPosition is live. It then
		/// snaps the panel to -50 and tweens it up to 20 over 0.1 s.
		/// </summary>
		private void _onPosDown()
		{
			EventDelegate.Remove(tweenPos.onFinished, _onPosDown);
			Object.Destroy(tweenPos);
			tweenPos=gameObject.AddComponent<TweenPosition>();
			tweenPos.duration=0.1f;
			tweenPos.from=new Vector3(0, -50, 0);
			tweenPos.to=new Vector3(0, 20, 0);
			tweenPos.PlayForward();
			
			EventDelegate.Add(tweenPos.onFinished, _onPosDownAndUp);
		}
		
		/// <summary>
		/// Final 0.1 s settle from 20 back to 0. During a guide, the report closes as soon as it
		/// lands, so the guide is not blocked.
		/// </summary>
		private void _onPosDownAndUp()
		{
			EventDelegate.Remove(tweenPos.onFinished, _onPosDownAndUp);
			Object.Destroy(tweenPos);
			tweenPos=gameObject.AddComponent<TweenPosition>();
			tweenPos.duration=0.1f;
			tweenPos.from=new Vector3(0, 20, 0);
			tweenPos.to=new Vector3(0, 0, 0);
			
			tweenPos.PlayForward();
			
			if(mvcCharge.fetchModel<GuideModel>().isGuiding)
			{
				this.hide();
			}
		}
		
		/// <summary>
		/// Replaces whatever tween is current, slides the panel from 0 to 1200 and only calls
		/// base.hide when that slide ends. This way the window stays in place until the animation
		/// has finished.
		/// </summary>
		public override void hide()
		{
			Object.Destroy(tweenPos);
			tweenPos=gameObject.AddComponent<TweenPosition>();
			tweenPos.duration=0.3f;
            tweenPos.method=UITweener.Method.Linear;
			tweenPos.from=new Vector3(0, 0, 0);
			tweenPos.to=new Vector3(0, 1200, 0);
			tweenPos.PlayForward();
			
			EventDelegate.Add(tweenPos.onFinished, baseHide);
			
			mvcCharge.fetchModel<GuideModel>().notTrigger=false;
		}
		
		private void baseHide()
		{
			base.hide();
		}
		
		/// <summary>
		/// Builds one color-tagged report string. eqinfo, when given, replaces the item list
		/// carried by res.
		/// </summary>
		private void showContent(MsgFastFightResult res, List<StructFightGetEquipInfo> eqinfo=null)
		{
			string str="正在计算结果......\n";
			// res.Time is in seconds. For Time=7500: h=2 and m=125%60=5, giving "2小时5分钟".
			int h=res.Time / 3600;
			int m=(res.Time / 60) % 60;
			
			if(res.Type==1)
			{
				this.getChildComponentByName<UILabel>("txtTitle/txtTitle").text="快速战斗报告";
				str+="本次快速战斗";
			}
			else
			{
				this.getChildComponentByName<UILabel>("txtTitle/txtTitle").text="离线战斗报告";
				str+="本次离线战斗";
			}
			
			str+="[ff0000]"+h+"[-]小时";
			// Whole-hour results drop the minutes part and end the line after the hours.
			str+=m>0 ? "[ff0000]"+m+"分钟[-]\n" : "\n";
			str+="在地图中战斗了[ff0000]"+res.FightCount+"[-]次\n";
			str+="胜利：[ffaa00]"+res.FightWinCount+"[-]\n";
			// Losses are not sent; they are derived as FightCount minus FightWinCount.
			str+="失败：[ff0000]"+(res.FightCount - res.FightWinCount)+"[-]\n";
			str+="共获得经验[ff0000]"+res.FightExp+"[-]\n";
			str+="角色从[00ff00]"+res.FightStartLevel+"[-]级升级到[00ff00]"+res.FightEndLevel+"[-]级\n";
			str+="共获得[ffaa00]"+res.FightMoney+"[-]银币\n";
			
			List<StructFightGetEquipInfo> arr;
			if(eqinfo==null)
			{
				arr=res.GetEquipInfo;
			}
			else
			{
				arr=eqinfo;
			}
			
			for(int i=0, num=arr.Count; i < num; i++)
			{
				StructFightGetEquipInfo vo=arr[i];
				
				// Items with Money above 0 get a line with the sold count and the silver earned;
				// items with no money get a drop-only line.
				if(vo.Money > 0)
				{
					str+="获得"+getEqQuality(vo.Quality)+vo.Count+"件[-]，卖掉"+vo.SellCount+"件，获得"+vo.Money+"银币\n";
				}
				else
				{
					str+="掉落"+getEqQuality(vo.Quality)+vo.Count+"件[-]\n";
				}
			}
			
			UILabel txtFightInfo=getChildComponentByName<UILabel>("txtInfo");
			txtFightInfo.text=str;
		}
		
		private string _getSkillNameById(int id)
		{
			CSkillDBModel db=MVCCharge.Instance.fetchModel<CSkillDBModel>();
			return db.getCSkillVO(id).skillName;
		}
		
		/// <summary>
		/// Returns an opening color tag plus the quality name, and the caller closes the tag after
		/// the count. Qualities outside 1–5 get "其他" with no tag.
		/// </summary>
		private string getEqQuality(int quality)
		{
			switch(quality)
			{
				case 1:
					return "[ffffff]白色装备";
				case 2:
					return "[00ff00]绿色装备";
				case 3:
					return "[0000ff]蓝色装备";
				case 4:
					return "[ff00ff]紫色装备";
				case 5:
					return "[ffaa00]橙色装备";
			}
			
			return "其他";
		}
	}
}
