/*
 * When executed, checks for a registered RoleEquipsView custom singleton and then finishes through
 * the base WCommand execute.
 */
using game.modules.roleModule.view;
using teltabex.mvc;

namespace game.modules.roleModule.commands
{
    public class RefreshRoleEquipsCommand : WCommand
    {
        public RefreshRoleEquipsCommand()
        {
        }

        public override void execute(object param)
        {
            if (mvcCharge.hasCustomSingleton<RoleEquipsView>())
            {
            }
            base.execute(param);
        }
    }
}
