/*
 * Forwards a task-finished flag to the main view: execute casts its parameter to bool and passes
 * it to MainView.showTaskFinishedEffect before the base execute runs.
 */
using game.modules.mainModule.views;
using UnityEngine;
using teltabex.mvc;

namespace game.modules.task
{
    public class TaskFinishedCommand : WCommand
    {
        public TaskFinishedCommand()
            : base()
        { }

        public override void execute(object param)
        {
            MainView view = mvcCharge.fetchView("MainView") as MainView;
            view.showTaskFinishedEffect((bool)param);
            base.execute(param);
        }
    }
}
