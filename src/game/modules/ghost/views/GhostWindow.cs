/*
 * Lists every ghost the player owns and opens the exchange, decompose and shop windows. The list
 * and the count label are rebuilt from the role model's allGhost list on show and whenever its
 * binding fires. A marker follows the bag model's CanExchangeGhost value. Decompose and shop first
 * ask the main model whether their feature is open yet.
 */
using UnityEngine;
using teltabex.assistants.ui;
using teltabex.assistants.ui.comps;
using teltabex.mvc;
using teltabex.display;
using game.modules.mainModule.consts;
using game.modules.mainModule.model;
using game.modules.roleModule.model;
using game.modules.ghost.views.comps;
using teltabex.commands;
using teltabex.vo;
using game.modules.bag.model;

namespace game.modules.ghost.views
{
	public class GhostWindow : WExclusionaryWindow
	{
        public WDynamicList ghostList;
		public UILabel txtPetCount;
        public DisplayObject canExtractFlag;
		private RoleModel rolemodel;
        private BagModel bagModel;
		
		protected override void Awake()
		{
			base.Awake();
			rolemodel = mvcCharge.fetchModel<RoleModel>();
			rolemodel.addDataBinding(_onAllPetUpdate, "allGhost");

            bagModel = mvcCharge.fetchModel<BagModel>();
            bagModel.addDataBinding(_onCanExchangeGhost, "CanExchangeGhost");
            // The current value is read here; later changes arrive through _onCanExchangeGhost.
            canExtractFlag.visible = bagModel.CanExchangeGhost; 

            ghostList.setArrangeMethod(190, true);
		}
		
		public override void show(object param = null)
		{
			base.show(param);			
			_onAllPetUpdate(null);			
		}

        private void _onCanExchangeGhost(object objData)
        {
            // The binding delivers the new value as a boxed bool.
            canExtractFlag.visible = (bool)objData;
        }
		
		public override void dispose()
		{
            bagModel.removeDataBinding(_onCanExchangeGhost, "CanExchangeGhost");
			rolemodel.removeDataBinding(_onAllPetUpdate, "allGhost");
			rolemodel = null;
            bagModel = null;
			base.dispose();
		}
		
		private void _onAllPetUpdate(object objData)
		{
			ghostList.setDataSource(rolemodel.allGhost.ToArray());
			// The scroll is reset on every rebuild, so any update to the ghost list moves the view
			// back to its start.
			ghostList.resetScrollPosition();
			// The count is shown against a fixed 120.
			txtPetCount.text = "元神数量：" + rolemodel.allGhost.Count + "/120";
		}
		
		public override void onTargetClick(DisplayObject objTarget)
		{
			base.onTargetClick(objTarget);
			switch (objTarget.name)
			{
            case "bnExchange":
                this.sendCommand<OpenWindowCommand>(new WindowVO("GhostExchangeWindow", null));
				break;					
            case "bnSell":
				int flag = mvcCharge.fetchModel<MainModel>().checkFunctionIsOpen(FunctionType.GHOST_DECOMP);	
				// A positive result is the level needed for the feature. It is shown in red and
				// the window is not opened.
				if(flag>0){
					PopUpTextManager.getInstance().add("[FF2F2F]开放等级：" + flag + "级[-]");	
					return ;
				}
				this.sendCommand<OpenWindowCommand>(new WindowVO("GhostDecomposeWindow", null));
				break;			
			case "bnShop":
				int flag1 = mvcCharge.fetchModel<MainModel>().checkFunctionIsOpen(FunctionType.GHOST_SHOP);	
				if(flag1>0){
					PopUpTextManager.getInstance().add("[FF2F2F]开放等级：" + flag1 + "级[-]");	
					return ;
				}
				this.sendCommand<OpenWindowCommand>(new WindowVO("GhostStoreWindow", null));
				break;
			}
		}
	}
}
