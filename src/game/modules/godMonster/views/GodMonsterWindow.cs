/*
 * Main divine beast screen. Start caches the widgets, binds Refresh to the model's
 * "myGodMonsterInfo" data and then requests beast data. Refresh puts the four beasts into the list
 * in a fixed order. It adds up their levels and uses the total to look up a tier row. That row
 * gives the active bonus group and the next group, which fill the current and next description
 * labels.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

using teltabex.mvc;
using teltabex.display;
using teltabex.assistants.ui;
using teltabex.assistants.ui.comps;

using game.common;
using game.common.components;
using game.modules;
using game.modules.godMonster.model;
using game.modules.mainModule.model;
using game.modules.mainModule.views;
using game.modules.godMonster.views.comp;

using game.service.data;

using game.modules.config.models;
using game.modules.config.models.dbvo;
using game.modules.loginModule.commands;

namespace game.modules.godMonster.views
{
	public class GodMonsterWindow :WExclusionaryWindow
	{
        /// <summary>
        /// 神兽显示
        /// </summary>
		WList mGodMonsterList;
        /// <summary>
        /// 当前属性
        /// </summary>
		UILabel CurrentDes;
        /// <summary>
        /// 下一阶属性
        /// </summary>
		UILabel NextDes;
		MainModel mMainModel;
        GodMonsterModel mGodMonsterModel;
        
        public GodMonsterWindow()
		{			
		}

		protected override void Start ()
		{
			base.Start ();

			mGodMonsterList = getChildComponentByName<WList>("GodMonsterList");
			CurrentDes = getChildComponentByName<UILabel>("Container/CurrentDes");
            NextDes = getChildComponentByName<UILabel>("Container/NextDes");
            mMainModel = MVCCharge.Instance.fetchModel<MainModel>();
            mGodMonsterModel = MVCCharge.Instance.fetchModel<GodMonsterModel>();
            // The binding is made before the request, and dispose removes it.
            mGodMonsterModel.addDataBinding(Refresh,"myGodMonsterInfo");
			mGodMonsterModel.request_MsgGetGodBeastData();
		}
		public void Refresh(object param)
		{
			StructRoleGodBeast mstructRoleGodBeast = param as StructRoleGodBeast;
			// Fixed order: AzureDragon, WhiteTiger, VermilionBird, BlackTortoise. This is also the
			// order of the cells in mGodMonsterList.
			List<StructGodBeast> mstructGodBeastList = new List<StructGodBeast>();
			mstructGodBeastList.Add(mstructRoleGodBeast.AzureDragon);
			mstructGodBeastList.Add(mstructRoleGodBeast.WhiteTiger);
			mstructGodBeastList.Add(mstructRoleGodBeast.VermilionBird);
			mstructGodBeastList.Add(mstructRoleGodBeast.BlackTortoise);
			string  CurrentDesstr = null;
			int mtotalLevel = 0;
			foreach(StructGodBeast mStructGodBeast in mstructGodBeastList)
			{
				// The tier depends on the sum of the levels, e.g. levels 3, 2, 4 and 1 give a
				// total of 10, which is passed to getCShenHunVO.
				mtotalLevel +=mStructGodBeast.Level;
			}
			CurrentDesstr = "[00baff]总等级："+mtotalLevel;
			CShenHunDBModel cshenhunModel = MVCCharge.Instance.fetchModel<CShenHunDBModel>();
			CShenHunVO cshenhunVO = cshenhunModel.getCShenHunVO(mtotalLevel);
			int id = cshenhunVO.groupId;
			// A groupId of 0 or less means no tier is active yet, so "未激活" is shown instead of
			// bonus lines.
			if(id > 0)
			{
				List<CAddAttibuteGroupVO> mcAddAttibuteGroupVOs = mGodMonsterModel.GetAddAttibuteGroupList(id);
				foreach(CAddAttibuteGroupVO mID in mcAddAttibuteGroupVOs)
				{
					CurrentDesstr +="\n"+mGodMonsterModel._getGodSoulProp(mID.attributeType,mID.orNumber,mID.haveTwoValue,mID.attMinValue,mID.attMaxValue);
				}
			}
			else
			{
				CurrentDesstr+="\n未激活";
			}
			
			// Drops one trailing newline, which appears when the last bonus line added is empty,
			// e.g. "总等级：10\n" becomes "总等级：10".
			if(CurrentDesstr.EndsWith("\n"))
			{
				CurrentDesstr = CurrentDesstr.Remove(CurrentDesstr.LastIndexOf("\n"));
			}
			// "[00baff]" opens an NGUI colour tag and "[-]" closes it.
			CurrentDes.text = CurrentDesstr+"[-]";
			
			string  NextDesstr = null;
			int nextGroup = cshenhunVO.nextGroup;
			// A nextGroup of 0 marks the top tier, so no next-tier lines are built.
			if(nextGroup == 0)
			{
				NextDesstr = "已达最高阶";
			}
			else
			{
				NextDesstr = "总等级："+cshenhunVO.nextMinLevel;
				List<CAddAttibuteGroupVO> mListCAddAttibuteGroupVO =  mGodMonsterModel.GetAddAttibuteGroupList(nextGroup);
				foreach(CAddAttibuteGroupVO mID in mListCAddAttibuteGroupVO)
				{
					NextDesstr +="\n"+mGodMonsterModel._getGodSoulProp(mID.attributeType,mID.orNumber,mID.haveTwoValue,mID.attMinValue,mID.attMaxValue);
				}
			}
			if(NextDesstr.EndsWith("\n"))
			{
				int mindex = NextDesstr.LastIndexOf("\n");
				NextDesstr = NextDesstr.Remove(mindex);
			}
			NextDes.text = NextDesstr+"[-]";
			mGodMonsterList.setDataSource(mstructGodBeastList.ToArray());
		}
		public override void onTargetClick (DisplayObject objTarget)
		{
			base.onTargetClick (objTarget);
			switch(((UnityEngine.Object)objTarget).name)
			{
                case "bnHelp":
				this.sendCommand<ShowHelpWindowCommand>(10009);
				break;
			}
		}
		/// <summary>
		/// Joins a profession prefix and a sex suffix, e.g. (3, 2) gives "fashi_nvs". Unknown
		/// values fall back to "zhanshi_" and "nans".
		/// </summary>
		private string get_mRoleIcon(int mProfession,int mSex)
		{
			string RoleIcon = string.Empty;
			switch(mProfession)
			{
			case 1:
				RoleIcon = "zhanshi_";
				break;
			case 2:
				RoleIcon = "daoshi_";
				break;
			case 3:
				RoleIcon = "fashi_";
				break;
			default:
				RoleIcon = "zhanshi_";
				break;
			}
			switch(mSex)
			{
			case 1:
				RoleIcon += "nans";
				break;
			case 2:
				RoleIcon += "nvs";
				break;
			default:
				RoleIcon += "nans";
				break;
			}
			return RoleIcon;
		}
		public override void dispose ()
		{
			// The binding is removed before base disposal, so Refresh stops being called once the
			// window is torn down.
			mGodMonsterModel.removeDataBinding(Refresh,"myGodMonsterInfo");
			base.dispose ();
		}
	}
}
