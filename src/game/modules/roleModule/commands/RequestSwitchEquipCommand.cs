/*
 * Equips the given BagItemVO through RoleModel.tryUseEquip and then hides RoleSwitchEquipWindow,
 * but only while that window is registered.
 */
using game.modules.bag.model;
using game.modules.bag.model.vo;
using game.modules.roleModule.model;
using game.modules.roleModule.view;
using teltabex.mvc;

namespace game.modules.roleModule.commands
{
    public class RequestSwitchEquipCommand : WCommand
    {
        public RequestSwitchEquipCommand()
        {
        }

        public override void execute(object param)
        {
            if (mvcCharge.hasView("RoleSwitchEquipWindow"))
            {
                BagItemVO vo = param as BagItemVO;
                RoleSwitchEquipWindow w =
                    mvcCharge.fetchView("RoleSwitchEquipWindow") as RoleSwitchEquipWindow;
                RoleModel model = mvcCharge.fetchModel<RoleModel>();
                model.tryUseEquip(vo);
                w.hide();

                // The base execute runs only inside this branch, so without RoleSwitchEquipWindow
                // the command skips it as well as the equip.
                base.execute(param);
            }
        }
    }
}
