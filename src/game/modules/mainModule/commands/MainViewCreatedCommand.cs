/*
 * Runs after the main view exists. It asks the bag, mail and task models for their data, starts
 * the battle control, pausing it while guide 1 is unfinished, and fetches the chat model.
 */
using teltabex.mvc;
using game.modules.bag.model;
using game.modules.chat.models;
using game.modules.guide.model;
using game.modules.task.models;
using game.modules.battle.views.scripts;
using game.modules.mail.model;

namespace game.modules.mainModule.commands
{
	public class MainViewCreatedCommand: WCommand
	{
		
		
		
		public MainViewCreatedCommand () : base ()
		{
		}
		
		public override void execute (object param)
		{
			//either view'll dispact event
			mvcCharge.fetchModel<BagModel>().requestInitBagInfo();
			// Repeated executions send the mail-info request only once, because of MailModel's
			// request flag.
			mvcCharge.fetchModel<MailModel>().request_MsgGetMailInfoData();
			mvcCharge.fetchModel<TaskModel>().requestTaskData();

			BattleControl.Instance.start();
			
			GuideModel m_guideModel = mvcCharge.fetchModel<GuideModel> ();
			
			if (!m_guideModel.isGuideFinished (1))
			{
				BattleControl.Instance.pause = true;
			}
			//建立聊天数据通道
			mvcCharge.fetchModel<ChatModel>();
			base.execute (param); 
		}
	}
}
