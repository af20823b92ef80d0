/*
 * Checks an activity's time window before opening LevelRushWindow with the activity id passed as
 * param. The start and end strings from the config are parsed, converted with
 * Utils.ConvertDateTimeInt and compared with server time.
 */
using game.common.utils;
using game.modules.config.models;
using game.modules.config.models.dbvo;
using teltabex.assistants.ui;
using teltabex.commands;
using teltabex.mvc;
using teltabex.vo;
using System;

namespace game.modules.eventModule.commands
{

    public class OpenLevelRushWindowCommand : WCommand
    {

        public OpenLevelRushWindowCommand() { }


        public override void execute(object param)
        {
            var cActivityDBModel = mvcCharge.fetchModel<CactivityDBModel>();
            var mCactivityVO = cActivityDBModel.getCactivityVO((int)param);

            DateTime start = System.DateTime.Parse(mCactivityVO.startTime);
            int start_time = game.common.utils.Utils.ConvertDateTimeInt(start);
            // A positive difference means the activity has not started yet; for the end, zero or
            // below means it has ended.
            int start_time_current = start_time - game.common.utils.ServerTime.getServerTime();

            DateTime end = System.DateTime.Parse(mCactivityVO.endTime);
            int end_time = game.common.utils.Utils.ConvertDateTimeInt(end);
            int end_time_current = end_time - game.common.utils.ServerTime.getServerTime();

            if (start_time_current > 0)
            {
                PopUpTextManager.getInstance().add("[FF0000]活动开启时间" + mCactivityVO.startTime + "[-]");
            }
            else if (end_time_current <= 0)
            {
                PopUpTextManager.getInstance().add("[FF0000]活动已关闭[-]");
            }
            else
            {
                this.sendCommand<OpenWindowCommand>(new WindowVO("LevelRushWindow", (int)param));
            }

            // Runs in all three branches, after any message or window request.
            base.execute(param);
        }
    }
}
