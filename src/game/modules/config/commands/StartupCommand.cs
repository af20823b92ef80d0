/*
 * Starts LoginModule, fetched through mvcCharge, and only then runs the base execute.
 */
using UnityEngine;

using teltabex.mvc;

using game.modules.config.models;
using game.modules.loginModule;


namespace game.modules.config.commands
{
    public class StartupCommand:WCommand
    {
        public StartupCommand() : base() {
        }


        public override void execute(object param)
        {
            mvcCharge.fetchModule<LoginModule>().startUp();
            base.execute(param);
        }

    }


}
