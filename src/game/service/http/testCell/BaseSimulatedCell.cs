/*
 * Base class for fake communication cells. The constructor schedules _scope after nTestDelay
 * through WTimerManager, passing the request parameter. Subclasses override _scope to build a
 * reply and call _doCallBack, which runs the callback and then asks HTTPSevice to remove this
 * cell. _testIOError reports through HTTPSevice.onError instead. retry schedules _scope again with
 * the saved delay and parameter.
 */
using game.common.service.data;
using teltabex.assistant.manager;
using teltabex.assistants.ui;
using teltabex.assistants.manager;

namespace game.service.http.testCell
{
    public class BaseSimulatedCell : ICommunicationCell
    {

        /** 回调 */
        private object m_objParam;
        private uint m_nDelay;
        protected HTTPSevice.HTTPCallBackDelegate m_callBack;
        protected string m_strCmd;
        private string m_loadingType;
        public BaseSimulatedCell(string cmd, object param, HTTPSevice.HTTPCallBackDelegate callBack, string loading, uint nTestDelay = 1000)
        {
            m_loadingType = loading;
            m_callBack = callBack;
            m_strCmd = cmd;
            m_objParam = param;
            m_nDelay = nTestDelay;

            WTimerManager.Instance.addTimeout(_scope, nTestDelay, param);
        }

        public string loadingType
        {
            get { return m_loadingType; }
        }

        /// <summary>
        /// The base does nothing, so a subclass must call _doCallBack or _testIOError for the
        /// service to hear back.
        /// </summary>
        protected virtual void _scope(object param)
        {
        }
        protected virtual void _doCallBack(object objData)
        {
            if (m_callBack != null)
            {
                m_callBack(objData);
            }

            //把自己删除
            HTTPSevice.Instance.onUrlCallBack(this);
        }
        protected void _testIOError()
        {
            HTTPSevice.Instance.onError(this);
        }

        public void retry()
        {
            WTimerManager.Instance.addTimeout(_scope, m_nDelay, m_objParam);
        }
        public void dispose()
        {
            m_callBack = null;
            m_strCmd = null;
            m_objParam = null;
        }
    }
}
