/*
 * Shows an arena ranking list. Each show sends a ranking request to the arena model with the
 * arguments 1 and 10. Refresh takes the reply, sorts its entries with the model's rank comparer
 * and hands them to the dynamic list as an array.
 */
using UnityEngine;
using teltabex.mvc;
using teltabex.display;
using game.modules.roleModule.model;
using game.service.data;
using game.common.utils;
using teltabex;
using teltabex.commands;
using game.modules.palaistra.views.comp;
using game.modules.palaistra.model;
using game.modules.config.models;
using game.modules.config.models.dbvo;
using game.modules.loginModule.commands;
using game.common.vo;
using game.modules.mainModule.model;
using teltabex.assistants.ui;
using game.modules.bag.model;
using game.modules.config.models;
using System.Collections.Generic;
using teltabex.assistants.ui.comps;
using game.modules.bag.model.vo;
using game.modules.bag.model;
using game.modules.roleModule.commands;
using game.common.enums;
using game.modules.bag.model.vo;


namespace game.modules.palaistra.views
{
    /// <summary>
    /// 竞技场UI
    /// </summary>
    public class PalaistraListWindow : WWindow
    {

		WDynamicList mAIList;

        PalaistraModel mPalaistraModel;

        public PalaistraListWindow()
        {

        }

        protected override void Awake()
        {
            base.Awake();
            
            mPalaistraModel = mvcCharge.fetchModel<PalaistraModel>();

            // The list is found by the child name "AIList", so the prefab must keep that name.
            mAIList = getChildComponentByName<WDynamicList>("AIList");

            mAIList.setArrangeMethod(-180, true);
        }

        public override void show(object param = null)
        {
            base.show(param);
			mPalaistraModel.request_MsgGetAthleticRankingInfoData(1, 10);
        }

        public void Refresh(object Param)
        {
            // Any other param type gives null here, and the next line throws. Enemys is sorted in
            // place, so the result object itself is reordered before the list gets a copy as an
            // array.
            MsgGetAthleticRankingInfoResult resultData = Param as MsgGetAthleticRankingInfoResult;
            List<StrucRoleAthleticRankingInfo> pRank = resultData.Enemys;
            pRank.Sort(mPalaistraModel._sortOnRank);
            mAIList.setDataSource(pRank.ToArray());
        }
    }

}
