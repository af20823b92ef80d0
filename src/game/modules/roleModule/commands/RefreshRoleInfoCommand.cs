/*
 * Pushes a RoleListVO to RoleWindow.refreashRole when that view exists, then always forwards the
 * same value to RefreshPetDetailCommand, so the pet detail refresh runs even without RoleWindow.
 */
using game.modules.roleModule.model.vo;
using game.modules.roleModule.view;
using teltabex.mvc;

namespace game.modules.roleModule.commands
{
    public class RefreshRoleInfoCommand : WCommand
    {
        public RefreshRoleInfoCommand()
        {
        }

        public override void execute(object param)
        {
            if (mvcCharge.hasView("RoleWindow"))
                ((RoleWindow) (object) mvcCharge.fetchView("RoleWindow")).refreashRole((RoleListVO) param);
            sendCommand<RefreshPetDetailCommand>((RoleListVO) param);
            base.execute(param);
        }
    }
}
