/*
 * Shows the help window and passes the command parameter straight to its show call; the tower
 * window sends 10014.
 */
using UnityEngine;
using teltabex.assistants.ui;
using teltabex.commands;
using teltabex.mvc;
using game.modules.mainModule.views;
using teltabex.display;
using game.modules.mainModule.views.comp;

namespace game.modules.loginModule.commands
{
    public class ShowHelpWindowCommand : WCommand
    {
        public ShowHelpWindowCommand()
        {
        }

        public override void execute(object param)
        {
            HelpWindow window = mvcCharge.fetchView("HelpWindow") as HelpWindow;
            window.show(param);
            base.execute(param); 
        }
    }
}
