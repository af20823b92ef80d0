/*
 * Shows the wing upgrade state: level, stage, experience bar, current and next-level attributes,
 * the remaining feed item count and the equipped skin. show asks the role model for wing data.
 * Changes to "WingInfo" and "WingTeaseInfo", bound in Start, store the new info and defer
 * _updateBaseInfo through _callLater. The feed buttons send a request and also adjust itemCount
 * and gainExp locally, so the next update can show the gain. dispose requests the role's
 * equipment, unbinds, and refreshes RoleWindow's wing tip.
 */
using System.Collections.Generic;
using game.service.data;
using game.modules.loginModule.commands;
using game.common.components;

namespace game.modules.roleModule.view
{
	
	using teltabex.components;
	using teltabex.display;
	using teltabex.mvc;
	using teltabex.commands;
	using teltabex.vo;
	using teltabex.assistants.ui;
	using game.modules.roleModule.model;
	using game.modules.bag.model;
	using game.modules.config.models;
	using game.modules.config.models.dbvo;
	using game.modules.godMonster.model;

	public class WingWindow : WWindow
	{
		public UILabel equipName;
		
		public UILabel currentProp;
		
		public UILabel txtWingLevel;
		public UILabel txtWingExp;
		
		public UILabel txtItemCount;
		
		public UILabel nextProp;
		
		public FilledProgressBar expProgressBar;
		
		public WButton bnEquip;
		
		RoleModel roleModel;
		
		StructAllWingInfo infoData;
		
		int gainExp;
		
		/// <summary>
		/// OldExp, OldLevel and itemCount use -1 to mean no update has been handled yet. Because of
		/// this, the first update shows no popups and fetches the item count from the bag.
		/// </summary>
		int OldExp = -1;
		
		int OldLevel = -1;
		
		int itemCount = -1;
		
		public WingWindow ()
		{

		}
		
		protected override void Start ()
		{
			base.Start ();
			roleModel = mvcCharge.fetchModel<RoleModel>() as RoleModel;
			roleModel.addDataBinding (_onWingInfoUpdate, "WingInfo");
			roleModel.addDataBinding (_onWingInfoUpdate, "WingTeaseInfo");
			
		}

		public override void dispose ()
		{
			
			// The equipment is requested before unbinding, and RoleWindow's tip is then rechecked
			// against the bag after any items used here.
			roleModel.requestRoleEquips ();
			roleModel.removeDataBinding(_onWingInfoUpdate , "WingInfo");
			roleModel.removeDataBinding(_onWingInfoUpdate , "WingTeaseInfo");
			roleModel = null;
            RoleWindow roleMian = mvcCharge.fetchView ("RoleWindow") as RoleWindow;
            roleMian.ChackWingUp();
			base.dispose ();
		}
		
		private void _onWingInfoUpdate (object objData)
		{
			infoData = roleModel.WingInfo;
			_callLater (_updateBaseInfo, null);
		}
		
		private void _updateBaseInfo (object objData)
		{
			roleModel = mvcCharge.fetchModel<RoleModel>() as RoleModel;
			infoData = roleModel.WingInfo;
			CWingTempleteDBModel cWingTempleteDBModel = mvcCharge.fetchModel<CWingTempleteDBModel>() as CWingTempleteDBModel;
			CWingTempleteVO cWingTempleteVO = cWingTempleteDBModel.getCWingTempleteVO(infoData.WingLevel);
			
			
			int attrID = cWingTempleteVO.wingAddAttributeGroupId;
			string curDes = string.Empty;
            GodMonsterModel godMonsterModel = mvcCharge.fetchModel<GodMonsterModel>();
			if(attrID > 0)
			{
				List<CAddAttibuteGroupVO> cAddAttibuteGroupVOList = mvcCharge.fetchModel<GodMonsterModel>().GetAddAttibuteGroupList(attrID);
				foreach(CAddAttibuteGroupVO vo in cAddAttibuteGroupVOList)
				{
                    curDes += godMonsterModel._getGodSoulProp(vo.attributeType
                                                  , vo.orNumber
                                                  , vo.haveTwoValue
                                                  , vo.attMinValue
                                                  , vo.attMaxValue) + "\n";
				}
			}else{
				curDes += "未激活";
			}
			
			
			// On a level change, OldExp is set to 0 rather than -1, so the gain popup below still
			// appears. A new level that is a multiple of 10 also shows the unlock popup; for
			// example, going from 19 to 20 shows it.
			if(OldLevel != -1 && OldLevel != infoData.WingLevel){
				
				OldExp = 0 ; 
				
				if(infoData.WingLevel%10==0){ 
					PopUpTextManager.getInstance().add("您已进阶，解锁了新的翅膀！");
				}
				
			}
			
			
			OldLevel = infoData.WingLevel;
			
			// The popup shows the last amount set by a feed button: 5 for normal or 50 for
			// advanced.
			if(OldExp != -1 && gainExp > 0)
			{
                PopUpTextManager.getInstance().add("获得经验：" + gainExp);
			}
			
			OldExp = infoData.WingExp;
			
			// This uses integer percent. For example, 30 exp out of 120 gives 30*100/120 = 25.
			expProgressBar.percent = infoData.WingExp * 100 / cWingTempleteVO.wingExp;
			
			// The stage is the level divided by 10 using integer division. For example, level 23
			// shows stage 2.
			txtWingLevel.text = infoData.WingLevel / 10 + "阶翅膀";
			
			txtWingExp.text = "Lv." + infoData.WingLevel + "  " + infoData.WingExp + "/" + cWingTempleteVO.wingExp;
			
			// The bag is read only once. After that, the count is kept by the feed buttons' local
			// subtraction.
			if(itemCount < 0)
			itemCount = mvcCharge.fetchModel<BagModel> ().getItemCounts (cWingTempleteVO.eatItemId);
			
			txtItemCount.text = "七彩梳：" + itemCount;
			
			currentProp.text = curDes;
			int nextLevel = cWingTempleteVO.wingLevel + 1;
			
			// Past the template's maxLevel there is no next row, so both the next attributes and
			// the exp text show the max-level message.
			if(nextLevel > cWingTempleteVO.maxLevel)
			{
				nextProp.text = "已达最大等级";
				txtWingExp.text = "已达最大等级";
				
			}
			else
			{
				
				CWingTempleteVO cWingTempleteVO1 = cWingTempleteDBModel.getCWingTempleteVO(nextLevel);
				string nextDes = string.Empty;
				
				if(cWingTempleteVO1.wingAddAttributeGroupId > 0)
				{
					List<CAddAttibuteGroupVO> cAddAttibuteGroupVOList = mvcCharge.fetchModel<GodMonsterModel>().GetAddAttibuteGroupList(cWingTempleteVO1.wingAddAttributeGroupId);
					foreach(CAddAttibuteGroupVO vo in cAddAttibuteGroupVOList)
					{
                        nextDes += godMonsterModel._getGodSoulProp(vo.attributeType
                                                      , vo.orNumber
                                                      , vo.haveTwoValue
                                                      , vo.attMinValue
                                                      , vo.attMaxValue) + "\n";
					}
				}else{
					nextDes += "未激活";
				}
				nextProp.text = nextDes;
			}
			
			// A skin id above 0 means a skin is equipped. bnTakeOff requests skin 0, which clears
			// both wing sprites.
			if(infoData.EquipWingSkinId > 0)
			{
				CWingSkinDBModel cWingSkinDBModel = mvcCharge.fetchModel<CWingSkinDBModel>() as CWingSkinDBModel;
				CWingSkinVO cWingSkinVO = cWingSkinDBModel.getCWingSkinVO(infoData.EquipWingSkinId);
				equipName.text = cWingSkinVO.name + "\n战斗中" + getProperty(cWingSkinVO.specialAttributeType , cWingSkinVO.specialAttributeValue);
				string spritename = cWingSkinVO.resourceName;
				this.getChildComponentByName<UISprite> ("left").spriteName = spritename;
				this.getChildComponentByName<UISprite> ("right").spriteName = spritename;
			}else{
				this.getChildComponentByName<UISprite> ("left").spriteName = string.Empty;
				this.getChildComponentByName<UISprite> ("right").spriteName = string.Empty;
				equipName.text = "没装备翅膀\n点击翅膀列表选择";
			}

		}
		
		
		public override void onTargetClick (DisplayObject objTarget)
		{
			switch (objTarget.name) {
			case "bnNormal":
				
				// Normal feeding counts as 1 item for 5 exp. Advanced feeding counts as 10 items
				// for 50 exp.
				roleModel.requestWingTease (1);
				itemCount -- ;
				gainExp = 5;
				
				break;
			case "bnAdvanced":
				roleModel.requestWingTease (2);
				itemCount -= 10;
				gainExp = 50;
				break;
			case "bnList":
				this.sendCommand<OpenWindowCommand>(new WindowVO("WingListWindow", null));
				break;
			case "bnTakeOff":
				roleModel.requestWingSetSkin(0);
				break;
			case "bnHelp":
				sendCommand<ShowHelpWindowCommand>(10004);
				break;
			}
			base.onTargetClick (objTarget);
		}
		
		public override void show (object param = null)
		{
			base.show (param);
			
			// Start may not have run yet when show is first called, so the model is fetched here
			// if needed.
			if (null == roleModel) roleModel = mvcCharge.fetchModel<RoleModel>() as RoleModel;
			
			roleModel.requestWingData ();
		}
		
		
		protected override void _addToDisplay ()
		{
			teltabex.assistants.ui.layers.TopLayer.Instance.add(this);
		}
		
		/// <summary>
		/// Maps special attribute types 1 through 8 to a percent bonus label. Any other type gives
		/// "无".
		/// </summary>
		string getProperty(int type,int value)
		{
			switch(type)
			{
				case 1:return "伤害+" + value + "%";
				case 2:return "魔防+" + value + "%";
				case 3:return "暴击伤害+" + value + "%";
				case 4:return "物防+" + value + "%";
				case 5:return "生命吸取+" + value + "%";
				case 6:return "闪避+" + value + "%";
				case 7:return "每回合回血+" + value + "%";
				case 8:return "经验+" + value + "%";
				default:return "无";
			}
		}
	}
}
