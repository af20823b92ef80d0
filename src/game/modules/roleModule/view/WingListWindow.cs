/*
 * Lists every wing skin in the config collection, sorted by ascending config id. A skin whose id
 * appears in the role model's WingInfo.WingSkins is unlocked, and the one matching EquipWingSkinId
 * is also marked equipped; all others are locked. The list is rebuilt on show and on every
 * "WingInfo" change while the window is shown. That binding is added in show and removed in hide.
 * The first row becomes the guide tip's target, and the window is drawn on the top layer.
 */
using System.Collections.Generic;
using game.modules.config.models;
using game.modules.config.models.dbvo;
using game.common.vo;
using game.modules.guide.view;
using game.modules.roleModule.model;
using game.modules.roleModule.model.vo;
using game.modules.roleModule.view.comp;

namespace game.modules.roleModule.view
{
	
	using teltabex.assistants.ui.comps;
	using teltabex.assistants.ui;
	using teltabex.mvc;
	using teltabex.display;
	using teltabex.commands;
	using teltabex.vo;
	
	public class WingListWindow : WWindow
	{
		public WDynamicList listWing;
		
		List<WingVO> wingsData;
		
		RoleModel roleModel;
		
		public GuideTrigger guideTip;
		
		public WingListWindow()
		{

		}
		
		protected override void Awake ()
		{
			base.Awake ();
			listWing.setArrangeMethod(-203 , true);
			roleModel = mvcCharge.fetchModel<RoleModel>() as RoleModel;
		}
		
		public override void show (object param = null)
		{
			base.show (param);
			_showList();
			roleModel.addDataBinding(_onWingInfoUpdate , "WingInfo");
		}
		
		public override void hide ()
		{
			roleModel.removeDataBinding(_onWingInfoUpdate , "WingInfo");
			base.hide ();
		}
		
		private void _onWingInfoUpdate(object objData)
		{
			_showList();
		}
		
		private void _showList()
		{
			wingsData = new List<WingVO>();
			
			CWingSkinDBModel cWingSkinDBModel = mvcCharge.fetchModel<CWingSkinDBModel>() as CWingSkinDBModel;
			Dictionary<int, ObjectVO> dataMap = cWingSkinDBModel.getCollection();
			foreach (KeyValuePair<int , ObjectVO > item in dataMap )
			{
				_addWingVo(item.Value);
			}
			// The rows are sorted by config id so their order doesn't depend on the dictionary's
			// enumeration order.
			wingsData.Sort(_compari);
			
			listWing.setDataSource(wingsData.ToArray());
			// The guide target is set only when there is at least one row.
			if(listWing.numItems>0){
				guideTip.takeOverWho=listWing.getItemAt(0).gameObject;
			}
		}
		
		
		/// <summary>
		/// 排序
		/// </summary>
		private int _compari(WingVO x, WingVO y)
		{
			if (x.CVo.id < y.CVo.id)
				return -1;
			else if (x.CVo.id > y.CVo.id)
				return 1;
			else
				return 0;
		}
		
		private void _addWingVo(ObjectVO vo)
		{
			CWingSkinVO cWingSkinVO = (vo as CWingSkinVO);
			
			// A matching owned id adds an unlocked entry and returns early, so the locked fallback
			// below is added only when no owned id matches.
			foreach (int wingID  in roleModel.WingInfo.WingSkins)
			{
				if(wingID == cWingSkinVO.id)
				{
					WingVO data = new WingVO();
					data.CVo = cWingSkinVO;
					data.locked =false;
					if(roleModel.WingInfo.EquipWingSkinId == cWingSkinVO.id)
					{
						data.hasEquip = true;
					}
					wingsData.Add(data);
					return;
				}
			}
			
			
			WingVO wingVO = new WingVO();
			wingVO.CVo = cWingSkinVO;
			wingVO.locked =true;
			wingsData.Add(wingVO);
		}
		
		protected override void _addToDisplay ()
		{
			teltabex.assistants.ui.layers.TopLayer.Instance.add(this);
		}
	}
}
