/*
 * Callbacks are keys of a dictionary whose values are their arguments. Each delegate is therefore
 * registered at most once, and adding it again only replaces its argument. onEnterFrame calls them
 * from a snapshot, so callbacks may add or remove entries while it runs.
 */
using System;
using System.Collections.Generic;

namespace teltabex.assistants.manager
{
	/// <summary>
	/// 帧事件：每帧调用一次所有已注册的回调（AS3的enterframe）。
	/// </summary>
	public class EnterFrame
	{
		private static EnterFrame m_instance;
		private static Boolean m_bBuildabled;
		private Dictionary<Action<object>, object> m_dicCallBacks = new Dictionary<Action<object>, object>();

		public EnterFrame()
		{
			if (!m_bBuildabled)
			{
				throw new Exception("EnterFrame是单例模式，请使用EnterFrame.Instance获取该实例！");
			}
			m_instance = this;
		}

		public static EnterFrame Instance
		{
			get
			{
				if (m_instance == null)
				{
					m_bBuildabled = true;
					m_instance = new EnterFrame();
					m_bBuildabled = false;
				}
				return m_instance;
			}
		}

		public void add(Action<object> callBack, object param = null)
		{
			m_dicCallBacks[callBack] = param;
		}

		public void remove(Action<object> callBack)
		{
			m_dicCallBacks.Remove(callBack);
		}

		/// <summary>
		/// 由WMain每帧调用
		/// </summary>
		public void onEnterFrame()
		{
			// Iterates a copy so the dictionary can change during the loop. ContainsKey skips a
			// callback removed earlier in the same frame; one added during the frame first runs on
			// the next frame.
			foreach (KeyValuePair<Action<object>, object> kvp in new List<KeyValuePair<Action<object>, object>>(m_dicCallBacks))
			{
				if (m_dicCallBacks.ContainsKey(kvp.Key))
				{
					kvp.Key(kvp.Value);
				}
			}
		}
	}
}
