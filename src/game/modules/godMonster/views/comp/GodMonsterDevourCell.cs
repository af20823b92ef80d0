/*
 * One slot in the devour list. With no data it shows the "jia" marker and an empty ItemCell. With
 * a BagItemVO it shows the icon, quality and stack count. Clicking any slot fetches
 * GodMonsterDevourWindow and opens the item picker. refreshNumber re-reads the bag count when the
 * bag changes.
 */
using UnityEngine;

using teltabex.assistants.ui.comps;
using teltabex.mvc;

using game.common.components;
using game.modules.bag.model;
using game.modules.bag.model.vo;
using game.modules.godMonster.views;
using game.modules.config.models;
using game.modules.config.models.dbvo;

namespace game.modules.godMonster.views.comp
{
	public class GodMonsterDevourCell :WListItem
	{
		private GameObject mjia;
		private ItemCell mItemCell;
		public GodMonsterDevourCell()
		{			
		}
		
		protected override void Start ()
		{
			
			base.Start();
			mjia= getChildObjectByName("jia");
			mItemCell = gameObject.GetComponent<ItemCell>();
			addClickListener(gameObject,_Click);
			
			// Draws the empty state right away, so a slot shows the "jia" marker before any data
			// arrives.
			_updateUI(null);
		}
		private void _Click(GameObject obj)
		{
			// Looks the window up by view name, so clicking a slot opens the picker for whichever
			// GodMonsterDevourWindow is registered.
			GodMonsterDevourWindow mgodMonsterDevourWindow = MVCCharge.Instance.fetchView("GodMonsterDevourWindow") as GodMonsterDevourWindow;
			mgodMonsterDevourWindow.ClickOpenSelectItemWindow();
		}
		
		protected override void _updateUI (object objParam)
		{
			base._updateUI (objParam);
			
            if (objParam != null)
            {
				BagItemVO mItemVO = objParam as BagItemVO;

				mItemCell.setIcon(mItemVO.cdata.icon);
				mItemCell.setQuality(mItemVO.info.ItemQulity);
				// Shows the stack held at selection time; refreshNumber later updates it from the
				// bag.
				mItemCell.setDescription("x"+mItemVO.info.ItemStack);
				mItemCell.setStrongVisible(false);
				mjia.SetActive(false);
			}
			else
			{
				mItemCell.setStrongVisible(false);
				mItemCell.setIcon(null);
				mItemCell.setQuality(0);
				mItemCell.setDescription(string.Empty);
				mjia.SetActive(true);
            }
		}
		/// <summary>
		/// 神兽背包物品变化时，检查更新数量
		/// </summary>
		public void refreshNumber()
		{
			if(data == null)
				return;
			BagItemVO mitem = data as BagItemVO;
			// Reads the current bag count by config id. A count of 0 clears data, and
			// GodMonsterDevourWindow then leaves that item out of its selection.
			int count = MVCCharge.Instance.fetchModel<BagModel>().getItemCounts(mitem.cdata.id);
			if(count == 0)
			{
				data = null;
			}
			else
			{
				mItemCell.setDescription("x"+count);
			}
		}
	}
}
