/*
 * Recharge window placed on the top layer. Each show binds to MainModel's rechargeInfo before
 * requesting it, so the reply is caught and fills the list. It also writes the VIP level and the
 * amount still needed for the next level. dispose removes the binding.
 */
using System.Linq;
using teltabex.assistants.ui.comps;
using teltabex.display;
using game.modules.mainModule.model;
using game.modules.config.models;
using teltabex.vo;
using teltabex.commands;
using teltabex.mvc;
using teltabex.assistants.ui;
using teltabex.assistants.ui.layers;

namespace game.modules.mainModule.views
{
    public class TopUpWindow : WWindow
	{
		public UILabel txtLevel, txtProgress;
		public WList list;

		private MainModel mainModel;

        protected override void _addToDisplay()
        {
            TopLayer.Instance.add(this);
        }

		public override void show(object param = null)
		{
			base.show(param);
			mainModel = mvcCharge.fetchModel<MainModel>();
			mainModel.addDataBinding(_onInfoBack, "rechargeInfo");
			mainModel.requestGetRechargeInfo();

			int nLv = mainModel.vipInfo.Level;
			txtLevel.text = nLv+"";
			// The shortfall is MaxExp minus Exp: with 500 and 320 the text asks for 180 more to
			// reach level nLv + 1.
			txtProgress.text = string.Format("再充值[ffff00]{0}元宝[-]，即可升级到[ffff00]VIP{1}[-]", mainModel.vipInfo.MaxExp-mainModel.vipInfo.Exp, nLv+1);
		}

		private void _onInfoBack(object objData)
		{
			// The reply data is not read; the list shows every entry of the pay table.
			list.setDataSource(mvcCharge.fetchModel<game.modules.config.models.CCDPayDBModel>().getCollection().Values.ToArray());	
		}

		public override void onTargetClick(DisplayObject objTarget)
		{
			base.onTargetClick(objTarget);
			switch (objTarget.name)
			{
			case "bnVipInfo":
				sendCommand<OpenWindowCommand>(new WindowVO("VIPInfoWindow"));
				hide();
				break;
			}
		}

		public override void dispose()
		{
			mainModel.removeDataBinding(_onInfoBack, "rechargeInfo");
			base.dispose();
		}
    }
}
