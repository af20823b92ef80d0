/*
 * Handles a successful devour reply: it shows a success popup and re-requests bag contents, since
 * devoured items were used. If the devour window is open, it also refreshes that window with the
 * new beast data and re-requests all role info.
 */
namespace game.modules.godMonster.command
{
    using game.modules.bag.model;
    using game.modules.godMonster.views;
    using game.modules.roleModule.model;
    using game.service.data;
    using teltabex.assistants.ui;
    using teltabex.mvc;

    public class RefreshGodMonsterDevourWindowCommand : WCommand
    {
        public override void execute(object param)
        {
            PopUpTextManager.getInstance().add("吞噬成功！");
            (mvcCharge.fetchModel<BagModel>()).requestBagInfo();
            if (mvcCharge.hasView("GodMonsterDevourWindow"))
            {
                (mvcCharge.fetchView("GodMonsterDevourWindow") as GodMonsterDevourWindow).refresh((StructGodBeast) param);
                RoleModel model = mvcCharge.fetchModel<RoleModel>();
                // Role info is re-requested only when the devour window is open.
                model.requestAllRolesInfo();
            }
            base.execute(param);
        }
    }
}
