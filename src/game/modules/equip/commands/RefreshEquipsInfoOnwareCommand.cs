/*
 * Runs the base command, then asks the role model to refresh role info if it decides a refresh is
 * needed.
 */
using game.modules.equip.model;
using game.modules.roleModule.model;
using teltabex.mvc;

namespace game.modules.equip.commands
{
    public class RefreshEquipsInfoOnwareCommand : WCommand
    {
        public RefreshEquipsInfoOnwareCommand()
        {
        }

        public override void execute(object param)
        {
            // Here the base runs first, while most commands in this group call it last.
            base.execute(param);
            mvcCharge.fetchModel<RoleModel>().requestRefreshRoleInfoIfNeed();
        }
    }
}
