/*
 * Each add call creates a new labelled DisplayObject on TipLayer and schedules its removal 2000 ms
 * later through WTimerManager, passing the object itself as the timeout argument. There is no
 * queue or limit, so several texts can be on screen at once.
 */
using UnityEngine;
using teltabex.display;
using teltabex.assistant.manager;
using teltabex.assistants.ui.layers;

namespace teltabex.assistants.ui
{
	/// <summary>
	/// 飘字提示：在提示层显示一行文字，两秒后消失。
	/// </summary>
	public class PopUpTextManager
	{
		private static PopUpTextManager m_instance;

		public static PopUpTextManager getInstance()
		{
			if (m_instance == null)
			{
				m_instance = new PopUpTextManager();
			}
			return m_instance;
		}

		public void add(object text)
		{
			// Any other object is shown as its ToString() text in white; null shows an empty line.
			add(text == null ? string.Empty : text.ToString(), Color.white);
		}

		public void add(string text, Color color)
		{
			DisplayObject txt = DisplayObject.Create("PopUpText");
			UILabel label = txt.gameObject.AddComponent<UILabel>();
			label.text = text;
			label.color = color;
			TipLayer.Instance.add(txt);
			WTimerManager.Instance.addTimeout(_remove, 2000, txt);
		}

		private void _remove(object txt)
		{
			DisplayObject dp = (DisplayObject)txt;
			if (dp != null)
			{
				dp.dispose();
			}
		}
	}
}
