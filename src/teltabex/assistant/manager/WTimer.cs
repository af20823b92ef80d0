/*
 * Frame-driven timers. While a WTimer runs, its _onFrame is registered with the EnterFrame
 * singleton; it adds elapsed milliseconds from Time.deltaTime and fires onRunning once per full
 * delay, then onEnd after repeatCount firings. WTimerCallBack holds the callbacks and their
 * arguments. WTimerManager.addTimeout builds a one-shot timer that uses only onEnd.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using teltabex.assistants.manager;

namespace teltabex.assistant.manager
{
	/// <summary>
	/// 定时器回调
	/// </summary>
	public class WTimerCallBack
	{
		public delegate void WTimerDelegate(object para);

		public Action<object> onRunning;
		public object onRunningParam;
		public WTimerDelegate onEnd;
		public object onEndParam;
	}

	/// <summary>
	/// 定时器：每delay毫秒调用一次onRunning，repeatCount次后（0为无限）停止并调用onEnd。
	/// </summary>
	public class WTimer
	{
		public uint delay;
		public uint repeatCount;
		private int m_nCurrentCount;
		private float m_fElapsed;
		private bool m_bRunning;
		private WTimerCallBack m_callBack;

		/// <summary>
		/// Both values are cast to uint, so a negative repeatCount becomes a huge limit rather than
		/// the unlimited 0.
		/// </summary>
		public WTimer(long delay, int repeatCount, bool autoStart, WTimerCallBack callBack)
		{
			this.delay = (uint)delay;
			this.repeatCount = (uint)repeatCount;
			m_callBack = callBack;
			if (autoStart)
			{
				start();
			}
		}

		public int currentCount
		{
			get { return m_nCurrentCount; }
		}

		public bool running
		{
			get { return m_bRunning; }
		}

		public void start()
		{
			// EnterFrame is keyed by delegate, and delegates for the same method on the same
			// instance compare equal, so stop() removes exactly the entry added here.
			if (m_bRunning)
				return;
			m_bRunning = true;
			EnterFrame.Instance.add(_onFrame);
		}

		public void stop()
		{
			m_bRunning = false;
			EnterFrame.Instance.remove(_onFrame);
		}

		public void reset()
		{
			stop();
			m_nCurrentCount = 0;
			m_fElapsed = 0;
			start();
		}

		private void _onFrame(object obj)
		{
			m_fElapsed += Time.deltaTime * 1000f;
			// One long frame can fire several times: with delay 100 and 250 ms elapsed, onRunning
			// runs twice and 50 ms carry over. The m_bRunning test ends the loop once the limit is
			// reached or a callback calls stop().
			while (m_bRunning && m_fElapsed >= delay)
			{
				// Subtracting at least 1 keeps a zero delay from looping forever; it then fires
				// about once per elapsed millisecond.
				m_fElapsed -= Math.Max(delay, 1);
				m_nCurrentCount++;
				if (m_callBack.onRunning != null)
					m_callBack.onRunning(m_callBack.onRunningParam);
				// repeatCount 0 means no limit. The addTimeout path passes 1, so onEnd follows the
				// first tick.
				if (repeatCount > 0 && m_nCurrentCount >= repeatCount)
				{
					stop();
					if (m_callBack.onEnd != null)
						m_callBack.onEnd(m_callBack.onEndParam);
				}
			}
		}

		/// <summary>
		/// The callback object is dropped here, so start() must not be called on a disposed timer.
		/// </summary>
		public void dispose()
		{
			stop();
			m_callBack = null;
		}
	}

	/// <summary>
	/// 延时调用管理
	/// </summary>
	public class WTimerManager
	{
		private static WTimerManager m_instance;
		private static Boolean m_bBuildabled;

		public WTimerManager()
		{
			// The flag is set only inside Instance, so a direct new throws and there is only one
			// instance.
			if (!m_bBuildabled)
			{
				throw new Exception("WTimerManager是单例模式，请使用WTimerManager.Instance获取该实例！");
			}
			m_instance = this;
		}

		public static WTimerManager Instance
		{
			get
			{
				if (m_instance == null)
				{
					m_bBuildabled = true;
					m_instance = new WTimerManager();
					m_bBuildabled = false;
				}
				return m_instance;
			}
		}

		/// <summary>
		/// delay毫秒后调用一次callBack(param)
		/// </summary>
		public void addTimeout(WTimerCallBack.WTimerDelegate callBack, object delay, object param = null)
		{
			WTimerCallBack wcb = new WTimerCallBack();
			wcb.onEnd = callBack;
			wcb.onEndParam = param;
			// The timer is not kept here; EnterFrame holds its delegate until it stops.
			// Convert.ToUInt32 throws for a negative or non-numeric delay.
			new WTimer(Convert.ToUInt32(delay), 1, true, wcb);
		}
	}
}
