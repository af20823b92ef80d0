/*
 * Shows one difficulty row of a dragon city stage: its suggested fight power and its reward list.
 * The window passes stage config through refresh, and the row's list index picks which of the
 * three difficulty fields to show. The attack button starts a fight with that index as the
 * difficulty.
 */
using game.common.utils;
using game.modules.bag.model.vo;
using game.modules.config.models.dbvo;
using game.modules.dragonCity.models;
using game.modules.mainModule.model;
using System;
using UnityEngine;
using teltabex.assistants.ui;
using teltabex.assistants.ui.comps;
using teltabex.display;
using teltabex.mvc;

namespace game.modules.dragonCity.views.comps
{
    public class DragonStageItemCell : WListItem
    {
        public UILabel fightPower;
        public UILabel reward;

        /// <summary>
        /// Set only by refresh, so attacking needs a refresh call before it.
        /// </summary>
        private CTeamFightVO infoData;

        public DragonStageItemCell()
        {
        }

        protected override void Start()
        {
            base.Start();
            addClickListener(getChildObjectByName("bnAttack"), _onAttack);
        }

        private void _onAttack(GameObject go)
        {
            // Sends the row index as the difficulty and the config's stageID as the map id.
            mvcCharge.fetchModel<DragonCityModel>().startFight(indexOfList, infoData.stageID);
        }

        protected override void _updateUI(object objParam)
        {
            base._updateUI(objParam);
            // 这里的数据在refresh时才确定
        }

        public void refresh(CTeamFightVO info)
        {
            // A null config leaves the row unchanged.
            if (info == null) {
                return;
            }
            infoData = info;
            // Indexes 0, 1 and 2 map to the fields numbered 1 to 3; any other index keeps the
            // config but leaves the labels unchanged.
            switch (indexOfList) {
                case 0:
                    fightPower.text = info.suggestFight1 + "";
                    _showReward(info.reward1);
                    break;
                case 1:
                    fightPower.text = info.suggestFight2 + "";
                    _showReward(info.reward2);
                    break;
                case 2:
                    fightPower.text = info.suggestFight3 + "";
                    _showReward(info.reward3);
                    break;
            }
        }

        private void _showReward(string rwd)
        {
            // Each "|" starts a new line, so "a|b" shows as two lines.
            string rwdStr = rwd.Replace("|", "\n");
            reward.text = rwdStr;
        }
    }
}
