/*
 * Shows the prices for a single summon and a ten summon, and sends summon requests. Awake caches
 * the models and extract row 1, then binds the price refresh to the main model's last free extract
 * time. show runs the refresh again. The bnOne and bnTen buttons request one or ten extractions,
 * and dispose removes the binding.
 */
using teltabex.mvc;
using teltabex.display;
using game.common.utils;
using game.modules.config.models;
using game.modules.config.models.dbvo;
using game.modules.mainModule.model;
using game.modules.ghost.model;

namespace game.modules.ghost.views
{
	//------------------------------------------------------------
	//<T>元神祭坛：单次召唤（到时免费）与十连召唤，结果在GhostRecruitResultWindow中显示。</T>
	//------------------------------------------------------------
	public class GhostAltarWindow : WWindow
	{
		public UILabel txtOneCost;
		public UILabel txtTenCost;

		private MainModel m_mainModel;
		private GhostModel m_ghostModel;
		private CPetExtractVO m_extractVO;

		protected override void Awake()
		{
			base.Awake();
			m_mainModel = mvcCharge.fetchModel<MainModel>();
			m_ghostModel = mvcCharge.fetchModel<GhostModel>();
			// Row 1 supplies the free interval and both gold prices read below.
			m_extractVO = mvcCharge.fetchModel<CPetExtractDBModel>().getCPetExtractVO(1);
			m_mainModel.addDataBinding(_onExtractTime, "lastFreeExtractGhostTime");
		}

		public override void show(object param = null)
		{
			base.show(param);
			// Refreshed on every show as well, because the countdown moves with server time even
			// when the bound value does not change.
			_onExtractTime(null);
		}

		private void _onExtractTime(object objData)
		{
			// Time left before a free summon: last free time plus interval minus server time. For
			// example, 1000 + 600 - 1500 = 100 means still waiting; zero or less makes the single
			// summon free.
			int left = m_mainModel.lastFreeExtractGhostTime + m_extractVO.freeTimeInterval - ServerTime.getServerTime();
			txtOneCost.text = left <= 0 ? "免费召唤" : "元宝:" + m_extractVO.oneTimeExpendGold;
			txtTenCost.text = "元宝:" + m_extractVO.tenTimeExpendGold;
		}

		public override void onTargetClick(DisplayObject objTarget)
		{
			base.onTargetClick(objTarget);
			switch (objTarget.name)
			{
			case "bnOne":
				m_ghostModel.requestExtractGhost(1);
				break;
			case "bnTen":
				m_ghostModel.requestExtractGhost(10);
				break;
			}
		}

		public override void dispose()
		{
			// Undoes the Awake binding so the main model stops calling into this window once it is
			// disposed.
			m_mainModel.removeDataBinding(_onExtractTime, "lastFreeExtractGhostTime");
			m_mainModel = null;
			m_ghostModel = null;
			base.dispose();
		}
	}
}
