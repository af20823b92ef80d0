/*
 * Handles the player being kicked from their guild. Only when the guild window view is registered
 * does it show MainView and pop up a message saying the guild leader removed them. Base execution
 * runs in every case.
 */
using UnityEngine;
using teltabex.assistants.ui;
using teltabex.mvc;
using game.modules.sociaty.views;
using game.service.data;
using game.modules.sociaty.model;
using game.service;
using game.modules.mainModule.views;

namespace game.modules.sociaty.commands
{
	/// <summary>
	/// Be ti exit sociaty window command.
	/// </summary>
	public class BeiTiExitSociatyWindowCommand : WCommand
	{
		public BeiTiExitSociatyWindowCommand()
		{
			
		}
		
		public override void execute(object param)
		{
			if(mvcCharge.hasView("SociatyWindow"))
			{
				MainView view = mvcCharge.fetchView("MainView") as MainView;
				view.show(null);
				PopUpTextManager.getInstance().add("已被帮主踢出公会");
			}

			base.execute(param);
		}
	}
}
