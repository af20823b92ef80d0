/*
 * Shows one divine beast's devour screen and sends the devour request. show() runs Init once,
 * which looks up the child widgets and binds AutoRefreshItemCell to the bag model's "allItems"
 * data. It then fills the icon, attribute, level and experience views from the StructGodBeast it
 * was given. The chosen items live in mList and are mirrored in mEatItemList. Each of the
 * "shuaixuan" filter, onCallback and AutoRefreshItemCell rewrites that list, and the "tuishi"
 * click reads it. hide() asks the model for beast data again, and dispose() removes the bag
 * binding.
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
using game.modules.bag.model;
using game.modules.bag.model.vo;
using game.modules.config.models.dbvo;
using game.modules.equip.view;
using game.modules.godMonster.model;
using game.modules.mainModule.model;
using game.modules.mainModule.views;
using game.modules.godMonster.views.comp;

using game.service.data;

namespace game.modules.godMonster.views
{
	public class GodMonsterDevourWindow :WWindow
	{
        /// <summary>
        /// 神兽吞噬背包
        /// </summary>
		private WList mList;
        /// <summary>
        /// 当前等级属性
        /// </summary>
        UILabel mCurrentLevelAtt;
        /// <summary>
        /// 下一级属性
        /// </summary>
		UILabel mNextLevelAtt;
        /// <summary>
        /// 等级
        /// </summary>
        UILabel mLevel;
        /// <summary>
        /// 神兽头像
        /// </summary>
		UISprite mGodMonsterIcon;
		FilledProgressBar mjingyantiao;
		/// <summary>
		/// 神兽灵魂数据
		/// </summary>
		GodMonsterModel mGodMonsterModel;

        BagModel mBagModel;

        /// <summary>
        /// Bag items picked to be devoured, kept in step with mList's data source; only their item
        /// ids go to the server.
        /// </summary>
        List<BagItemVO> mEatItemList;
		/// <summary>
		/// Guards Init so widget lookups and the bag binding happen once, on the first show, and
		/// not on every show.
		/// </summary>
		protected bool orInit = false;
		public GodMonsterDevourWindow()
		{
			
		}

		public override void show (object param = null)
		{
			base.show (param);

			if(!orInit)
			{
				Init();
			}
			// param must be a StructGodBeast. A null param passes the cast and makes refresh draw
			// nothing.
			refresh((StructGodBeast)param);
		}
		public void refresh(StructGodBeast mdata )
		{
			if(mdata !=null)
			{
				//头像
				string GodMonsterIconStr = mGodMonsterModel.getGodMonsterIconStr(mdata.GodBeastType);
				mGodMonsterIcon.spriteName = GodMonsterIconStr;
				// Takes the size from the icon name's last "_" segment, e.g. "icon_96x64" gives
				// "96x64", then width 96 and height 64. A name without an "x" in that segment
				// makes Substring or Convert throw.
				string size = GodMonsterIconStr.Substring(GodMonsterIconStr.LastIndexOf("_")+1);
				size = size.ToLower();
				int width = Convert.ToInt32(size.Substring(0,size.IndexOf("x")));
				int height = Convert.ToInt32(size.Substring(size.IndexOf("x")+1));

				mGodMonsterIcon.SetDimensions(width,height);
				//属性
				mCurrentLevelAtt.text = mGodMonsterModel.GetGodMonsterAtt(mdata.Attribute.Type,mdata.Attribute.HaveTwoValue,mdata.Attribute.MinValue,mdata.Attribute.MaxValue);

				// Looks up the config row for the next level (Level + 1) so the next-level
				// attribute text can be shown beside the current one.
				CGodBeastVO cGodBeastVO = mGodMonsterModel.GetMobanId(mdata.GodBeastType,mdata.Level+1);
				mNextLevelAtt.text = mGodMonsterModel.GetGodMonsterAtt(cGodBeastVO.attributeType,cGodBeastVO.haveTwoValue,cGodBeastVO.attributeMinValue,cGodBeastVO.attributeMaxValue);

				//等级
				mLevel.text = "LV."+mdata.Level;
				// Experience as a whole percent, e.g. Exp 30 and LevelExp 120 give 3000 / 120 =
				// 25.
				mjingyantiao.percent = (int)((float)(100*mdata.Exp)/mdata.LevelExp);
			}
		}
		public override void hide ()
		{
			base.hide ();
			//重新请求神兽进阶数据
			mGodMonsterModel.request_MsgGetGodBeastData();
		}
		private void Init()
		{
			mList = getChildComponentByName<WList>("List");//------编辑器
			mCurrentLevelAtt = getChildComponentByName<UILabel>("CurrentLevelAtt");//------编辑器
			mNextLevelAtt = getChildComponentByName<UILabel>("NextLevelAtt");//------编辑器
			mLevel= getChildComponentByName<UILabel>("Level");//------编辑器
			mGodMonsterIcon= getChildComponentByName<UISprite>("GodMonsterIcon");//------编辑器
			mGodMonsterModel = MVCCharge.Instance.fetchModel<GodMonsterModel>();
			mjingyantiao = getChildComponentByName<FilledProgressBar>("jingyantiao");
			mBagModel = MVCCharge.Instance.fetchModel<BagModel>();
			// The binding is removed in dispose; while it is held, bag changes call
			// AutoRefreshItemCell.
			mBagModel.addDataBinding(AutoRefreshItemCell,"allItems");
			mEatItemList = new List<BagItemVO>();
			this.orInit = true;
		}
		public override void onTargetClick (DisplayObject objTarget)
		{
			base.onTargetClick (objTarget);
			switch(objTarget.name)
			{
			case "tuishi":
				// With nothing chosen, a popup asks the player to pick gems and no request is
				// sent.
				if(mEatItemList.Count == 0)
				{
					PopUpTextManager.getInstance().add("请选择宝石，进行吞噬进阶！");
					return;
				}
				List<int> ItemList = new List<int>();
				foreach(BagItemVO mData in mEatItemList)
				{
					// Each chosen BagItemVO adds its ItemId once, whatever its stack size.
					ItemList.Add(mData.info.ItemId);
				}
				StructGodBeast data1 = dataFromShow as StructGodBeast;
				mGodMonsterModel.request_MsgGetGodBeastEatData(data1.GodBeastType,ItemList);//吞噬进阶
				break;
			case "shuaixuan":
				StructGodBeast data = dataFromShow as StructGodBeast;
				// Passes 6, where ClickOpenSelectItemWindow passes -1 for the full candidate list.
				// The result replaces both the shown cells and the selection.
				List<BagItemVO> data2 = mGodMonsterModel.GetGodMonsterDevourItemList(data.GodBeastType,6);//背景前6包含既可吞噬的物品

				mList.setDataSource(data2.ToArray());
				mEatItemList = data2;
				break;
			}
		}
		//背包中的神兽物品变化时，刷新list所选择的内容
		private void AutoRefreshItemCell(object param)
		{
			// Rebuilds the selection from the cells. refreshNumber clears a cell's data when the
			// bag no longer holds that item, so used-up items drop out here.
			mEatItemList =new List<BagItemVO>();
			foreach (WListItem wlistItem in this.mList.items)
			{
				GodMonsterDevourCell gcell = (GodMonsterDevourCell)wlistItem;
				gcell.refreshNumber();
				if(gcell.data!=null)
				{
					mEatItemList.Add((BagItemVO)gcell.data);
				}
			}				
		}
		//选中按钮
		public void ClickOpenSelectItemWindow()
		{
			// Called from GodMonsterDevourCell's click. It offers every eligible item and a limit
			// of 6, and passes the current selection so the picker starts from it.
			StructGodBeast data = dataFromShow as StructGodBeast;
			GodMonsterModel godMonsterModel = MVCCharge.Instance.fetchModel<GodMonsterModel>();
			List<BagItemVO> data1 = godMonsterModel.GetGodMonsterDevourItemList(data.GodBeastType,-1);//背景包含既可吞噬的物品
			ItemSelectWindow mitemarchivalswindow = (ItemSelectWindow)MVCCharge.Instance.fetchView("ItemSelectWindow");
			mitemarchivalswindow.setData(6,mEatItemList,data1,onCallback);
		}
		//装备选择返回刷新
		private void onCallback(List<BagItemVO> SelectItemlist)
		{
			// The picker's result replaces both the shown cells and mEatItemList.
			mList.setDataSource(SelectItemlist.ToArray());
			mEatItemList = SelectItemlist;
		}
		public override void dispose ()
		{
			base.dispose ();
			mBagModel.removeDataBinding(AutoRefreshItemCell,"allItems");
		}
	}
}
