/*
 * Passes its parameter to RoleInfoWindow.refreshPetInfo, but only when a view named RoleInfoWindow
 * is registered; otherwise it only runs the base execute.
 */
using game.modules.roleModule.model.vo;
using game.modules.roleModule.view;
using teltabex.mvc;

namespace game.modules.roleModule.commands
{
    public class RefreshPetDetailCommand : WCommand
    {
        public RefreshPetDetailCommand()
        {
        }

        public override void execute(object param)
        {
            if (mvcCharge.hasView("RoleInfoWindow"))
                ((RoleInfoWindow) (object) mvcCharge.fetchView("RoleInfoWindow")).refreshPetInfo(param);
            base.execute(param);
        }
    }
}
