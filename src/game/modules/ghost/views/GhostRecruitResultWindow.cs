/*
 * Shows summon or exchange results. show expects param to be an object array and passes it
 * directly to the list, which Awake sets up with setArrangeMethod(200, false).
 */
using teltabex.mvc;
using teltabex.assistants.ui.comps;

namespace game.modules.ghost.views
{
	//------------------------------------------------------------
	//<T>召唤/兑换结果：逐个展示GhostRecruitResultVO。</T>
	//------------------------------------------------------------
	public class GhostRecruitResultWindow : WWindow
	{
		public WDynamicList listItems;

		protected override void Awake()
		{
			base.Awake();
			listItems.setArrangeMethod(200, false);
		}

		public override void show(object param = null)
		{
			base.show(param);
			listItems.setDataSource((object[])param);
		}
	}
}
