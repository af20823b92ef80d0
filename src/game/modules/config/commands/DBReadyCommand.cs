/*
 * Sent by InitDBListCommand once every config table has been parsed; it calls LoginModel's
 * onDBReady before the base execute.
 */
using UnityEngine;

using teltabex.mvc;
using teltabex.assistants.manager;

using game.modules.config.models;
using game.common.commands;
using teltabex.vo;
using game.modules.loginModule.models;


namespace game.modules.config.commands
{
    public class DBReadyCommand:WCommand
    {
        public DBReadyCommand() : base() {
        }


        public override void execute(object param)
        {
            mvcCharge.fetchModel<LoginModel>().onDBReady();
            base.execute(param);
        }

    }

}
