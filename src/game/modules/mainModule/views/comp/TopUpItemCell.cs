/*
 * Shows one recharge option in a list: its gold amount, its price and a description. The
 * description depends on whether the option's id is in the player's pay record on the main model.
 * Clicking the "bnBuy" child passes the cost and the id, as a string, to the platform model's pay
 * call.
 */
using teltabex.assistants.ui.comps;
using teltabex.display;
using teltabex.mvc;

using game.service.data;
using game.modules.mainModule.model;
using game.modules.platform.model;
using game.modules.config.models.dbvo;

namespace game.modules.mainModule.views.comp
{
// 充值项
	public class TopUpItemCell : WListItem
	{
		public UILabel txtReward;
		public UILabel txtDesc;
		public UILabel txtCost;

		public TopUpItemCell()
		{
		}
		protected override void _updateUI(object objParam)
		{
			base._updateUI(objParam);
			CCDPayVO vo = objParam as CCDPayVO;
			txtReward.text = vo.gold + string.Empty;
			txtCost.text = "￥" + vo.cost;
			MainModel m = mvcCharge.fetchModel<MainModel>();
			MsgGetPayRecorderResult info = m.rechargeInfo;
			// A match means this option was bought before, so buyDesc is shown and the method
			// returns early. With no match, the loop falls through to firstDesc.
			foreach(int id in info.PayTypeIdRecordes)
			{
				if(id == vo.id)
				{
					txtDesc.text = vo.buyDesc;
					return;
				}
			}
			txtDesc.text = vo.firstDesc;
		}
		public override void onTargetClick(DisplayObject objTarget)
		{
			base.onTargetClick(objTarget);
			if(objTarget.name == "bnBuy")
			{
				CCDPayVO vo = data as CCDPayVO;
				PlatformModel platformModel = mvcCharge.fetchModel<PlatformModel>();
				platformModel.pay(vo.cost, vo.id + string.Empty);
			}
		}
	}
}
