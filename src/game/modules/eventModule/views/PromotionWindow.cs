/*
 * Promotions hub window. show sets the Day 7 badge from TaskModel.Day7New and the daily-sign badge
 * when the sign-in task status is 1. Each button opens its target window and then hides the hub.
 * The three rush buttons go through OpenLevelRushWindowCommand with a RushType. The CD key and
 * rush windows reopen this hub when they close.
 */
using UnityEngine;
using teltabex.commands;
using teltabex.display;
using teltabex.mvc;
using game.common.components;
using game.common.model;
using game.common.utils;
using game.modules.config.models;
using game.modules.config.models.dbvo;
using game.modules.eventModule.commands;
using game.modules.mainModule.commands;
using game.modules.mainModule.model;
using game.modules.task.models;
using game.service.data;
using teltabex.vo;
using teltabex.assistant.manager;
using teltabex.assistants.ui.layers;

namespace game.modules.eventModule.views
{
	public class PromotionWindow : WWindow
	{
		public DisplayObject tipDailySign;
		public DisplayObject tipCDKey;
		public DisplayObject tipDay7;
		
		protected override void _addToDisplay()
		{
			TopLayer.Instance.add (this);
		}
		
		public override void show(object param = null)
		{
			base.show(param);
			showDay7Effect(null);
			_refreshSignInTask (null);
		}
	
		public override void onTargetClick( DisplayObject objTarget )
		{
		base.onTargetClick( objTarget );
			
			switch(objTarget.name)
			{
			    case "bnDailySign":
					this.sendCommand<OpenWindowCommand>(new WindowVO("SignInWindow"));
    				hide();
					break;
				case "bnCDKey":
					this.sendCommand<OpenWindowCommand>(new WindowVO("CDKeyWindow"));
					hide();
					break;
				case "bnDay7":
					this.sendCommand<OpenWindowCommand>(new WindowVO("Day7RewardWindow"));
					hide();
					break;
				case "bnLevelRush":
					// The RushType passed here becomes the show parameter that LevelRushWindow
					// casts back to pick its activity config and title.
					this.sendCommand<OpenLevelRushWindowCommand>(LevelRushWindow.RushType.level);
					hide();
					break;
				case "bnFightRush":
					this.sendCommand<OpenLevelRushWindowCommand>(LevelRushWindow.RushType.fighting);
					hide();
					break;
				case "bnStageRush":
					this.sendCommand<OpenLevelRushWindowCommand>(LevelRushWindow.RushType.stage);
					hide();
					break;
			}
		}
		
		private void _refreshSignInTask(object objData)
		{
			// Only status 1 shows the badge; every other status hides it.
			tipDailySign.visible = mvcCharge.fetchModel<game.modules.task.models.TaskModel>().SignInTask.TaskData.TaskStatus == 1;
		}
		
		private void showDay7Effect(object objData)
		{
			tipDay7.visible = mvcCharge.fetchModel<TaskModel>().Day7New;
		}
	}
}
