/*
 * Command that asks GuideModel to try the next guide step and then runs the base execute.
 */
using teltabex.mvc;

using game.common;
using game.modules.guide.model;

namespace game.modules.guide.commands
{
	public class CheckGuideCommand :WCommand
	{
		public CheckGuideCommand()
		{			
		}

		public override void execute (object param)
		{
			var guideModel = MVCCharge.Instance.fetchModel<GuideModel>();
			guideModel.tryTriggerGuide();

			base.execute (param);
		}
	}
}
