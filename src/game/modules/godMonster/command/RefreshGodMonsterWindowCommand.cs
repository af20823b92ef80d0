/*
 * Forwards the command parameter to the open `GodMonsterWindow`'s `Refresh` and does nothing to
 * the window if it is not open.
 */
namespace game.modules.godMonster.command
{
    using game.modules.godMonster.views;
    using teltabex.mvc;

    public class RefreshGodMonsterWindowCommand : WCommand
    {
        public override void execute(object param)
        {
            if (mvcCharge.hasView("GodMonsterWindow"))
            {
                (mvcCharge.fetchView("GodMonsterWindow") as GodMonsterWindow).Refresh(param);
            }
            base.execute(param);
        }
    }
}
