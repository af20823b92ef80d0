/*
 * Shows the guild's weekly tasks: Start binds _onDataBack to TaskModel's SociatyTaskList key and
 * calls requestTaskData with 2, and each update copies that list into the dynamic list. dispose
 * removes the binding and drops the model.
 */
using UnityEngine;
using teltabex.mvc;
using game.modules.task.models;
using game.modules.mainModule.model;
using game.modules.sociaty.model;
using game.modules.task;
using teltabex.assistants.ui.comps;
using teltabex.display;
using teltabex.assistants.ui;
using teltabex.components;
using game.service;
using game.service.data;



namespace game.modules.sociaty.views
{
    public class SociatyWeekTaskWindow : WWindow
    {
		public WDynamicList listTask;
		TaskModel taskModel;
 
        protected override void Start()
        {
            base.Start();

			taskModel = mvcCharge.fetchModel<TaskModel>();
			taskModel.addDataBinding(_onDataBack,"SociatyTaskList");
			taskModel.requestTaskData(2);

			listTask.setArrangeMethod(-185,true);

        }

		

		void _onDataBack(object objData)
		{
			// Reads the model's list, not the callback argument.
			listTask.setDataSource( taskModel.SociatyTaskList.ToArray());
			
			
		}


		public override void dispose()
		{
			taskModel.removeDataBinding(_onDataBack,"SociatyTaskList");
			taskModel = null;
			base.dispose();

		}
    }
}
