/*
 * Runs the equipment refining window. show draws the item and its addition attributes, sorted by
 * type, into preList, computes the costs, and binds to EquipModel's "XilianItemInfo" and
 * "XilianReplaceInfo" and to the bag's "allItems"; hide removes all three bindings. The normal and
 * advanced buttons send requestXiLianResult. The result arrives in _onXilianBack, which fills
 * laterList and reveals bnOK. bnOK sends the replace request, and _onXilianReplace stores the
 * returned equipment info and redraws through _showPre. The normal refine is gated on coins, the
 * advanced one on owning at least one stone item.
 */
using System.Collections.Generic ;
using UnityEngine ;
using game.common.components ;
using game.common.consts ;
using game.modules.bag.model ;
using game.modules.bag.model.vo ;
using game.modules.config.models ;
using game.modules.config.models.dbvo ;
using game.modules.equip.commands ;
using game.modules.equip.model ;
using game.modules.equip.model.vo ;
using game.modules.loginModule.commands ;
using game.modules.mainModule.model ;
using game.service.data ;
using teltabex.assistants.ui;
using teltabex.assistants.ui.comps ;
using teltabex.display;
using teltabex.mvc ;

namespace game.modules.equip.view
{
	public class EquipXiLianWindow :WWindow
	{
		public EquipXiLianWindow ()
		{
		}

		public int CurrentScoreTotal ;
		private CEquipmentVO cvo ;
		private WDynamicList preList ;
		private WDynamicList laterList ;
		/// <summary>
		/// Sent with every refine request; _showPre recreates it empty.
		/// </summary>
		private List<int> lockList;
		private EquipModel m_eModel ;
		private MainModel m_mainModel ;
		private int m_equipID = 0;
		private int m_nCoinsCost = 0 ;
		/// <summary>
		/// Count of the stone item from the expend row; it is lowered locally on each advanced
		/// request and reloaded from the bag model on every bag update.
		/// </summary>
		private int m_nItemsOwen= 0;
		private SturctItemInfo equipData ;
		private int m_propCount ;
		private int m_oldScore ;
		/// <summary>
		/// True only for items taken from the bag; hide uses it to choose between re-requesting the
		/// bag and refreshing worn equipment.
		/// </summary>
		private bool fromBag ;

		public override void show (object param = null)
		{
			base.show(param);
			equipData = ((BagItemVO)param).info;
			cvo = ((BagItemVO)param).cdata;
			m_eModel = mvcCharge.fetchModel <EquipModel> () ;
			// These three bindings are removed in hide, so show and hide must stay paired.
			m_eModel.addDataBinding (_onXilianBack, "XilianItemInfo") ;
			m_eModel.addDataBinding (_onXilianReplace, "XilianReplaceInfo") ;
			mvcCharge.fetchModel <BagModel> ().addDataBinding(_onBagUpdate,"allItems");
			m_mainModel = mvcCharge.fetchModel <MainModel> () ;
			preList = getChildComponentByName <WDynamicList> ("prePropList") ;
			laterList = getChildComponentByName <WDynamicList> ("laterPropList") ;
			preList.setArrangeMethod(-60,true);
			laterList.setArrangeMethod(-60,true);
            fromBag = (( BagItemVO )param).dataType == BagItemVO.EquipDataType.BAG;
            var bagModel = mvcCharge.fetchModel<BagModel>();
			
			var cbaptizeExpendDBModel = mvcCharge.fetchModel <CBaptizeExpendDBModel> () ;
			// The expend row is keyed by the item's levelRequire, and the same lookup is repeated
			// in _onBagUpdate and _showCosts.
			var cexpendVO = cbaptizeExpendDBModel.getCBaptizeExpendVO(cvo.levelRequire);
			m_nItemsOwen =bagModel.getItemCounts(cexpendVO.expendItemId);
			_showPre () ;
		}
	
		
		public override void hide ()
		{
			m_eModel.removeDataBinding (_onXilianBack, "XilianItemInfo") ;
			m_eModel.removeDataBinding (_onXilianReplace, "XilianReplaceInfo") ;
			mvcCharge.fetchModel <BagModel> ().removeDataBinding(_onBagUpdate,"allItems");
            if (fromBag)
            {
                mvcCharge.fetchModel <BagModel>().requestBagInfo();
            }
            else
            {
                sendCommand <RefreshEquipsInfoOnwareCommand>(null);
            }
			preList = null;
			laterList = null;
			lockList = null;
			m_eModel = null;
			equipData = null ;
			base.hide () ;
		}
		
		private void _showPre ()
		{
			lockList = new List <int> () ;
			var lv = 1 ;
			var quality = 1 ;
			var icon = getChildComponentByName <ItemCell> ("ItemCell") ;
			var att = null as StructEquipAttribute ;
			lv = equipData.ItemStreng;
			att = equipData.Attribute;
			m_oldScore = equipData.ItemFightPower;
			quality = equipData.ItemQulity;
			m_equipID = equipData.ItemId;
			icon.setIcon (cvo.icon) ;
			icon.setQuality (quality) ;

			if(equipData.ItemGodFlg ==1)
			{
				icon.showGodEffect(true);
			}else
			{
				icon.showGodEffect(false);
			}
			icon.setStrong("+"+lv) ;
			icon.setDescription ("Lv." + cvo.levelRequire) ;
			// With no addition attributes, the method returns before filling the lists,
			// xiLianProps or the costs.
			if(att.AdditionAttribute.Count ==0)
			{
				getChildComponentByName <UILabel> ("txtTips").text = "无附加属性" ;
				getChildByName ("txtTips").visible = true ;
				return ;
			}
			var datasource = att.AdditionAttribute.ToArray() ;
			// AttComparer orders the attributes by ascending Type, so both lists line up attribute
			// by attribute.
			System.Array.Sort (datasource, AttComparer) ;
			preList.setDataSource (datasource as object []) ;
			m_propCount = att.AdditionAttribute.Count ;
			m_eModel.xiLianProps = null ;
			// Rebuilt on every redraw as a map from Type to MinValue; Dictionary.Add throws if two
			// attributes share a Type.
			m_eModel.xiLianProps = new Dictionary <int, int> () ;
			foreach (var structAttribute in datasource)
			{
				m_eModel.xiLianProps.Add (structAttribute.Type, structAttribute.MinValue) ;
			}
			// The result list and the confirm button stay hidden until _onXilianBack receives a
			// result.
			laterList.visible = false;
			getChildByName("bnOK").visible =false;
			_showCosts () ;
		}

		private int AttComparer(StructAttribute x, StructAttribute y)
		{
			if(x.Type >y.Type)
			{
				return 1;
			}else if(x.Type ==y.Type)
			{
				return 0;
			}else
			{
				return -1;
			}
		}
		
		private void _onBagUpdate (object objData)
		{
			var bagModel = mvcCharge.fetchModel <BagModel> () ;
			var cbaptizeExpendDBModel = mvcCharge.fetchModel <CBaptizeExpendDBModel> () ;
			var cexpendVO = cbaptizeExpendDBModel.getCBaptizeExpendVO(cvo.levelRequire);

			m_nItemsOwen = bagModel.getItemCounts(cexpendVO.expendItemId);
			_showCosts () ;

		}
		private void _showCosts()
		{
			var cbaptizeExpendDBModel = mvcCharge.fetchModel <CBaptizeExpendDBModel> () ;
			var cexpendVO = cbaptizeExpendDBModel.getCBaptizeExpendVO(cvo.levelRequire);
			// For example, a base of 1000 plus 200 per quality at quality 3 gives 1600.
			var price = cexpendVO.expendMoneyBase + cexpendVO.quailtyMoneyBase*equipData.ItemQulity;
			int locks = 0; 
			foreach(StructAttribute item in equipData.Attribute.AdditionAttribute)
			{
				// Counts the attributes whose MinValue equals MinTempletValue.
				if(item.MinValue  ==  item.MinTempletValue)
				{
					locks ++;
				}
			}
			// When every attribute matches, including the case of zero attributes, the cost UI is
			// hidden and m_nCoinsCost keeps its earlier value.
			if(locks == equipData.Attribute.AdditionAttribute.Count)
			{
				getChildByName ("expendsUi").visible =false;
				return ;
			}

			// The price doubles for each counted attribute: 1600 with two of them gives 1600 * 4 =
			// 6400.
			m_nCoinsCost = ( int )(price*System.Math.Pow(2,locks));
			string coins = null ;
			if (m_mainModel.coin <m_nCoinsCost)
			{
				coins = "[ff0000]银币：" + m_nCoinsCost + "[-]" ;
			}
			else
			{
				coins = "银币：" + m_nCoinsCost ;
			}
			getChildComponentByName <UILabel> ("expendsUi/txtCoins").text = coins ;
			// Shown as owned/1 and turned red when none is owned.
			var glodStr = m_nItemsOwen + "/1" ;
			if (m_nItemsOwen <1)
			{
				glodStr = "[ff0000]洗炼石：" + glodStr + "[-]" ;
			}
			else
			{
				glodStr = "洗炼石：" + glodStr ;
			}
			getChildComponentByName <UILabel> ("expendsUi/txtGold").text = glodStr ;
		}
		
		/// <summary>
		/// Only laterList shows the new attributes; equipData keeps the old ones until the replace
		/// result arrives.
		/// </summary>
		private void _onXilianBack (object objData)
		{
			var result = objData as MsgBaptizeItemResult ;
			var info = result.EquipmentInfo ;
			var datasource = info.Attribute.AdditionAttribute.ToArray() ;
			System.Array.Sort (datasource, AttComparer) ;
			laterList.setDataSource (datasource as object []) ;
			getChildByName("bnOK").visible = true;
			laterList.visible =true;
			_showCosts () ;
		}
		
		/// <summary>
		/// Adopts the equipment info returned by the replace and rebuilds the left list, the stored
		/// props and the costs through _showPre.
		/// </summary>
		private void _onXilianReplace (object objData)
		{
			var result = objData as MsgBaptizeItemChangeResult ;
			equipData = result.EquipmentInfo ;
			_showPre () ;
		}
		
		public override void onTargetClick (DisplayObject objTarget)
		{
			switch (objTarget.name)
			{
				case "bnNormal":
				_requestXilian (0) ;
				break ;
				case "bnAdvanced":
				_requestXilian (1) ;
				break ;
				case "bnOK":
				m_eModel.requestXiLianReplace (m_equipID) ;
				break ;
				case "bnHelp":
                sendCommand<ShowHelpWindowCommand> (10007);
                break ;
			}
		}
		
		/// <summary>
		/// Type 0 is the normal refine and is checked against coins only; any other type is checked
		/// against the stone count, which is lowered at once so repeated clicks see the reduced
		/// count before the bag update replaces it.
		/// </summary>
		private void _requestXilian (int type)
		{
			if (type == 0)
			{
				if (m_mainModel.coin < m_nCoinsCost)
				{
					PopUpTextManager.getInstance ().add ("[ff0000]银币不足！[-]") ;
					return ;
				}
			}
			else
			{
				if (m_nItemsOwen <1)
				{
					PopUpTextManager.getInstance ().add ("[ff0000]洗练石不足！[-]") ;
					return ;
				}
				m_nItemsOwen -- ;
			}
			m_eModel.requestXiLianResult (m_equipID, lockList, type) ;
		}
		
		/// <summary>
		/// Returns 0 when lockList is null, otherwise the number of entries in it.
		/// </summary>
		private int _getLockNums ()
		{
			if (lockList == null)
			{
				return 0 ;
			}
			else
			{
				return lockList.Count ;
			}
		}
	}
}
