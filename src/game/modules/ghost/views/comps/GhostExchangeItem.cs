/*
 * List row for one ghost that can be made from collected copies. It shows the template's icon,
 * quality frame, stars, profession and coloured name, plus the owned and needed counts in red or
 * green. The exchange button checks the count locally before asking the ghost model to exchange.
 * refresh lowers the shown count by the cost of one exchange. The other buttons open the detail
 * and drop windows.
 */
using System;
using UnityEngine;
using teltabex.display;
using teltabex.components;
using teltabex.assistants.ui;
using teltabex.assistants.ui.comps;
using game.common.utils;
using teltabex.commands;
using teltabex.vo;
using game.modules.config.models.dbvo;
using game.modules.ghost.model;
using game.modules.ghost.model.vo;

namespace game.modules.ghost.views.comps
{
	public class GhostExchangeItem : WListItem
	{
		public UILabel txtNum;
		public UILabel txtName;
		public UISprite profFlag;
		public UISprite stars;	
		public UISprite icon;
		public UISprite quality;
		
		public GhostExchangeItemVO typeData;

		/// <summary>
		/// True while the owned count covers at least one exchange.
		/// </summary>
		public bool ChangeOk;
		
		protected override void _updateUI(object objParam)
		{
			base._updateUI(objParam);
			typeData = (GhostExchangeItemVO)objParam;

			icon.spriteName = typeData.cpet.icon;
			quality.spriteName = "iconQuality" + typeData.cpet.quality;
			stars.width = typeData.cpet.quality * 31;
			profFlag.spriteName = "prof_flag_" + typeData.cpet.profession;
			txtName.text = typeData.cpet.name.getRichColorTextByQuality(typeData.cpet.quality);
			// Red when the owned copies are fewer than one exchange needs, green otherwise.
			if (typeData.counts < typeData.cpet.compoundNeedCounts)
			{
				txtNum.text = "[FF0000]数量:" + typeData.counts + "/" + typeData.cpet.compoundNeedCounts + "[-]";				
			}
			else
			{
				txtNum.text = "[00FF00]数量:" + typeData.counts + "/" + typeData.cpet.compoundNeedCounts + "[-]";
				ChangeOk = true;
				
			}
		}

		public void refresh(GhostExchangeItemVO vo)
		{
			// Subtracts the cost of one exchange without going below 0, e.g. 25 owned with 10
			// needed leaves 15, still enough, so the count stays green.
			typeData.counts = Math.Max(0, typeData.counts - typeData.cpet.compoundNeedCounts);
			if (typeData.counts < typeData.cpet.compoundNeedCounts)
			{
				txtNum.text = "[FF0000]数量:" + typeData.counts + "/" + typeData.cpet.compoundNeedCounts + "[-]";
				ChangeOk = false;
			}
			else
			{
				txtNum.text = "[00FF00]数量:" + typeData.counts + "/" + typeData.cpet.compoundNeedCounts + "[-]";
				ChangeOk = true;
			}
		}
		
		public override void onTargetClick(DisplayObject objTarget)
		{
			base.onTargetClick(objTarget);
			switch (objTarget.name)
			{				
				case "bnExchange":
					_exchange();
					break;
				case "bnDrops":
					_showDrops();
					break;
				case "spIcon":
					_showDetail();
					break;
			}
		}
		
		private void _showDetail()
		{
			// The detail window gets the raw row data; the drop window gets the typed VO.
			this.sendCommand<OpenWindowCommand>(new WindowVO("GhostDetailWindow", data));
		}
		
		private void _showDrops()
		{
			this.sendCommand<OpenWindowCommand>(new WindowVO("GhostDropWindow", typeData));
		}
		
		private void _exchange()
		{
			// Checked here, so an exchange with too few copies never reaches the model.
			if (typeData.counts < typeData.cpet.compoundNeedCounts)
			{
				PopUpTextManager.getInstance().add("[FF0000]数量不足[-]");	
				return;
			}
			mvcCharge.fetchModel<GhostModel>().requestExchangeGhost(typeData.cpet.id);			
		}
		
		public override void dispose()
		{	
			typeData = null;
			base.dispose();
		}
	}
}
