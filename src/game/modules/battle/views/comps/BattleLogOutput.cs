/*
 * Shows the tail of the battle log in a text list. showLog clears the list, copies the last
 * m_nMaxMsgs entries from the battle controller's log in their original order, and scrolls to the
 * end. Start registers this component as a custom singleton, and dispose unregisters it.
 */
using game.modules.battle.model;
using System;
using System.Collections.Generic;
using teltabex.mvc;

namespace game.modules.battle.views.comps
{
    public class BattleLogOutput : WComponent
    {
        public UILabel txtMsg;
        public UITextList txtList;

        /// <summary>
        /// -1 means layout has not run yet. showLog calls layout on first use, which sets the limit
        /// to 10.
        /// </summary>
        private int m_nMaxMsgs = -1;
        protected override void Start()
        {
            base.Start();
            regesterAsCustomSingleton();
        }

        public void showLog()
        {
            if (m_nMaxMsgs < 1)
            {
                layout();
            }

            txtList.Clear();

            List<string> allLogs = scripts.BattleControl.Instance.getAllLog();

            int end = allLogs.Count;
            // Example: with 25 log entries and a limit of 10, entries 15 to 24 are added. With
            // fewer than 10 entries, copying starts at 0.
            for (int i = Math.Max(0, end - m_nMaxMsgs); i < end; i++)
            {
                txtList.Add(allLogs[i]);
            }
            txtList.scrollValue = 1;
        }

        public void layout()
        {
            m_nMaxMsgs = 10;
        }

        public override void dispose()
        {
            unregisterAsCustomSingleton();
            base.dispose();
        }

    }
}
