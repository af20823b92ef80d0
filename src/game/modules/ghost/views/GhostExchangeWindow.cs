/*
 * Builds the list of pets that can be compounded from fragments. On every show it scans all pet
 * templates and skips those with no compound item or no needed count. For each of the rest it
 * records how many of that item the bag holds, then sorts, binds the list and resets scrolling.
 * onGhostExchanged refreshes the first row whose template matches.
 */
using System.Collections.Generic;
using teltabex.mvc;
using teltabex.assistants.ui.comps;
using game.common.vo;
using game.modules.bag.model;
using game.modules.config.models;
using game.modules.config.models.dbvo;
using game.modules.ghost.model.vo;
using game.modules.ghost.views.comps;

namespace game.modules.ghost.views
{
	//------------------------------------------------------------
	//<T>元神兑换窗口：列出可由碎片（compoundNeedItem）合成的元神。</T>
	//------------------------------------------------------------
	public class GhostExchangeWindow : WWindow
	{
		public WDynamicList listItems;

		private BagModel m_bagModel;

		protected override void Awake()
		{
			base.Awake();
			m_bagModel = mvcCharge.fetchModel<BagModel>();
			listItems.setArrangeMethod(-190, true);
		}

		public override void show(object param = null)
		{
			base.show(param);
			List<GhostExchangeItemVO> list = new List<GhostExchangeItemVO>();
			foreach (KeyValuePair<int, ObjectVO> kv in mvcCharge.fetchModel<CPetTemplateDBModel>().getCollection())
			{
				CPetTemplateVO cpet = (CPetTemplateVO)kv.Value;
				// A template with item 0 or needed count 0 cannot be exchanged, so it gets no row.
				if (cpet.compoundNeedItem == 0 || cpet.compoundNeedCounts == 0)
					continue;
				GhostExchangeItemVO vo = new GhostExchangeItemVO();
				vo.cpet = cpet;
				// The count is read once per show; later bag changes need another show or a row
				// refresh.
				vo.counts = m_bagModel.getItemCounts(cpet.compoundNeedItem);
				list.Add(vo);
			}
			//可兑换的在前，其次品质高的在前
			list.Sort((a, b) =>
			{
				// A negative result puts a first. If both rows are equally affordable, b.quality -
				// a.quality puts quality 5 before quality 3.
				bool okA = a.counts >= a.cpet.compoundNeedCounts;
				bool okB = b.counts >= b.cpet.compoundNeedCounts;
				if (okA != okB)
					return okA ? -1 : 1;
				return b.cpet.quality - a.cpet.quality;
			});
			listItems.setDataSource(list.ToArray());
			// Resets scrolling because the order can change completely between openings.
			listItems.resetScrollPosition();
		}

		//------------------------------------------------------------
		//<T>兑换成功：扣除该元神的碎片数量。</T>
		//------------------------------------------------------------
		public void onGhostExchanged(int templetID)
		{
			for (int i = 0; i < listItems.numItems; i++)
			{
				GhostExchangeItem item = listItems.getItemAt(i) as GhostExchangeItem;
				if (item != null && item.typeData != null && item.typeData.cpet.id == templetID)
				{
					// Refresh is handed the row's existing data object, and the loop stops at the
					// first match.
					item.refresh(item.typeData);
					return;
				}
			}
		}

		public override void dispose()
		{
			m_bagModel = null;
			base.dispose();
		}
	}
}
