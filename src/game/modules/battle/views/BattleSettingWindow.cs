/*
 * Lets the player choose which equipment qualities are sold automatically. show asks BattleModel
 * for the current settings, and refresh copies a MsgGetAutoFightIngoResult into the checkboxes
 * check0–check3 (white, green, blue, purple). Save reads the boxes back into a
 * MsgSetAutoFightInfoData, sends it and closes. Cancel closes without sending.
 */
using Assets.Games.Scripts.teltabex.components;
using game.modules.battle.model;
using game.service.data;
using UnityEngine;
using teltabex.assistants.ui.layers;
using teltabex.display;
using teltabex.mvc;

namespace game.modules.battle.views
{
	/// <summary>
	/// 战斗设置窗口
	/// </summary>
	public class BattleSettingWindow : WWindow
	{
		public BattleSettingWindow()
		{
		}
		
		protected override void _addToDisplay()
		{
			TopLayer.Instance.add(this);
		}

		protected override void Start()
		{
			base.Start();

			// The buttons are wired in Start rather than the constructor because child lookups
			// need the loaded scene objects.
			this.addClickListener(this.getChildObjectByName("bnSave"), this._onSave);
			this.addClickListener(this.getChildObjectByName("bnCancel"), this._onCancel);
		}

		private void _onSave(GameObject go)
		{
			this.commitSetting();
		}

		public override void show(object param=null)
		{
			base.show(param);
			
			BattleModel bm=this.mvcCharge.fetchModel<BattleModel>();
			// The checkboxes keep their old states until refresh is called with the reply.
			bm.requestBattleSetting();
		}
		
		internal void refresh(object param)
		{
			// Each flag counts as selected only when it equals exactly 1; 0 or any other value
			// clears the box.
			MsgGetAutoFightIngoResult res=(MsgGetAutoFightIngoResult)param;
			WCheckBox wc;
			
			wc=this.getChildComponentByName<WCheckBox>("check0");
			wc.Selected=res.SellWhiteEquip==1;
			wc=this.getChildComponentByName<WCheckBox>("check1");
			wc.Selected=res.SellGreenEquip==1;
			wc=this.getChildComponentByName<WCheckBox>("check2");
			wc.Selected=res.SellBluEquip==1;
			wc=this.getChildComponentByName<WCheckBox>("check3");
			wc.Selected=res.SellPurpleEquip==1;
		}
		
		private void commitSetting()
		{
			MsgSetAutoFightInfoData cvo=new MsgSetAutoFightInfoData();
			WCheckBox wc;
			
			wc=this.getChildComponentByName<WCheckBox>("check0");
			// Writes 1 or 0 in the same check0–check3 order that refresh reads, so a round trip
			// keeps each flag on its own quality.
			cvo.SellWhiteEquip=wc.Selected ? 1 : 0;
			wc=this.getChildComponentByName<WCheckBox>("check1");
			cvo.SellGreenEquip=wc.Selected ? 1 : 0;
			wc=this.getChildComponentByName<WCheckBox>("check2");
			cvo.SellBluEquip=wc.Selected ? 1 : 0;
			wc=this.getChildComponentByName<WCheckBox>("check3");
			cvo.SellPurpleEquip=wc.Selected ? 1 : 0;
			
			BattleModel bm=this.mvcCharge.fetchModel<BattleModel>();
			bm.requestBattleSettingCommit(cvo);
			
			this.hide();
		}
		
		private void _onCancel(GameObject go)
		{
			this.hide();
		}
	}
}
