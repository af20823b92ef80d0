/*
 * Lists the stages that drop a pet's fragments. show takes a GhostExchangeItemVO, splits the
 * template's comma-separated stage ids and looks each one up in the map table. A stage is marked
 * passed when its id is not above the role's GameMaxLevel.
 */
using System.Collections.Generic;
using teltabex.mvc;
using teltabex.assistants.ui.comps;
using game.modules.config.models;
using game.modules.config.models.dbvo;
using game.modules.mainModule.model;
using game.modules.ghost.model.vo;

namespace game.modules.ghost.views
{
	//------------------------------------------------------------
	//<T>碎片掉落：列出掉落该元神碎片的关卡（dropFromGuanQi），已通关的可挑战BOSS。</T>
	//------------------------------------------------------------
	public class GhostDropWindow : WWindow
	{
		public UILabel txtName;
		public WDynamicList listItems;

		protected override void Awake()
		{
			base.Awake();
			listItems.setArrangeMethod(-100, true);
		}

		public override void show(object param = null)
		{
			base.show(param);
			CPetTemplateVO cpet = ((GhostExchangeItemVO)param).cpet;
			txtName.text = cpet.name + "碎片掉落";
			CMapDBModel mapDB = mvcCharge.fetchModel<CMapDBModel>();
			int maxLevel = mvcCharge.fetchModel<MainModel>().roleInfo.GameMaxLevel;
			List<GhostDropGuanQiaVO> list = new List<GhostDropGuanQiaVO>();
			// Empty entries are dropped, so "101,,102," yields two stages; a non-numeric id makes
			// int.Parse throw.
			foreach (string id in cpet.dropFromGuanQi.Split(new char[] { ',' }, System.StringSplitOptions.RemoveEmptyEntries))
			{
				GhostDropGuanQiaVO vo = new GhostDropGuanQiaVO();
				vo.cmap = mapDB.getCMapVO(int.Parse(id));
				// For example, map id 105 with a highest level of 110 counts as passed; id 111
				// does not.
				vo.passed = vo.cmap.id <= maxLevel;
				list.Add(vo);
			}
			listItems.setDataSource(list.ToArray());
		}
	}
}
