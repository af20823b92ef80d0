/*
 * Scrolls system notices from the chat model across a label as a marquee. Awake binds to the
 * model's "sysNotice" data and builds a timer. Each notice update makes the marquee visible,
 * starts the timer and appends one queued message. Each tick moves the text left; once the text
 * has moved past the widget width it is cleared and the next notice is loaded, or, when the queue
 * is empty, the timer stops and the marquee hides.
 */
using UnityEngine;

using teltabex;
using teltabex.assistant.manager;
using teltabex.display;
using teltabex.mvc;

using game.service.data;

using game.modules.chat.models;

namespace game.modules.mainModule.views.comp
{
	public class MainMarquee : WComponent
	{
		public UILabel txtContent;
		public DisplayObject objText;
		public UIWidget txtWidget;

		private ChatModel m_chatModel;
		private string m_strContent;
		private WTimer m_timer;

		public MainMarquee()
		{
		}
		protected override void Awake()
		{
			base.Awake();
			m_chatModel = mvcCharge.fetchModel<ChatModel>();
			m_chatModel.addDataBinding(_onNewNotice,"sysNotice" );
			visible = false;
			m_strContent = string.Empty;
			WTimerCallBack call = new WTimerCallBack();
			call.onRunning = _onRunnin;
			// _onRunnin runs on each tick, and the timer is started only from _onNewNotice once a
			// notice arrives.
			m_timer = new WTimer(60, 0, false, call);
			
		}
		private void _onNewNotice(object objData)
		{
			// An update that leaves the queue empty changes nothing.
			if (m_chatModel.sysNotice.Count == 0)
				return;
			if (!visible)
				visible = true;
			if (!m_timer.running)
				m_timer.start();
			// While the label is 2048 wide or wider, the notice stays queued. The tick loads it
			// after the current text has scrolled out.
			if(txtContent.width < 2048)
			{
				MsgWorldTalkMsgResult msg = m_chatModel.sysNotice.Dequeue();
				// A long run of spaces before each message keeps successive notices apart on the
				// scrolling line.
				txtContent.text += "                                                                                                                                  "+msg.TalkMsg;
			}
		}
		private void _onRunnin(object para)
		{
			// The text moves 6 units per tick, so a 600-wide widget resets after 100 ticks, when x
			// reaches -600.
			objText.x -= 6;
			if(objText.x <= -txtWidget.width)
			{
				objText.x = 0;
				txtContent.text = string.Empty;
				// An empty queue at the end of a pass ends the marquee until the next notice
				// update restarts the timer.
				if(m_chatModel.sysNotice.Count == 0)
				{
					m_timer.stop();
					visible = false;
					return ;
				}
				MsgWorldTalkMsgResult msg = m_chatModel.sysNotice.Dequeue();
				txtContent.text += "                                                                                                                                  "+msg.TalkMsg;
			}
		}
		public override void dispose()
		{
			// Unbinding before the model reference is cleared stops _onNewNotice from running on a
			// disposed component.
			m_chatModel.removeDataBinding(_onNewNotice,"sysNotice");
			m_chatModel = null;
			m_timer.dispose();
			m_timer = null;
			base.dispose();
		}
	}
}
