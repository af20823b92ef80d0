/*
 * Runs after role login succeeds. It syncs server time, copies the character info and coin-buy
 * count into MainModel, initialises the guide from HelpId, disposes the login module and starts
 * the main module.
 */
using UnityEngine;
using teltabex.mvc;

using game.common.utils;

using game.service.data;

using game.modules.mainModule.model;
using game.modules.loginModule;
using game.modules.mainModule;
using game.modules.bag.model;
using game.modules.battle.views.scripts;
using game.modules.mail.model;
using game.modules.guide.model;
using game.modules.chat.models;


namespace game.modules.mainModule.commands
{
	public class EnterGameCommand : WCommand
	{
		

		
		
		public EnterGameCommand () : base ()
		{
		}

		public override void execute (object param)
		{
			
			StructCharacterBase roleInfo = (StructCharacterBase)param;
			
			ServerTime.setServerTime(roleInfo.ServerTime);
			
			
			MainModel mainModel = mvcCharge.fetchModel<MainModel> ();
			mainModel.roleInfo = roleInfo;
			mainModel.BuyCoinTimes = roleInfo.BuyCoinTimes;
			//引导数据初始化
			mvcCharge.fetchModel<GuideModel>().initGuide(roleInfo.HelpId);
			
			// ReenterGameCommand repeats the MainModel steps above but skips this switch from the
			// login module to the main module.
			mvcCharge.fetchModule<LoginModule>().dispose();
			
			MainModule mainModule = mvcCharge.fetchModule<MainModule>();
			mainModule.startUp();
			
			mvcCharge.fetchModel<ReloginModel>();
			
			base.execute (param); 
		}


	}
}
