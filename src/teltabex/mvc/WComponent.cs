/*
 * Gives a display object access to the shared MVCCharge, optional registration as a custom
 * singleton, and a one-frame deferred call queue. _callLater stores a delegate with its argument
 * and hooks _doCallLater onto EnterFrame. On the next frame, every queued delegate runs once and
 * the hook is removed.
 */
using System;
using System.Collections.Generic;
using teltabex.display;

namespace teltabex.mvc
{
    /// <summary>
    /// 这个应该是可以大量使用的，从显示对象类型来看，它不是层级最高的，也不是最低的。
    /// M层跳过。
    /// </summary>
    public class WComponent : DisplayObject, IWSingleton
    {
		public delegate void CallLaterDelegate(System.Object objParam);

        /// <summary>
        /// Pending deferred calls keyed by delegate. The field is null after a flush or dispose and
        /// is recreated on demand.
        /// </summary>
        protected Dictionary<CallLaterDelegate, System.Object> m_mapClosuersDelay;

        public WComponent()
        {
			m_mapClosuersDelay = new Dictionary<CallLaterDelegate, System.Object>();
        }

        public MVCCharge mvcCharge
        {
            get
            {
                return MVCCharge.Instance;
            }
        }

        public void regesterAsCustomSingleton() {
            mvcCharge.registerCustomSingleton(this);
        }

        public void unregisterAsCustomSingleton() {
            mvcCharge.removeCustomSingleton(this);
        }

		/// <summary>
		/// 延迟调用，延迟到下一次帧事件之后。也就是AS3的enterframe事件之后。
		/// </summary>
		/// <param name="closure">Closure.</param>
		/// <param name="objPara">Object parameter.</param>
		protected Boolean _callLater(CallLaterDelegate closure, System.Object objPara = null) {
			// Delegates compare by method and target. If the same method of the same object is
			// queued twice, only the first argument is kept and the call returns false.
			if (m_mapClosuersDelay == null) {
				m_mapClosuersDelay = new Dictionary<CallLaterDelegate, System.Object>();
			} else if(m_mapClosuersDelay.ContainsKey(closure)) {
				return false;
			}
			m_mapClosuersDelay.Add(closure,objPara);
			assistants.manager.EnterFrame.Instance.add(_doCallLater, null);
			return true;
		}
		private void _doCallLater(System.Object obj) {
			assistants.manager.EnterFrame.Instance.remove(_doCallLater);
			if (m_mapClosuersDelay == null)
				return;
			// Takes a snapshot and nulls the field before calling. A delegate that calls
			// _callLater again then lands in a new map and runs on the following frame, instead of
			// changing the dictionary being enumerated.
			Dictionary<CallLaterDelegate, System.Object> mapClosuers = new Dictionary<CallLaterDelegate, object>(m_mapClosuersDelay);
			m_mapClosuersDelay = null;
			foreach(KeyValuePair<CallLaterDelegate,System.Object> paraPair in mapClosuers) {
				paraPair.Key(paraPair.Value);
			}
		}
		protected void _removeCallLater(CallLaterDelegate closure)
		{
			if (m_mapClosuersDelay != null && m_mapClosuersDelay.ContainsKey(closure)) {
				m_mapClosuersDelay.Remove(closure);
			}
		}

		public void sendCommand<T>(System.Object objParam) where T : WCommand, new()
        {
            MVCCharge.Instance.sendCommand<T>(objParam);
        }		

		public override void dispose()
		{
			m_mapClosuersDelay = null;
			assistants.manager.EnterFrame.Instance.remove(_doCallLater);
			// Removes the singleton entry only when this object is the registered one.
			if(mvcCharge.isCustomSingleton(this))
                mvcCharge.removeCustomSingleton(this);
			base.dispose();
		}
	}
}
