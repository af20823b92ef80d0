/*
 * Guide overlay. show sets the text and picks tip-only, arrow-only or both modes from the config.
 * It places the box over the trigger's transform at once and again 500 ms later. Clicks on the
 * target button forward to the real control and end the step. Modal clicks end tip-only steps, and
 * skipGuide skips every step.
 */
using UnityEngine;

using teltabex.display;
using teltabex.assistants.ui.layers;
using teltabex.assistant.manager;
using teltabex.mvc;

using game.modules.config.models;
using game.modules.mainModule.views.comp;
using game.modules.mainModule.model;
using game.modules.mainModule.views;
using game.modules.mainModule.commands;
using game.modules.guide.model;
using game.modules.guide.model.vo;


namespace game.modules.guide.view
{
	public class GuideBox :DisplayObject
	{
		public DisplayObject arrow;
		public UILabel txtContent;
		public DisplayObject box;
		public DisplayObject targetBtn;
		public DisplayObject modal;
		//禁止交互提示
		public DisplayObject guidingTip;
		private GuideTrigger m_tigger;
		private bool m_bOnlyTip;

		public GuideBox()
		{			
		}

		public void show(GuideTriggerVO vo)
		{
			GuideLayer.Instance.add(this);
			txtContent.text = vo.cdata.description;
			
			GuideTrigger instance = vo.trigger;

			switch(vo.cdata.isOnlyTip)
			{
			case 1://只有提示
				targetBtn.visible = false;
				arrow.visible = false;
				box.visible = true;
				m_bOnlyTip = true;
				break;
			case 2://只有箭头
				targetBtn.visible = true;
				arrow.visible = true;
				box.visible = false;
				m_bOnlyTip = false;
				break;
			default://有提示和箭头
				targetBtn.visible = true;
				arrow.visible = true;
				box.visible = true;
				m_bOnlyTip = false;
				break;
			}

			m_tigger = instance;
			// Kept hidden until _setPos runs; _setPos makes it visible and positions it.
			visible = false;
			_setPos(instance.transform);

			// Repositions again 500 ms later using the same transform; hide clears m_tigger, so a
			// late call after hide does nothing.
			WTimerManager.Instance.addTimeout(_setPos, 500u, instance.transform);
		}

		private void _setPos(object para)
		{
			if(disposed || m_tigger == null)
			{
				return;
			}

			visible = true;
			Transform instance = (Transform)para;
			Vector3 pos = instance.position;
			transform.position = new Vector3(pos.x, pos.y, pos.z);
			x += m_tigger.offsetX;
			y += m_tigger.offsetY;

			// Below the origin, the box goes above (box.y 346) with the arrow at rotation 0;
			// otherwise it goes below (-368) with the arrow turned 180.
			if(y < 0)
			{
				box.y = 346;
				arrow.y = 136;
				arrow.rotation = 0;
			}
			else if(y >= 0)
			{
				box.y = -368;
				arrow.y = -164;
				arrow.rotation = 180;
			}

			// Cancels the overlay's horizontal offset for the box, e.g. x 200 gives box.x -200.
			box.x = -x;
		}
		
		public override void onTargetClick (DisplayObject objTarget)
		{
			base.onTargetClick (objTarget);

			string name = objTarget.name;
			switch(name)
			{
			case "targetBtn":
				{
					DisplayObject displayObj;
					//如果接收事件的层不是他自身，那么寻找
					GameObject takeOverWho = m_tigger.takeOverWho;
					if(takeOverWho == null )
					{
						displayObj = m_tigger.GetComponent<DisplayObject>();
					}
					else
					{
						displayObj = takeOverWho.GetComponent<DisplayObject>();
					}

					// The click goes to takeOverWho's DisplayObject if it is set, otherwise to the
					// trigger's own object, before the step is finished.
					displayObj.simulateClick();

					hide();
					MVCCharge.Instance.fetchModel<GuideModel>().finishGuide();
				}
				break;
			case "modal":
				// Only tip-only steps end on a background click; arrow steps need the target
				// button.
				if(m_bOnlyTip)
				{
					hide();
					MVCCharge.Instance.fetchModel<GuideModel>().finishGuide();
				}
				break;
			case "skipGuide":
				MVCCharge.Instance.fetchModel<GuideModel>().skipCurrent();
				break;
			}
		}

		public void hide()
		{
			m_tigger = null;
            visible = false;
		}
	}
}
