/*
 * Handles the result of a fast fight and opens the battle report window when there is something to
 * report. A failed result only shows its message as red floating text. A result with no fights
 * stops early, and for type 2 it re-enables guide triggering first. Type 2 also shows the loading
 * screen. Type 3 asks for fresh tower data, and the command stores the remaining fast-fight count
 * on the role before opening the report. Every exit path calls base.execute.
 */
using game.common.commands;
using game.modules.battle.views;
using game.modules.guide.model;
using game.modules.heroTower.model;
using game.modules.mainModule.model;
using game.service.data;
using teltabex.assistants.ui;
using teltabex.mvc;
using teltabex.vo;

namespace game.modules.battle.commands
{
    public class BattleReportShowCommand : WCommand
    {
        public BattleReportShowCommand() { }

        public override void execute(object param)
        {
            MsgFastFightResult report = (MsgFastFightResult)param;
            if (report.Result == "FALSE")
            {
                // The [FF2F2F]…[-] tags colour the message red in the label markup.
                PopUpTextManager.getInstance().add("[FF2F2F]" + report.ResultInfo + "[-]");
                base.execute(param);
                return;
            }
            if (report.Type == 2)
            {
                sendCommand<ShowLoadingCommand>(null);
            }
            // Zero or fewer fights means no report window and no change to FastFightTimes.
            if (report.FightCount < 1)
            {
                if(report.Type == 2)
                {
                    GuideModel guideModel = mvcCharge.fetchModel<GuideModel>();
                    // Guide triggering is enabled before the trigger attempt is made.
                    guideModel.notTrigger = false;
                    guideModel.tryTriggerGuide();
                } 
                base.execute(param);
                return;
            }
            if (report.Type == 3)
            {
                mvcCharge.fetchModel<HeroTowerModel>().request_MsgGetFightTowerData();
            }
            mvcCharge.fetchModel<MainModel>().roleInfo.FastFightTimes = report.FastFightTimes;
            sendCommand<teltabex.commands.OpenWindowCommand>(new WindowVO("BattleFightReportWindow", report));
            
            base.execute(param);
        }
    }
}
