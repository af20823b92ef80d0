/*
 * Queues floating battle-text popups and releases them one at a time onto this object's display
 * container, driven by a timer, so several texts that arrive together appear staggered instead of
 * on top of each other. add clones the template, gives the clone its data, enqueues it and starts
 * the timer. Each tick dequeues one popup, attaches it at y 40 and starts its tweens. The first
 * tick that finds the queue empty stops the timer.
 */
using teltabex.assistant.manager;
using System.Collections.Generic;
using UnityEngine;

namespace game.modules.battle.views.comps
{
    public class BattleFightHertTextManager : MonoBehaviour
    {

        private WTimer m_popupTimer = null;
        private Queue<BattleFightPopUpText> m_popUpTextQueue = null;
        private teltabex.display.DisplayObject m_container = null;
        public BattleFightPopUpText txtTemp;

        private void Awake()
        {
            m_container = gameObject.GetComponent<teltabex.display.DisplayObject>();
            WTimerCallBack callback = new WTimerCallBack();
            callback.onRunning = _popRunning;
            m_popupTimer = new WTimer(100, 0, true, callback);
        }

        public void add(BattleFightPopUpTextVO vo)
        {
            BattleFightPopUpText txt = Instantiate(txtTemp) as BattleFightPopUpText;
            txt.setData(vo);
            if (m_popUpTextQueue == null)
            {
                m_popUpTextQueue = new Queue<BattleFightPopUpText>();
            }
            m_popUpTextQueue.Enqueue(txt);
            // start is called on every add, whether or not the timer is already running; only the
            // empty-queue tick in _popRunning stops it.
            m_popupTimer.start();
        }

        private void _popRunning(object para)
        {
            if (m_popUpTextQueue != null && m_popUpTextQueue.Count > 0)
            {
                BattleFightPopUpText txt = m_popUpTextQueue.Dequeue();
                m_container.addChild(txt);
                txt.y = 40;
                txt.doTween();
            }
            else
            {
                m_popupTimer.stop();
            }
        }


        /// <summary>
        /// Popups still waiting in the queue when this runs are never attached or tweened.
        /// </summary>
        public void dispose()
        {
            if (m_popupTimer != null)
            {
                m_popupTimer.dispose();
                m_popupTimer = null;
            }
            m_popUpTextQueue = null;
        }

    }
}
