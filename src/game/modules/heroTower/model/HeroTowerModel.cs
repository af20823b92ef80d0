/*
 * Keeps the player's tower state (current floor, highest floor that can be fought, coins, reset
 * counts, reward flag) and the ranking list, filled only from server replies. Each public request
 * sends a message with the role id, and _initModel registers a handler under the same id. Handlers
 * run only on a "TRUE" result: they copy the fields, then notify bound views through
 * updateBinding. On failure they show the server's ResultMsg. Fast fight and reward success do not
 * read state from their reply; they re-request the full tower data instead. Reset and reward
 * success also end the battle state through finishFight.
 */
using game.common.model;
using game.modules.battle.model;
using game.modules.battle.model.vo;
using game.service.data;
using game.service.socket;
using System.Collections.Generic;
using UnityEngine;
using teltabex.assistants.ui;
using teltabex.mvc;
using game.service;
using game.modules.mainModule.model;
using game.common;
using game.modules.config.models;
using game.modules.config.models.dbvo;

namespace game.modules.heroTower.model
{
    public class HeroTowerModel : WGameModel
    {
        /// <summary>
        /// Supplies roleId for every outgoing request, so it must be fetched in _initModel before
        /// any request method runs.
        /// </summary>
        private MainModel mMainModel;
        
        public int CurrentTowerLayer;   // 当前位于哪一层
        public int MaxCanFightTowerLayer;   // 当前最大可挑战的层数
        /// <summary>
        /// Set once in _initModel as the number of rows in the floor config collection, not from
        /// the server.
        /// </summary>
        public int MaxTowerLayer;   // 最大层数
        public int TowerCoin;   // 当前拥有大侠币数量
        public int TowerResetTimes; // 剩余重置次数
        public int TowerResetFreeTimes; // 剩余免费重置次数
        public List<StrucRoleFighTowerInfo> towerRank;  // 排行榜
        /// <summary>
        /// True only when the server flag equals 1; any other value reads as false. While it is
        /// true, startFight and requestFastFight refuse to run.
        /// </summary>
        public bool HasGetReward;   // 上次挑战时是否领取了累积奖励 0:未领取 1:已领取
        private CFightTowerDBModel cModel;

        public HeroTowerModel()
        {
        }

        protected override void _initModel()
        {
            base._initModel();
            // The config model must be fetched before its row count is read into MaxTowerLayer.
            cModel = mvcCharge.fetchModel<CFightTowerDBModel>();
            MaxTowerLayer = cModel.getCollection().Count;
            mMainModel = mvcCharge.fetchModel<MainModel>();
            // Ids 4508, 3702, 4512, 4513 and 4514 match the ids their request methods send. Id 117
            // has no request here, so its handler only reacts to coin updates the server sends.
            addSocketCallBack(4508, _MsgGetFightTowerResult);
            addSocketCallBack(117, _MsgSyncTowerCoinResult);
            addSocketCallBack(3702, _onTowerRank);
            addSocketCallBack(4512, _onResetTower);
            addSocketCallBack(4513, _onGetReward);
            addSocketCallBack(4514, _onFastFight);
        }

//{SLOT_BEGIN_TOWER_RESET
        public void requestReset()
        {
            MsgResetFightTowerData d = new MsgResetFightTowerData();            
            d.CharacterId = mMainModel.roleId;
            sendSocket(4512, d);
        }

        /// <summary>
        /// A successful reset overwrites the same six fields as the data reply, then leaves the
        /// battle through finishFight.
        /// </summary>
        private void _onResetTower(SocketReceivedCommandCell cell)
        {
            MsgResetFightTowerResult d = cell.getData<MsgResetFightTowerResult>();

            if (d.Result == "TRUE")
            {
                // 重置挑战塔
                CurrentTowerLayer = d.TowerLayer;
                MaxCanFightTowerLayer = d.TowerMaxLayer;
                TowerCoin = d.TowerCoin;
                TowerResetFreeTimes = d.TowerResetFreeTimes;
                TowerResetTimes = d.TowerResetTimes;
                HasGetReward = d.TowerGetRewardFlg == 1;
                // Views bind only the "CurrentTowerLayer" key, so this single notification also
                // covers coins, reset counts and the reward flag changed above.
                updateBinding("CurrentTowerLayer");
                PopUpTextManager.getInstance().add("重置完成");
                finishFight();
            }
            else 
            {
                PopUpTextManager.getInstance().add(d.ResultMsg);
            } 
        }
//SLOT_END}
//{SLOT_BEGIN_TOWER_MODEL_DATA

        public void request_MsgGetFightTowerData()
        {
            MsgGetFightTowerData d = new MsgGetFightTowerData();
            d.CharacterId = mMainModel.roleId;
            sendSocket(4508, d);
        }

        /// <summary>
        /// This is the main state refresh; request_MsgGetFightTowerData also calls it after fast
        /// fight and reward succeed.
        /// </summary>
        private void _MsgGetFightTowerResult(SocketReceivedCommandCell cell)
        {
            MsgGetFightTowerResult result = cell.getData<MsgGetFightTowerResult>();
            if (result.Result == "TRUE")
            {
                // 更新武神塔数据
                CurrentTowerLayer = result.TowerLayer;
                MaxCanFightTowerLayer = result.TowerMaxLayer;
                TowerCoin = result.TowerCoin;
                TowerResetFreeTimes = result.TowerResetFreeTimes;
                TowerResetTimes = result.TowerResetTimes;
                HasGetReward = result.TowerGetRewardFlg == 1;
                updateBinding("CurrentTowerLayer");
            }
            else
            {
                PopUpTextManager.getInstance().add(result.ResultMsg);
            }
        }
//SLOT_END}

//{SLOT_BEGIN_TOWER_FAST

        public void requestFastFight()
        {
            // 小于2层时不可用快速战斗
            if (CurrentTowerLayer == 1 && MaxCanFightTowerLayer == 1)
            {
                PopUpTextManager.getInstance().add("1层不可用快速战斗");
                return;
            }

            // 已领奖励后不可用快速战斗
            if (HasGetReward)
            {
                PopUpTextManager.getInstance().add("请重置后使用此功能！");
                return;
            }

            // 已达峰值不可用快速战斗
            if (CurrentTowerLayer >= MaxCanFightTowerLayer)
            {
                PopUpTextManager.getInstance().add("已达最大层，不能快速战斗！");
                return;
            }

            // The request is sent only if all three checks pass. For example, current 3 with max 7
            // sends; current 7 with max 7 is blocked; current 1 with max 1 is caught by the first
            // check.
            MsgMopUpFightTowerData d = new MsgMopUpFightTowerData();
            d.CharacterId = mMainModel.roleId;
            sendSocket(4514, d);
        }

        /// <summary>
        /// The mop-up reply's own fields are ignored; on success the whole state is re-fetched, and
        /// the view refreshes when that reply arrives.
        /// </summary>
        private void _onFastFight(SocketReceivedCommandCell cell)
        {
            MsgMopUpFightTowerResult result = cell.getData<MsgMopUpFightTowerResult>();
            if (result.Result == "TRUE")
            {
                request_MsgGetFightTowerData();
            }
            else
            {
                PopUpTextManager.getInstance().add(result.ResultMsg);
            }
        }
//SLOT_END}
//{SLOT_BEGIN_TOWER_REWARD

        public void requestGetReward()
        {
            MsgGetFightTowerReWardData d = new MsgGetFightTowerReWardData();
            d.CharacterId = mMainModel.roleId;
            sendSocket(4513, d);
        }

        /// <summary>
        /// The flag is set from this reply, and the full state is still re-requested so floor and
        /// counts follow.
        /// </summary>
        private void _onGetReward(SocketReceivedCommandCell cell)
        {
            MsgGetFightTowerReWardResult result = cell.getData<MsgGetFightTowerReWardResult>();
            if (result.Result == "TRUE")
            {
                // 领取成功
                PopUpTextManager.getInstance().add("领取成功!!");
                // 更新数据
                HasGetReward = result.TowerGetRewardFlg == 1;
                request_MsgGetFightTowerData();
                finishFight();
            }
            else
            {
                PopUpTextManager.getInstance().add(result.ResultMsg);
            }
        }
//SLOT_END}
//{SLOT_BEGIN_SYNC_TOWER
        private void _MsgSyncTowerCoinResult(SocketReceivedCommandCell cell)
        {
            // Only TowerCoin changes, and no binding fires, so views show the new amount only on
            // their next refresh.
            MsgSyncTowerCoinResult result = cell.getData<MsgSyncTowerCoinResult>();
            if (result.Result == "TRUE")
            {
                TowerCoin = result.TowerCoin;
            }
        }
//SLOT_END}
//{SLOT_BEGIN_TOWER_RANK

        public void requestTowerRank()
        {
            MsgGetFightTowerRankingData d = new MsgGetFightTowerRankingData();
            d.CharacterId = mMainModel.roleId;
            sendSocket(3702, d);
        }

        private void _onTowerRank(SocketReceivedCommandCell cell)
        {
            // No Result check is made; the list is replaced wholesale and views bound to
            // "towerRank" are notified.
            MsgGetFightTowerRankingResult result = cell.getData<MsgGetFightTowerRankingResult>();
            towerRank = result.Enemys;
            updateBinding("towerRank");
        }
//SLOT_END}
        private void finishFight()
        {
            // Shared by reset and reward success: it turns off hero auto fighting and asks the
            // battle model to switch map with a null argument.
            BattleModel battleModel = mvcCharge.fetchModel<BattleModel>();
            battleModel.heroAutoFighting = false; ;
            battleModel.requestSwitchMap(null);
        }
//{SLOT_BEGIN_TOWER_FIGHT
        public void startFight()
        {
            // Once the cumulative reward is taken, a new fight needs a reset first.
            if (HasGetReward)
            {
                PopUpTextManager.getInstance().add("请重置后使用此功能！");
                return;
            }
            CFightTowerDBModel cModel =mvcCharge.fetchModel<CFightTowerDBModel>();
            // CurrentTowerLayer is the config key, so the fight always uses the current floor's
            // mapId to build the battle map.
            CFightTowerVO vo = cModel.getCFightTowerVO(CurrentTowerLayer);
            StartMapBattleVO startBattleVO = new StartMapBattleVO();
            BattleMapVO battleMapVO = new BattleMapVO();
            battleMapVO.mapVO = mvcCharge.fetchModel<CMapDBModel>().getCMapVO(vo.mapId);
            startBattleVO.battleMap = battleMapVO;
            startBattleVO.battleType = 6;
            sendCommand<game.modules.map.commands.StartMapBattleCommand>(startBattleVO);
        }

//SLOT_END}
    }
}
