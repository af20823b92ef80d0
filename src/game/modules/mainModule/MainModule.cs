/*
 * Starts the module and then sends an OpenWindowCommand with a WindowVO for "MainView", so the
 * main view opens at startup.
 */
using teltabex.mvc;
using teltabex.commands;
using teltabex.vo;


namespace game.modules.mainModule
{
    public class MainModule: WModule
    {

        public MainModule()
            :base()
        {

        }

        public override void startUp()
        {
            base.startUp();
            sendCommand<OpenWindowCommand>(new WindowVO("MainView"));
        }
    }
}
