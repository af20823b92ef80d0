/*
 * Turns a click on a child named "type<N>" into a filtered, sorted equipment list for
 * ItemSelectWindow. It gathers bag equipment plus every item worn by roles and keeps those whose
 * bodyType equals N. The list goes into the SelecteItemsParams given to show, ItemSelectWindow is
 * opened and receives it, and this window hides.
 */
using UnityEngine;
using System.Collections.Generic ;
using game.modules.bag.model ;
using game.modules.bag.model.vo ;
using game.modules.equip.model.vo ;
using teltabex.mvc ;
using teltabex.commands ;
using teltabex.vo ;
using game.modules.roleModule.model ;
using game.modules.roleModule.model.vo ;
using System;
using teltabex.display;
namespace game.modules.equip.view
{
	public class EquipTypeSelecteWindow :WWindow
	{
		public EquipTypeSelecteWindow ()
		{
		}
		
		
		protected override void Awake ()
		{
			base.Awake ();
		}
		public override void onTargetClick (DisplayObject objTarget)
		{
			base.onTargetClick (objTarget);
			var type = objTarget.name;
			// Names without "type" are ignored; "type3" yields 3, while any non-numeric remainder
			// makes int.Parse throw.
			if(type.IndexOf("type")==-1)
			{
				return ;
			}
			type = type.Replace("type",string.Empty);
			var typeValue = int.Parse(type);
			var bagModel = mvcCharge.fetchModel<BagModel>() ;
			// A new list copies the bag's equipment, so adding worn items does not change
			// allEquips.
			var equipDatas = new List<BagItemVO>(bagModel.allEquips);
			var rolemodel = mvcCharge.fetchModel<RoleModel>() ;
			foreach(RoleListVO vo in rolemodel.allRolesInfo)
			{
				if(vo ==null ) continue;
				foreach(BagItemVO item in vo.roleEquips)
				{
					if(item!=null)
					{
						equipDatas.Add(item);
					}
				}
			}
			var datasource = new List<BagItemVO>();
			foreach(BagItemVO item in equipDatas)
			{
				if(item.cdata.bodyType ==typeValue)
				{
					// Only items that are both quality 5 or higher and god-flagged are left out.
					if(item.info.ItemQulity <5 || item.info.ItemGodFlg!=1)
					{
						datasource.Add(item);
					}
				}
			}
			datasource.Sort(_Sort);
			// dataFromShow must be a SelecteItemsParams; its dataSource is replaced before being
			// passed on.
			var data = (SelecteItemsParams)dataFromShow;
			data.dataSource = datasource;
			sendCommand<OpenWindowCommand>(new WindowVO("ItemSelectWindow",null)) ;
			var win = (ItemSelectWindow) mvcCharge.fetchView("ItemSelectWindow") ;
			win.setData(data);
			hide();
		}

		/// <summary>
		/// Worn items sort first, then higher quality, higher levelRequire and higher fight power;
		/// items equal on all of these compare as 0.
		/// </summary>
		private int _Sort(BagItemVO v1, BagItemVO v2)
		{
			if(checkIsOnBody(v1) && !checkIsOnBody(v2))
			{
				return -1;
			}
			if(checkIsOnBody(v2) && !checkIsOnBody(v1))
			{
				return 1;
			}
			if(v1.info.ItemQulity >v2.info.ItemQulity )
			{
				return -1;
			}else if(v1.info.ItemQulity ==v2.info.ItemQulity )
			{
				if(v1.cdata.levelRequire >v2.cdata.levelRequire)
				{
					return -1;
				}else if(v1.cdata.levelRequire == v2.cdata.levelRequire)
				{
					if(v1.info.ItemFightPower >v2.info.ItemFightPower)
					{
						return -1;

					}else if(v1.info.ItemFightPower == v2.info.ItemFightPower)
					{
						return 0;
					}else
					{
						return 1;
					}

				}else
				{
					return 1;
				}
			}else 
			{
				return 1;
			}

		}

		/// <summary>
		/// An item counts as worn when it belongs to a role or a pet.
		/// </summary>
		bool checkIsOnBody(BagItemVO vo)
		{
			return  vo.dataType == BagItemVO.EquipDataType.ROLE || vo.dataType == BagItemVO.EquipDataType.PET; 
		}


	}
}
