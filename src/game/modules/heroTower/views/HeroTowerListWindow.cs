/*
 * Ranking window: on wake it binds to the model's "towerRank" key and sends the rank request. When
 * the reply arrives, the bound handler pushes the list into the dynamic list. dispose removes the
 * binding so the model stops calling into a disposed window.
 */
using UnityEngine;
using teltabex.assistants.ui.comps;
using teltabex.mvc;
using game.common;
using game.common.model;
using game.modules.heroTower.model;

namespace game.modules.heroTower.views
{
    public class HeroTowerListWindow : WWindow
    {
        //{SLOT_BEGIN_DEFINITIONS
        public WDynamicList mAIList;
        //SLOT_END}
        private HeroTowerModel _heroModel;


        protected override void Awake()
        {
            base.Awake();
            mAIList.setArrangeMethod(-180, true);
            _heroModel = mvcCharge.fetchModel<HeroTowerModel>();
            // The binding is added before the request is sent, so the reply cannot arrive before
            // the handler exists.
            _heroModel.addDataBinding(_onListData, "towerRank");
            _heroModel.requestTowerRank();
        }

        void _onListData(object objData)
        {
            // The list is copied to an array on each notification, so later replacement of
            // towerRank does not change the shown source.
            mAIList.setDataSource(_heroModel.towerRank.ToArray());
        }

        public override void dispose()
        {
            _heroModel.removeDataBinding(_onListData, "towerRank");
            _heroModel = null;
            base.dispose();
        }
    }
}
