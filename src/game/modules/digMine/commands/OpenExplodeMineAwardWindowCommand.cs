/*
 * Has no execute override, so running it does only what the inherited WCommand execute does.
 */
using teltabex.mvc;
namespace game.modules.digMine.commands
{
    public class OpenExplodeMineAwardWindowCommand : WCommand
    {
        public OpenExplodeMineAwardWindowCommand()
        {

        }

    }
}
