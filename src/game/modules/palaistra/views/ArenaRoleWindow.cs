/*
 * Shows the roles of one arena entry. show passes its int parameter to the arena model's
 * athletic-info request. showInfo then fills the role list, reveals the three views and selects
 * the first role. Each selection stores the role as the model's current selected role and passes
 * it to the info and equipment views. The details button opens the role info window for the
 * selected row.
 */
using teltabex.display;
using UnityEngine;
using teltabex.mvc;
using teltabex.assistants;
using teltabex.assistants.ui;
using game.modules.mainModule.model;
using teltabex.commands;
using teltabex.vo;
using teltabex.assistants.ui.comps;
using game.modules.palaistra.model;
using game.modules.roleModule.model.vo;
using game.modules.roleModule.commands;
using game.modules.roleModule.model;
using game.common.vo;
using game.common.utils;
using game.common.enums;
using game.modules.godMonster.model;
using game.modules.palaistra.views.comp;


namespace game.modules.palaistra.views
{
	public class ArenaRoleWindow : WWindow
	{
		public WList rolesList;

        public ArenaRoleInfoView infoView;

        public ArenaRoleEquipsView equipsView;
		
		MainModel mMainModel;
		
		PalaistraModel _arenaModel;

        private GodMonsterModel _godMonsterModel;
		
		public ArenaRoleWindow()
        {
        }
		
		protected override void Awake()
        {
			base.Awake();
			
			_godMonsterModel = mvcCharge.fetchModel<GodMonsterModel>();
			_arenaModel = mvcCharge.fetchModel<PalaistraModel>();
			mMainModel = mvcCharge.fetchModel<MainModel>();
			
            // All three parts stay hidden until showInfo receives role data, so the window shows
            // nothing while the request is outstanding.
            infoView.visible = false;
            equipsView.visible = false;
			rolesList.visible = false;

			rolesList.addItemSelectedListener (_onRoleSelected);
		}
		
		void _onRoleSelected(WListItem it)
        {
			RoleListVO vo = (RoleListVO)it.data;
			
			_refreshView(vo);
		}
		
		void _refreshView(RoleListVO vo)
        {
			_arenaModel.currentSelectedRole = vo;
			
            infoView.setData(vo);
            equipsView.setData(vo);
		}

        public override void show(object param = null)
        {
            base.show(param);

           // param must be a boxed int; the unboxing cast throws on null or on any other type.
           _arenaModel.requestAthleticInfo((int)param);
        }
		
		public override void onTargetClick(DisplayObject objTarget)
        {
            base.onTargetClick(objTarget);
			
			switch(objTarget.name)
            {
            case "bnDeploy":
                sendCommand<OpenWindowCommand>(new WindowVO("RoleFightMatrixWindow", true));
                break;
				
            case "bnDetails":
                // Passes the data of the list's current selection, so a row must already be
                // selected, as showInfo does.
                sendCommand<OpenWindowCommand>(new WindowVO("RoleInfoWindow", rolesList.selection.data));
                break;
            }
		}

        public void showInfo(RoleListVO[] arRoles)
        {
            infoView.visible = true;
            equipsView.visible = true;
			rolesList.visible = true;
			
            rolesList.setDataSource(arRoles);
            // Reads arRoles[0], so the array must hold at least one role; that role's god beast
            // data goes to the god monster model.
            _godMonsterModel.infoForShow = arRoles[0].godBeast;
			rolesList.selectedIndex = 0;
        }
		
		
    }
}
