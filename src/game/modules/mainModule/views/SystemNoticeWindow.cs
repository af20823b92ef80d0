/*
 * Notice window that adds itself to TopLayer when displayed, fills its label from ConfigModel's
 * notice text on every show, and hides when its OK button is clicked.
 */
using teltabex.assistants.ui;
using teltabex.mvc;
using teltabex.vo;
using teltabex.display;
using game.modules.config.models;
using teltabex.assistants.ui.layers;

namespace game.modules.mainModule.views
{
    public class SystemNoticeWindow : WWindow
	{
		public UILabel txtSysContent;

        protected override void _addToDisplay()
        {
            TopLayer.Instance.add(this);
        }

		public override void show(object param = null)
		{
			base.show(param);
			ConfigModel cModel = mvcCharge.fetchModel<ConfigModel>();

			txtSysContent.text = cModel.noticeContent;
		}

		public override void onTargetClick(DisplayObject objTarget)
		{
			// Hiding is handled before the base click handler runs.
			switch(objTarget.name)
			{
				case "bnOK":
					{
						hide();
					}
					break;
			}
			base.onTargetClick(objTarget);
		}
    }
}
