/*
 * Main dragon city window. On show it hides stage tabs by role level, binds to the model's three
 * result keys and requests fight info and members. Tab changes set the model's stageID. A deferred
 * refresh then passes that stage's config to every stage cell, and each cell picks its own
 * difficulty row. Replies refresh the member list and the remaining-fights label, and dispose
 * removes the same bindings.
 */
using game.common.consts;
using game.common.utils;
using game.modules.config.models;
using game.modules.config.models.dbvo;
using game.modules.dragonCity.models;
using game.modules.dragonCity.views.comps;
using game.modules.loginModule.commands;
using game.modules.mainModule.model;
using UnityEngine;
using teltabex.display;
using teltabex.mvc;

namespace game.modules.dragonCity.views
{
    public class DragonCityWindow : WExclusionaryWindow
    {
        public UILabel fightCount;
        public teltabex.assistants.ui.comps.WList listStage;
        public teltabex.assistants.ui.comps.WDynamicList listMember;

        public UIToggle tabItem1;
        public UIToggle tabItem2;
        public UIToggle tabItem3;

        private DragonCityModel m_dcModel;

        public DragonCityWindow()
        {
        }

        public override void show(object param = null)
        {
            // _layout runs on every show, before the data requests, so tab visibility depends only
            // on the current role level.
            base.show(param);
            _layout();
            m_dcModel = mvcCharge.fetchModel<DragonCityModel>();
            m_dcModel.addDataBinding(_onInfo, "DragonCityInfo");
            m_dcModel.addDataBinding(_onMember, "DragonCityMember");
            m_dcModel.addDataBinding(_onInfoReset, "ResetBackInfo");
            listMember.setArrangeMethod(280, false);
            // Binding before requesting ensures the replies reach _onInfo and _onMember.
            m_dcModel.requestTeamFightInfo();

            // Only tabs 1 and 2 get the change handler. When neither is on, onChange picks stage
            // 3.
            EventDelegate.Add(tabItem1.onChange, onChange);
            EventDelegate.Add(tabItem2.onChange, onChange);
        }

        public override void dispose()
        {
            // Unbinds the same three handlers before the model reference is cleared.
            m_dcModel.removeDataBinding(_onInfo, "DragonCityInfo");
            m_dcModel.removeDataBinding(_onMember, "DragonCityMember");
            m_dcModel.removeDataBinding(_onInfoReset, "ResetBackInfo");
            m_dcModel = null;
            base.dispose();
        }

        private void _layout() 
        {
            int level = mvcCharge.fetchModel<MainModel>().roleInfo.Level;
            // Level 60, for example, hides only tab 3, and levels below 50 show tab 1 alone.
            if (level < 50) {
                getChildByName("tabItem2").visible = false;
                getChildByName("tabItem3").visible = false;
            } else if (level < 75) {
                getChildByName("tabItem3").visible = false;
            }
        }

        private void onChange()
        {
            if (tabItem1.value)
            {
                m_dcModel.stageID = 1;
            }
            else if (tabItem2.value)
            {
                m_dcModel.stageID = 2;
            }
            else
            {
                m_dcModel.stageID = 3;
            }
            // The item refresh is deferred rather than run inside the toggle callback.
            _callLater(_refreshAllItems, null);
        }

        private void _refreshAllItems(object param)
        {
            CTeamFightDBModel dbModel = mvcCharge.fetchModel<CTeamFightDBModel>();
            // Every stage cell gets the same stage config; each cell chooses its row by its own
            // list index.
            CTeamFightVO data = dbModel.getCTeamFightVO(m_dcModel.stageID);
            // The cast assumes listStage holds only DragonStageItemCell items.
            foreach (comps.DragonStageItemCell cell in listStage.items)
            {
                cell.refresh(data);
            }
        }

        private void _onMember(object objData)
        {
            // Member rows are rebuilt from the latest member reply's Teams.
            listMember.setDataSource(m_dcModel.DragonCityMember.Teams.ToArray());
        }

        private void _onInfo(object objData)
        {
            _refreshView(false);
        }

        private void _onInfoReset(object objData)
        {
            _refreshView(true);
        }

        /// <summary>
        /// After a reset the count comes from the reset reply, which also matches the copy made
        /// into DragonCityInfo.
        /// </summary>
        private void _refreshView(bool reset)
        {
            if (reset)
            {
                fightCount.text = "今天还剩余的挑战次数：" + m_dcModel.ResetBackInfo.TeamFightResidue;
            }
            else
            {
                fightCount.text = "今天还剩余的挑战次数：" + m_dcModel.DragonCityInfo.TeamFightResidue;
            }
        }

        public override void onTargetClick(DisplayObject objTarget)
        {
            base.onTargetClick(objTarget);

            switch (objTarget.name) {
                case "bnHelp":
                    this.sendCommand<ShowHelpWindowCommand>(10015);
                    break;
                case "bnRefresh":
                    // Refreshing members also clears the teammate selection in the model when the
                    // reply succeeds.
                    m_dcModel.requestRefreshTeam();
                    break;
            }
        }
    }
}
