/*
 * Runs only the base command's `execute`, adding nothing of its own.
 */
namespace game.modules.godMonster.command
{
    using teltabex.mvc;

    public class RefreshGodMonsterDevourItemListCommand : WCommand
    {
        public override void execute(object param)
        {
            base.execute(param);
        }
    }
}
