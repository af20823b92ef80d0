/*
 * Shows the player's roles in a list and displays the selected role's info and equipment.
 * Selecting a row stores that role as the role model's current selection, passes it to both
 * subviews, and decides whether the wing button or the replace button is visible. On show, the
 * window loads every role from the role model and selects row 0. It also copies the role detail's
 * god beast info into the god monster model, where SoulView reads it later. While the window
 * exists, a binding on "hasBetterEquips" reruns the better-equipment checks on the equip view and
 * on every list row.
 */
using game.modules.roleModule.model.vo;
using game.modules.guide.view;
using game.modules.roleModule.view.comp;
using game.modules.godMonster.model;
using game.service.data;

namespace game.modules.roleModule.view
{
	
	using teltabex.components;
	using teltabex.assistants.ui.comps;
	using teltabex.mvc;
	using teltabex.display;
	using teltabex.commands;
	using teltabex.vo;
	using teltabex.assistants.ui;
	using game.modules.roleModule.model;
	using game.modules.bag.model;
	using game.modules.mainModule.consts;
	using game.modules.mainModule.model;
	
	
	public class RoleWindow : WExclusionaryWindow
	{
		public WList rolesList;
		
		public RoleInfoView infoView;
		
		public RoleEquipsView equipsView;
		
		private MainModel mMainModel;
		
		private RoleModel _roleModel;
		
		private GodMonsterModel _godMonsterModel;
		
		public WButton bnWing;
		
		public WButton bnReplace;
		
		public RoleWindow()
		{
		}
		
		protected override void Awake ()
		{
			base.Awake ();
			_roleModel = mvcCharge.fetchModel<RoleModel> ();
			mMainModel = mvcCharge.fetchModel<MainModel> ();
			_godMonsterModel = mvcCharge.fetchModel<GodMonsterModel>() as GodMonsterModel;
			rolesList.addItemSelectedListener (_onRoleSelected);
			// This binding must stay paired with the removal in dispose, or a disposed window
			// keeps receiving updates.
			_roleModel.addDataBinding (_onBetterEquip, "hasBetterEquips");
            
		}
		
		private void _onRoleSelected (WListItem it)
		{
			RoleListVO vo = it.data as RoleListVO;
			_refreshView (vo);
		}
		
		private void _refreshView (RoleListVO vo)
		{
			// Type 1 roles (drawn with the player's own profession icon in the fight matrix cell)
			// get the wing button; every other type gets the replace button.
			if (vo.type == 1) {
				bnReplace.visible = false;
				bnWing.visible = true;
			} else {
				bnReplace.visible = true;
				bnWing.visible = false;
			}
			_roleModel.currentSelectedRole = vo;
			infoView.setData(vo);
			equipsView.setData (vo);
		}
		
		public override void show (object param = null)
		{
			base.show (param);
			
			
			rolesList.setDataSource(_roleModel.allRolesInfo);
			rolesList.selectedIndex = 0;

			// SoulView's god beast description reads this value from the god monster model, so it
			// has to be set before that view is filled.
			StructRoleGodBeast _info = _roleModel.roleDetailVO.godBeast;
			_godMonsterModel.infoForShow = _info;
			
			ChackWingUp();
		}
		
		public override void onTargetClick (DisplayObject objTarget)
		{
			base.onTargetClick (objTarget);

			switch (objTarget.name) {
			case "bnWing":
				// A result of zero or less means the wing function is open. A positive result is
				// the level the player needs, and the popup shows it; for example, a result of 30
				// produces the message with 30 in it.
				if (mMainModel.checkFunctionIsOpen(FunctionType.ROLE_WING) <= 0)
				{
					WindowVO winpara = new WindowVO ("WingWindow", null);
					this.sendCommand<OpenWindowCommand>(winpara);
				}else{
					PopUpTextManager.getInstance().add("[FF2F2F]开放等级：" + mMainModel.checkFunctionIsOpen(FunctionType.ROLE_WING) + "级[-]");
				}
				break;
			case "bnReplace":
				_readyReplace ();
				break;
			case "bnDeploy":
				this.sendCommand<OpenWindowCommand>(new WindowVO("RoleFightMatrixWindow", null));
				break;
			case "bnDetails":
				this.sendCommand<OpenWindowCommand>(new WindowVO("RoleInfoWindow", rolesList.selection.data));
				break;
			}
		}

        private void _readyReplace()
		{
            // Row 0 holds the lead role, which can't be replaced. Any other selected index is sent
            // to the role model as the slot to change.
            if (rolesList.selectedIndex == 0) {
                PopUpTextManager.getInstance().add("主角不可替换");
                return;
            }
            _roleModel.requestSetGhost (rolesList.selectedIndex);
		}
		
		public void refreashRole (RoleListVO vo)
		{
			// A type 2 role with a FightIndex below 1 has no row in the list, so it is ignored.
			// Otherwise FightIndex is used as the row index, and the open views are refreshed only
			// when that row is selected.
			if (vo.type == 2 && vo.FightIndex < 1)
				return;
				
			(rolesList.items [vo.FightIndex] as RoleGhostListItem).data = vo;
			if (rolesList.selectedIndex == vo.FightIndex) {
				_refreshView(vo);
			}
		}
		
		public void _onBetterEquip (object objData)
		{
			equipsView.checkBetterEquips ();
			foreach (WListItem item in rolesList.items) {
				RoleGhostListItem roleItem = (RoleGhostListItem)item;
				roleItem.checkBetterEquips ();
			}
		}	
		public void ChackWingUp()
		{
			// The tip is shown only when the player is level 32 or higher and the bag holds at
			// least one of item 500002. WingWindow calls this method on dispose so the tip matches
			// the bag after items are spent there.
			if(mMainModel.level >=32 && mvcCharge.fetchModel<BagModel> ().getItemCounts(500002)>0){
				getChildByName("roleEquips/bnWing/tip").visible = true;
			}else{
				getChildByName("roleEquips/bnWing/tip").visible = false;
			}
		}
		public override void dispose ()
		{
			_roleModel.removeDataBinding (_onBetterEquip, "hasBetterEquips");
			base.dispose ();
		}
	}
}
