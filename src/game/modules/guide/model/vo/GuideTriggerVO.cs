/*
 * Runtime record of one guide step: the scene trigger serving it, its config row and whether it
 * has already fired.
 */
using game.modules.config.models.dbvo;
using game.modules.guide.view;

namespace game.modules.guide.model.vo
{
	public class GuideTriggerVO
	{
		public GuideTrigger trigger;
		public bool triggered;
		public CGuideVO cdata;

		public GuideTriggerVO()
		{			
		}
	}
}
