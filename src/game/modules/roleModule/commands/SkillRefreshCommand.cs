/*
 * Refreshes SkillWindow only while it is shown; fetchView is called every time, so the view name
 * must resolve to a SkillWindow for the cast.
 */
using game.modules.skillModule.views;
using teltabex.mvc;

namespace game.modules.roleModule.commands
{
    public class SkillRefreshCommand : WCommand
    {
        public SkillRefreshCommand()
        {
        }

        public override void execute(object param)
        {
            var w = (SkillWindow) mvcCharge.fetchView("SkillWindow");
            if (w.isShow)
            {
                w.refreshInfo();
            }
            base.execute(param);
        }
    }
}
