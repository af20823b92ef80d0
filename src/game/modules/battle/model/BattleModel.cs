/*
 * Keeps the client's battle state and exchanges it with the server. At init it registers socket
 * handlers. Each request sends CharacterId, and each reply is stored in a public field that views
 * read once updateBinding fires. The pending fight lives in m_nextMap: requestSwitchMap sets it
 * with a tip text, requestBattle turns it into a MsgFightData, and _onBattleReceived clears or
 * keeps it before passing the result to PlayBattleCommand. Map lists are split once from
 * CMapDBModel, while unlocked progress comes from MAP_INFO replies. World boss, hero tower, battle
 * events, auto-fight settings and boss tickets follow the same request, reply and store pattern.
 */
using game.modules.battle.commands;
using game.modules.battle.model.vo;
using game.modules.battle.views.scripts;
using game.modules.bag.model;
using game.modules.config.models;
using game.modules.config.models.dbvo;
using game.modules.heroTower.model;
using game.modules.mainModule.model;
using game.modules.map.commands;
using game.service;
using game.service.data;
using game.service.protocols;
using game.service.socket;
using System.Collections.Generic;
using teltabex.assistants.ui;
using teltabex.mvc;
using game.common.model;
using game.common.vo;

namespace game.modules.battle.model
{
    public class BattleModel : WGameModel
    {
        /// <summary>
        /// Fight queued by requestUseBossItem; _onUseBossItem starts it on success and clears it on
        /// either reply, so a later reply cannot reuse it.
        /// </summary>
        private StartMapBattleVO m_voStartForBossTicket;
        /// <summary>
        /// Set after a won NORMAL_BOSS fight; while true requestMapInfo sends nothing, until
        /// unlockMapInfo clears it and sends the request itself.
        /// </summary>
        private bool m_bNeedLockMapInfo;
        /// <summary>
        /// Kept from requestEnterWorldBoss so the ENTER_WORLD_BOSS reply can queue it as the next
        /// fight.
        /// </summary>
        private StartMapBattleVO WorldBossVO;
        public MsgSyncWorldBossStatusResult SyncWorldBossStatus;
        public MsgWorldBossCheerResult WorldBossCheer;
        public MsgGetWorldBossTopTenResult WorldBossTopTen = null;
        public MsgGetWorldBossInfoResult WorldBossInfoData = null;
        public bool WorldBossQuitting = false;
        public int ghostTotal = 0;
        /// <summary>
        /// Last MAP_INFO reply; isMapOpen and getMaps read GuanQiaMaxId from it, so they need a
        /// reply to have arrived first.
        /// </summary>
        public MsgGuanQiaResult mapsInfo;
        private MainModel m_mainModel;
        private CBattleTimeDBModel m_battleTimeDB;
        /// <summary>
        /// Chapter of the highest unlocked map, set in _onMapInfoReceived; isCampainOpen compares
        /// against it.
        /// </summary>
        public int campaginId;
        /// <summary>
        /// Tip for the upcoming fight; null means no special fight is announced.
        /// </summary>
        public string nextMapTip;
        public CMapDBModel mapDB;
        /// <summary>
        /// Filled once by _initMapsData: ids below 5100001 go here, all others go to m_allAdvMaps.
        /// </summary>
        private List<CMapVO> m_allNormalMaps;
        private List<CMapVO> m_allAdvMaps;

        /// <summary>
        /// Current normal map, set from GameLevel at init and later by battle and map-info replies.
        /// </summary>
        public CMapVO pveMapVO;
        public CMapVO heroMapVO;

        public bool heroAutoFighting = false;
        public CMapVO DragonMapVO ;
        //返回的副本名字
        public string DragonMapName ;

        /// <summary>
        /// Pending fight read by requestBattle; when null, no type-specific fields are added to the
        /// fight request.
        /// </summary>
        private StartMapBattleVO m_nextMap;
        public MsgEventsInfoResult eventInfo;
        public MsgEventsBuffResult eventBuffInfo;
        public MsgEventsResult eventOpenData;
        public MsgSyncFightInfoResult SyncFightInfo;

        private int CharacterId;
        /// <summary>
        /// Hero tower layer mirrored from HeroTowerModel by _onHeroLayerUpdate and raised locally
        /// after each tower win.
        /// </summary>
        private int m_CurrentHeroLayer;
        /// <summary>
        /// Layer the last finished tower fight was on, recorded before the local increment.
        /// </summary>
        public int heroTowerLayerOnFighting;
        /// <summary>
        /// FightType of the last request sent by requestBattle.
        /// </summary>
        private int m_nCurrentBattleType;
        public int battleType
        {
            get
            {
                return m_nCurrentBattleType;
            }
        }

        /// <summary>
        /// Order matters here: MainModel is fetched before CharacterId and _initMapsData read
        /// roleInfo from it, and the battle-time table is cached for getWaittingTime.
        /// </summary>
        protected override void _initModel()
        {
            base._initModel();
            m_mainModel = mvcCharge.fetchModel<MainModel>();
            m_battleTimeDB = mvcCharge.fetchModel<CBattleTimeDBModel>();
            CharacterId = m_mainModel.roleInfo.CharacterId;
            _initMapsData();
            addSocketCallBack(SocketCommands.MAP_INFO, _onMapInfoReceived);
            addSocketCallBack(SocketCommands.BATTLE_RESULT, _onBattleReceived);
            addSocketCallBack(SocketCommands.FAST_FIGHT_REPORT, _onFightReport);
            //自动战斗设置
            addSocketCallBack(SocketCommands.GET_BATTLE_SETTING, _onBattleSettingReport);
            addSocketCallBack(SocketCommands.BATTLE_EVENT_INFO, _onBattleEventInfo);
            addSocketCallBack(SocketCommands.BATTLE_EVENT_RECIVE, _onGetedBattleEvent);
            addSocketCallBack(SocketCommands.BATTLE_EVENT_BUFF, _onReciveBattleEventBuff);
            addSocketCallBack(SocketCommands.BATTLE_SUM_INFO, _onSyncBattleInfo);
            addSocketCallBack(SocketCommands.SET_BATTLE_SETTING, BattleSettingCommitResult);
            addSocketCallBack(SocketCommands.USE_BOSS_ITEM, _onUseBossItem);
            //world boss related
            addSocketCallBack(SocketCommands.ENTER_WORLD_BOSS, _onEnterWorldBoss);
            addSocketCallBack(SocketCommands.SYNC_WORLD_BOSS_STATUS, _onWorldBossSync);
            addSocketCallBack(SocketCommands.WORLD_BOSS_TOPTEN, _onWorldBossTopTen);
            addSocketCallBack(SocketCommands.GET_WORLD_BOSS_INFO, _onWorldBossInfoResult);
            addSocketCallBack(SocketCommands.WORLD_BOSS_CHEER, _onWorldBossCheerResult);
            addSocketCallBack(SocketCommands.WORLD_BOSS_REVIVE, _onWorldBossReviveResult);
            addSocketCallBack(SocketCommands.WORLD_BOSS_QUIT, _onWorldBossQuitResult);

            //武神塔
            mvcCharge.fetchModel<HeroTowerModel>().addDataBinding(_onHeroLayerUpdate, "CurrentTowerLayer");

        }

        /// <summary>
        /// Runs whenever HeroTowerModel updates CurrentTowerLayer, and overwrites any local
        /// increment made in _onBattleReceived.
        /// </summary>
        void _onHeroLayerUpdate(object objData)
        {
            m_CurrentHeroLayer = mvcCharge.fetchModel<HeroTowerModel>().CurrentTowerLayer;
        }

        public StartMapBattleVO getNextMap()
        {
            return m_nextMap;
        }

        /// <summary>
        /// Reply to requestUseBossItem. On FALSE it shows the server message; otherwise it starts
        /// the queued boss fight.
        /// </summary>
        private void _onUseBossItem(SocketReceivedCommandCell cell)
        {
            MsgAddFightBossTimesResult result = cell.getData<MsgAddFightBossTimesResult>();
            if (result.Result == "FALSE")
            {
                MsgBox.alert(result.ResultMsg, "温馨提示");
                m_voStartForBossTicket = null;
            }
            else
            {
                sendCommand<StartMapBattleCommand>(m_voStartForBossTicket);
                m_voStartForBossTicket = null;
            }
        }
        /// <summary>
        /// Sorts every map in the config collection by id. It then selects the map for the role's
        /// GameLevel and asks the server for progress.
        /// </summary>
        private void _initMapsData()
        {
            mapDB = mvcCharge.fetchModel<CMapDBModel>();
            m_allNormalMaps = new List<CMapVO>();
            m_allAdvMaps = new List<CMapVO>();
            Dictionary<int, ObjectVO> datas = mapDB.getCollection();
            foreach (KeyValuePair<int, ObjectVO> kvp in datas)
            {
                CMapVO c = (CMapVO)(object)kvp.Value;
                if (c.id < 5100001)
                {
                    m_allNormalMaps.Add(c);
                }
                else
                {
                    m_allAdvMaps.Add(c);
                }
            }
            // setCurrentMapId ignores ids with no map, so pveMapVO stays null in that case until a
            // MAP_INFO reply sets it.
            setCurrentMapId(m_mainModel.roleInfo.GameLevel);
            requestMapInfo();
        }
        public void setCurrentMapId(int id)
        {
            CMapVO mapVO = mapDB.getCMapVO(id);
            if (mapVO != null)
            {
                pveMapVO = mapVO;
            }
        }
        /// <summary>
        /// A map counts as open when its id is at most the highest unlocked id, e.g. with a maximum
        /// of 1005, id 1003 is open and 1006 is not.
        /// </summary>
        public bool isMapOpen(int id)
        {
            return id <= mapsInfo.GuanQiaMaxId;
        }
        /// <summary>
        /// Records vo as the pending fight and builds its tip; passing null clears the pending
        /// fight. Only a NORMAL map is reported to the server at once, with SWITCH_MAP. The other
        /// types just set fields that requestBattle and the views read later.
        /// </summary>
        public void requestSwitchMap(StartMapBattleVO vo)
        {
            m_nextMap = vo;
            if (vo == null)
            {
                nextMapTip = "下一场回到普通关卡";
                return;
            }
            switch (vo.battleType)
            {
                case BattleType.NORMAL:
                    nextMapTip = "下一场更换关卡:" + vo.battleMap.mapVO.name;
                    CMapVO c = vo.battleMap.mapVO;
                    MsgSetFightSceneData sceneData = new MsgSetFightSceneData();
                    sceneData.CharacterId = m_mainModel.roleId;
                    sceneData.SeceneId = c.chapterId;
                    sceneData.GuanQiaId = c.id;
                    sendSocket(SocketCommands.SWITCH_MAP, sceneData);
                    break;
                case BattleType.NORMAL_BOSS:
                    nextMapTip = "下一场挑战BOSS:" + vo.battleMap.mapVO.name + "【" + vo.battleMap.mapVO.bossName + "】";
                    break;
                case BattleType.ARENA:
                    nextMapTip = "下一场挑战竞技场对手:【" + vo.arenaTarget.Enemy.RoleName + "】";
                    break;
                case BattleType.WORLD_BOSS:
                    nextMapTip = "下一场挑战世界BOSS";
                    break;
                case BattleType.HEROTOWER:
                    // Uses the layer mirrored from HeroTowerModel, not a value carried in vo.
                    nextMapTip = "下一场挑战武神塔:【第" + m_CurrentHeroLayer + "层】";
                    heroMapVO = vo.battleMap.mapVO;
                    break;
                // Difficulty 0, 1 or 2 picks a suffix; any other value leaves DragonMapName as it
                // was before.
                case BattleType.TEAMFIGHT:

                    DragonMapVO = m_nextMap.battleMap.mapVO;
                    switch (vo.teamDifficulty)
                    {
                        case 0:
                            DragonMapName = DragonMapVO.name + "-青铜级";
                            break;
                        case 1:
                            DragonMapName = DragonMapVO.name + "-白银级";
                            break;
                        case 2:
                            DragonMapName = DragonMapVO.name + "-黄金级";
                            break;
                    }
                    nextMapTip = "下一场组队战:【" + DragonMapName + "】";
                    break;
                default:
                    break;
            }
        }
        /// <summary>
        /// Releases the lock set after a boss win and fetches map progress right away; does nothing
        /// when no lock is held.
        /// </summary>
        public void unlockMapInfo()
        {
            if (!m_bNeedLockMapInfo)
            {
                return;
            }
            m_bNeedLockMapInfo = false;
            requestMapInfo();
        }
        /// <summary>
        /// Skipped silently while the lock set after a boss win is held.
        /// </summary>
        public void requestMapInfo()
        {
            if (m_bNeedLockMapInfo)
            {
                return;
            }
            //发包
            MsgGuanQiaData guanQiaData = new MsgGuanQiaData();
            guanQiaData.CharacterId = CharacterId;
            sendSocket(SocketCommands.MAP_INFO, guanQiaData);
        }
        /// <summary>
        /// Replaces mapsInfo, sets the current map from GuanQiaId and the open chapter from
        /// GuanQiaMaxId, then notifies bindings on mapsInfo.
        /// </summary>
        private void _onMapInfoReceived(SocketReceivedCommandCell cell)
        {
            mapsInfo = cell.getData<MsgGuanQiaResult>();
            //设置当前关卡
            pveMapVO = mapDB.getCMapVO(mapsInfo.GuanQiaId);
            //当前最大副本章节
            CMapVO vo = mapDB.getCMapVO(mapsInfo.GuanQiaMaxId);
            campaginId = vo.chapterId;
            updateBinding("mapsInfo");
        }
        /// <summary>
        /// Builds the normal maps of one chapter in list order and marks each as open when its id
        /// is at most GuanQiaMaxId. lastOpenIndex is the open count minus one: three open maps out
        /// of five give 2, and none gives -1. Maps in m_allAdvMaps are never included.
        /// </summary>
        public List<BattleMapVO> getMaps(int nCampaignId, out int lastOpenIndex)
        {
            int nLastOpenIndex = -1;
            List<CMapVO> maps = m_allNormalMaps;
            List<BattleMapVO> retMaps = new List<BattleMapVO>();
            int nOpenID = mapsInfo.GuanQiaMaxId;
            foreach (CMapVO m in maps)
            {
                if (m.chapterId == nCampaignId)
                {
                    BattleMapVO tmp = new BattleMapVO();
                    tmp.mapVO = m;
                    if (m.id <= nOpenID)
                    {
                        tmp.isOpen = true;
                        nLastOpenIndex++;
                    }
                    else
                    {
                        tmp.isOpen = false;
                    }
                    retMaps.Add(tmp);
                }
            }
            lastOpenIndex = nLastOpenIndex;
            return retMaps;
        }
        /// <summary>
        /// Turns the pending fight into a BATTLE_RESULT request and adds the field each type needs:
        /// the boss map id, the arena rival id, or the team members with stage and difficulty.
        /// Other types, and no pending fight at all, add nothing beyond CharacterId.
        /// </summary>
        public void requestBattle()
        {
            MsgFightData data = new MsgFightData();
            data.CharacterId = CharacterId;
            if (m_nextMap != null)
            {
                data.FightType = m_nextMap.battleType;
                switch (m_nextMap.battleType)
                {
                    case BattleType.NORMAL_BOSS:
                        data.BossGuanQia = m_nextMap.battleMap.mapVO.id;
                        break;
                    case BattleType.ARENA:
                        data.RivalId = m_nextMap.arenaTarget.Enemy.Id;
                        break;
                    case BattleType.TEAMFIGHT:
                        data.TeamMember.AddRange(m_nextMap.teamMember);
                        data.TeamFightGuanQia = m_nextMap.teamGuanKa;
                        data.TeamFightDifficulty = m_nextMap.teamDifficulty;
                        break;
                    default:
                        break;
                }
            }
            // Stored before sending, so battleType reports the fight in flight.
            m_nCurrentBattleType = data.FightType;
            this.sendSocket(SocketCommands.BATTLE_RESULT, data);
        }
        /// <summary>
        /// Handles every fight reply. A failed reply drops the pending fight and immediately asks
        /// for a fight again, which then goes out without a pending map. On success it syncs the
        /// level, updates per-type state and decides whether the pending fight stays queued. It
        /// then passes the result to PlayBattleCommand.
        /// </summary>
        private void _onBattleReceived(SocketReceivedCommandCell cell)
        {
            MsgFightResult result = cell.getData<MsgFightResult>();
            //检验战斗结果
            if (result.Result == "FALSE")
            {
                //世界战结束了
                if (m_nextMap != null && m_nextMap.battleType == BattleType.WORLD_BOSS)
                {
                    m_nextMap = null;
                    nextMapTip = null;
                    PopUpTextManager.getInstance().add("世界BOSS战已经结束");
                }
                else
                {
                    // 战斗信息异常
                    PopUpTextManager.getInstance().add("战场数据出错:" + result.ResultInfo);
                    m_nextMap = null;
                    nextMapTip = null;
                    
                }
                //请求正常战斗
                requestBattle();
                return;
            }

            // GuanQia 0 means the reply carries no map change; otherwise GameLevel follows it, and
            // GameMaxLevel only ever rises.
            if (result.GuanQia != 0)
            {
                if (m_mainModel.roleInfo.GameLevel != result.GuanQia)
                {
                    m_mainModel.roleInfo.GameLevel = result.GuanQia;
                    if (m_mainModel.roleInfo.GameMaxLevel < result.GuanQia)
                    {
                        m_mainModel.roleInfo.GameMaxLevel = result.GuanQia;
                    }
                }
                setCurrentMapId(result.GuanQia);
            }

            // Set to false only when a tower fight re-queues itself and writes its own tip.
            bool bResetNextMapTip = true;
            //是否boss强挑模式
            if (m_nextMap != null)
            {
                StartMapBattleVO lastData = m_nextMap;
                //世界BOSS永远存在
                if (m_nextMap.battleType != BattleType.WORLD_BOSS)
                {
                    m_nextMap = null;
                }

                switch (lastData.battleType)
                {
                    case BattleType.NORMAL_BOSS:
                        // The server's remaining boss count replaces the local one whatever the
                        // outcome.
                        m_mainModel.roleInfo.FightBossTimes = result.FightBossTimes;
                        if (result.FResult == MsgFightResult.FightResult.FightSuccess)
                        {
                            // Holds off map-info refreshes after a boss win until unlockMapInfo is
                            // called.
                            m_bNeedLockMapInfo = true;
                        }
                        break;
                    case BattleType.ARENA:
                        break;
                    case BattleType.HEROTOWER:
                        //武神塔
                        //战后
                        heroTowerLayerOnFighting = m_CurrentHeroLayer;
                        if (result.FResult == MsgFightResult.FightResult.FightSuccess)
                        {
                            //更新层数
                            m_CurrentHeroLayer++;
                            //超过最大层

                            if (m_CurrentHeroLayer > mvcCharge.fetchModel<HeroTowerModel>().MaxTowerLayer)
                            {
                                // Past the top layer the tower run ends and normal fights resume.
                                m_nextMap = null;
                                nextMapTip = "下一场回到普通战斗";
                            }
                            else
                            {
                                // Without auto-fight the tower is not re-queued, and the tip is
                                // cleared below.
                                if (heroAutoFighting)
                                {
                                    //自动打,下一场
                                    m_nextMap = lastData;
                                    bResetNextMapTip = false;
                                    nextMapTip = "下一场挑战武神塔:【第" + m_CurrentHeroLayer + "层】";

                                }
                            }
                        }

                        break;
                    case BattleType.TEAMFIGHT:


                        break;
                    default:
                        break;
                }
            }

            if (bResetNextMapTip)
            {
                nextMapTip = null;
            }
            // Runs on every successful reply, after the pending state is settled.
            this.sendCommand<PlayBattleCommand>(result);
        }

        /// <summary>
        /// Asks for a fast fight report of the given type; the reply goes to
        /// BattleReportShowCommand.
        /// </summary>
        public void requestFightReport(int fightType)
        {
            MsgFastFightData data = new MsgFastFightData();
            data.FightType = fightType;
            data.CharacterId = CharacterId;
            this.sendSocket(SocketCommands.FAST_FIGHT_REPORT, data);
        }
        private void _onFightReport(SocketReceivedCommandCell cell)
        {
            MsgFastFightResult result = cell.getData<MsgFastFightResult>();
            sendCommand<BattleReportShowCommand>(result);

        }

        /// <summary>
        /// Only CharacterId is sent; vo waits in WorldBossVO until the server accepts the entry.
        /// </summary>
        public void requestEnterWorldBoss(StartMapBattleVO vo)
        {
            WorldBossVO = vo;
            MsgEnterInWordBossData data = new MsgEnterInWordBossData();
            data.CharacterId = CharacterId;
            sendSocket(SocketCommands.ENTER_WORLD_BOSS, data);
        }
        /// <summary>
        /// On acceptance it queues the world boss as the next fight, requests boss info, clears the
        /// quitting flag and drops any stored event buff.
        /// </summary>
        private void _onEnterWorldBoss(SocketReceivedCommandCell cell)
        {
            MsgSyncWorldBossStatusResult result = cell.getData<MsgSyncWorldBossStatusResult>();
            if (result.Result == "TRUE")
            {
                requestSwitchMap(WorldBossVO);
                requestWorldBossInfo();
                WorldBossQuitting = false;
                eventBuffInfo = null;
            }
            else
            {
                MsgBox.alert(result.ResultMsg, "进入世界BOSS出错");
            }
        }
        private void requestWorldBossInfo()
        {
            MsgGetWorldBossInfoData data = new MsgGetWorldBossInfoData();
            data.CharacterId = CharacterId;
            sendSocket(SocketCommands.GET_WORLD_BOSS_INFO, data);
        }
        /// <summary>
        /// Keeps the reply even when it failed. On success it copies CheerCounts into an existing
        /// cheer result so both agree, but does not create one.
        /// </summary>
        private void _onWorldBossInfoResult(SocketReceivedCommandCell cell)
        {
            WorldBossInfoData = cell.getData<MsgGetWorldBossInfoResult>();
            if (WorldBossInfoData.Result == "TRUE")
            {
                if (WorldBossCheer != null)
                {
                    WorldBossCheer.CheerCounts = WorldBossInfoData.CheerCounts;
                }
            }
            else
            {
                MsgBox.alert(WorldBossInfoData.ResultMsg, "世界BOSS基本信息返回");
            }
        }
        /// <summary>
        /// Stores every sync but notifies bindings only on TRUE. A boss with IsAlive 0 clears the
        /// pending fight, so the next request goes out without a world boss.
        /// </summary>
        private void _onWorldBossSync(SocketReceivedCommandCell cell)
        {
            SyncWorldBossStatus = cell.getData<MsgSyncWorldBossStatusResult>();
            if (SyncWorldBossStatus.Result == "TRUE")
            {
                updateBinding("SyncWorldBossStatus");
                if (SyncWorldBossStatus.IsAlive == 0)
                {
                    //死亡停单
                    requestSwitchMap(null);
                }
            }
        }
        public void requestWorldBossQuit()
        {
            MsgEnterOutWordBossData data = new MsgEnterOutWordBossData();
            data.CharacterId = CharacterId;
            sendSocket(SocketCommands.WORLD_BOSS_QUIT, data);
        }
        /// <summary>
        /// A successful quit has no further handling; only a failure shows a message.
        /// </summary>
        private void _onWorldBossQuitResult(SocketReceivedCommandCell cell)
        {
            MsgEnterOutWordBossResult result = cell.getData<MsgEnterOutWordBossResult>();
            if (result.Result == "TRUE")
            {

            }
            else
            {
                MsgBox.alert(result.ResultMsg, "世界BOSS基本信息返回");
            }
        }
        public void requestWorldBossRanklist()
        {
            MsgGetWorldBossTopTenData data = new MsgGetWorldBossTopTenData();
            data.CharacterId = CharacterId;
            sendSocket(SocketCommands.WORLD_BOSS_TOPTEN, data);
        }
        private void _onWorldBossTopTen(SocketReceivedCommandCell cell)
        {
            // Stored even on failure, but bindings are notified only when Result is TRUE.
            WorldBossTopTen = cell.getData<MsgGetWorldBossTopTenResult>();
            if (WorldBossTopTen.Result == "TRUE")
            {

                updateBinding("WorldBossTopTen");
            }
            else
            {
                MsgBox.alert(WorldBossTopTen.ResultMsg, "排名出错");
            }
        }
        public void requestWorldBossCheer()
        {
            MsgWorldBossCheerData data = new MsgWorldBossCheerData();
            data.CharacterId = CharacterId;
            sendSocket(SocketCommands.WORLD_BOSS_CHEER, data);
        }
        /// <summary>
        /// Unlike the other world boss replies, a failed cheer is not stored in WorldBossCheer.
        /// </summary>
        private void _onWorldBossCheerResult(SocketReceivedCommandCell cell)
        {
            MsgWorldBossCheerResult data = cell.getData<MsgWorldBossCheerResult>();
            if (data.Result == "TRUE")
            {
                WorldBossCheer = data;
                updateBinding("WorldBossCheer");
            }
            else
            {
                PopUpTextManager.getInstance().add(data.ResultMsg);
            }
        }
        public void requestWorldBossRevive()
        {
            MsgWorldBossReviveData data = new MsgWorldBossReviveData();
            data.CharacterId = CharacterId;
            sendSocket(SocketCommands.WORLD_BOSS_REVIVE, data);
        }
        /// <summary>
        /// After a successful revive, the running battle is stopped and a new one is requested
        /// through BattleControl.
        /// </summary>
        private void _onWorldBossReviveResult(SocketReceivedCommandCell cell)
        {
            MsgWorldBossReviveResult data = cell.getData<MsgWorldBossReviveResult>();
            if (data.Result == "TRUE")
            {
                //重新请求
                BattleControl.Instance.stopAndRequestNewBattle();
            }
            else
            {
                MsgBox.alert(data.ResultMsg, "复活出错");
            }
        }



        /// <summary>
        /// Every sync is stored and announced without checking a result field.
        /// </summary>
        private void _onSyncBattleInfo(SocketReceivedCommandCell cell)
        {
            SyncFightInfo = cell.getData<MsgSyncFightInfoResult>();
            updateBinding("SyncFightInfo");
        }
        private void _onBattleEventInfo(SocketReceivedCommandCell cell)
        {
            eventInfo = cell.getData<MsgEventsInfoResult>();
        }
        /// <summary>
        /// True while a world boss fight is the pending fight, which stays set between fights.
        /// </summary>
        public bool getWorldBossIsFighting()
        {
            if (m_nextMap != null && m_nextMap.battleType == BattleType.WORLD_BOSS)
            {
                return true;
            }
            return false;
        }
        public void requestBattleEvent()
        {
            MsgEventsData data = new MsgEventsData();
            data.CharacterId = CharacterId;
            sendSocket(SocketCommands.BATTLE_EVENT_RECIVE, data);
        }
        /// <summary>
        /// A FALSE reply is still stored in eventOpenData. On success it resets ghostTotal to 0,
        /// refreshes the bag when event type 1 carries any loot, and then notifies bindings.
        /// </summary>
        private void _onGetedBattleEvent(SocketReceivedCommandCell cell)
        {
            eventOpenData = cell.getData<MsgEventsResult>();
            if (eventOpenData.Result == "FALSE")
            {
                PopUpTextManager.getInstance().add("[FF2F2F] 战斗事件,出错了[-]");
                return;
            }
            else
            {
                ghostTotal = 0;
                if (eventOpenData.EventType == 1 && eventOpenData.EventChests.LootInfo.Count > 0)
                {
                    mvcCharge.fetchModel<BagModel>().requestBagInfo();
                }
                updateBinding("eventOpenData");
            }
        }

        private void _onReciveBattleEventBuff(SocketReceivedCommandCell cell)
        {
            eventBuffInfo = cell.getData<MsgEventsBuffResult>();
        }
        /// <summary>
        /// Returns the buff config of the stored event buff while it has rounds left, otherwise
        /// null.
        /// </summary>
        public CbuffVO getEventBuffInfo()
        {
            CbuffDBModel cbuffDB = mvcCharge.fetchModel<CbuffDBModel>();
            if (eventBuffInfo.EventBuff.BuffRound > 0)
            {
                return cbuffDB.getCbuffVO(eventBuffInfo.EventBuff.BuffId);
            }
            return null;
        }

        public void requestBattleSetting()
        {
            MsgGetAutoFightIngoData data = new MsgGetAutoFightIngoData();
            data.CharacterId = CharacterId;
            sendSocket(SocketCommands.GET_BATTLE_SETTING, data);
        }

        /// <summary>
        /// The failure popup shows the Result field itself, wrapped in colour tags.
        /// </summary>
        private void _onBattleSettingReport(SocketReceivedCommandCell cell)
        {
            MsgGetAutoFightIngoResult result = cell.getData<MsgGetAutoFightIngoResult>();
            if (result.Result == "TRUE")
            {
                this.sendCommand<BattleSettingCommand>(result);
            }
            else
            {
                //显示报错信息
                PopUpTextManager.getInstance().add("[FF2F2F]" + result.Result + "[-]");
            }
        }
        /// <summary>
        /// Overwrites the caller's CharacterId before sending.
        /// </summary>
        public void requestBattleSettingCommit(MsgSetAutoFightInfoData setting)
        {
            setting.CharacterId = CharacterId;
            sendSocket(SocketCommands.SET_BATTLE_SETTING, setting);
        }
        private void BattleSettingCommitResult(SocketReceivedCommandCell cell)
        {
            MsgSetAutoFightInfoResult result = cell.getData<MsgSetAutoFightInfoResult>();
            if (result.Result == "TRUE")
            {
                PopUpTextManager.getInstance().add("保存成功！");
            }
            else
            {
                PopUpTextManager.getInstance().add("[FF2F2F]" + result.Result + "[-]");
            }
        }

        public bool isCampainOpen(int n)
        {
            return n <= campaginId;
        }

        /// <summary>
        /// Chapter of the current map, or the highest unlocked chapter when no current map is set.
        /// </summary>
        public int getCurrentFightCampaginId()
        {
            if (pveMapVO == null)
            {
                return campaginId;
            }
            return pveMapVO.chapterId;
        }

        /// <summary>
        /// Free boss attempts come from roleInfo.FightBossTimes, which each boss fight reply
        /// overwrites.
        /// </summary>
        public bool canFightBoss()
        {
            return m_mainModel.roleInfo.FightBossTimes > 0;
        }
        public int getBossTimesRemined()
        {
            return m_mainModel.roleInfo.FightBossTimes;
        }

        /// <summary>
        /// The fight is held until the USE_BOSS_ITEM reply; this request sends m_mainModel.roleId
        /// rather than the cached CharacterId.
        /// </summary>
        public void requestUseBossItem(StartMapBattleVO vo)
        {
            m_voStartForBossTicket = vo;
            //请求上boss服务
            MsgAddFightBossTimesData data = new MsgAddFightBossTimesData();
            data.CharacterId = m_mainModel.roleId;
            sendSocket(SocketCommands.USE_BOSS_ITEM, data);
        }

        /// <summary>
        /// Picks a row from CBattleTimeDBModel: 1001 for arena, 1002 for world boss, and otherwise
        /// the role level rounded up to the next ten (levels 1 to 10 use 10, level 11 uses 20). For
        /// rows below 1000 the time drops by one per round above baseRounds, floored at miniTime,
        /// and rises by one per round below it, capped at maxTime. With baseTime 10 and baseRounds
        /// 5, 8 rounds give 7 and 3 rounds give 12. A loss adds addByDead.
        /// </summary>
        public uint getWaittingTime(int battleType, bool win, int nRounds)
        {
            int nGuanQiaId;
            switch (battleType)
            {
                case BattleType.ARENA:
                    nGuanQiaId = 1001;
                    break;
                case BattleType.WORLD_BOSS:
                    nGuanQiaId = 1002;
                    break;
                default:
                    nGuanQiaId = (m_mainModel.roleInfo.Level - 1) / 10 * 10 + 10;
                    break;
            }
            int retTime;
            CBattleTimeVO i = m_battleTimeDB.getCBattleTimeVO(nGuanQiaId);
            if (nGuanQiaId < 1000)
            {
                if (nRounds == i.baseRounds)
                {
                    retTime = i.baseTime;
                }
                else if (nRounds > i.baseRounds)
                {
                    retTime = i.baseTime - (nRounds - i.baseRounds);
                    retTime = retTime > i.miniTime ? retTime : i.miniTime;
                }
                else
                {
                    retTime = i.baseTime - (nRounds - i.baseRounds);
                    retTime = retTime < i.maxTime ? retTime : i.maxTime;
                }
            }
            else
            {
                retTime = i.baseTime;
            }
            if (!win)
            {
                retTime += i.addByDead;
            }
            return (uint)retTime;
        }

        /// <summary>
        /// Refuses closed maps, and a normal fight starts at once. A boss fight starts only while
        /// free attempts remain; otherwise the player is asked whether to use an item, and voMap is
        /// passed on to the answer handler.
        /// </summary>
        public void tryFightMap(BattleMapVO voMap, bool isBoss)
        {
            if (!voMap.isOpen)
            {
                //关卡尚未开启
                PopUpTextManager.getInstance().add("关卡尚未开启，无法挑战");
                return;
            }

            if (isBoss)
            {
                if (mvcCharge.fetchModel<BattleModel>().canFightBoss())
                {
                    StartMapBattleVO vo = _getBattleStartVO(isBoss, voMap);
                    sendCommand<StartMapBattleCommand>(vo);
                }
                else
                {
                    MsgBox.ask("今日免费挑战boss次数已用完,是否使用BOSS挑战券?",
                        "",
                        _decideUserBossItem,
                        "",
                        voMap
                        );
                }
            }
            else
            {
                StartMapBattleVO vo = _getBattleStartVO(isBoss, voMap);
                sendCommand<StartMapBattleCommand>(vo);
            }
        }

        /// <summary>
        /// Only button 2 goes on; any other answer ends the flow. Item 500003 must have a positive
        /// count before the request is sent.
        /// </summary>
        private void _decideUserBossItem(int button, object objParams)
        {
            if (button == 2)
            {
                BagModel bagModel = mvcCharge.fetchModel<BagModel>();
                if (bagModel.getItemCounts(500003) <= 0)
                {
                    //无道具可用
                    PopUpTextManager.getInstance().add("BOSS挑战券的数量不足");
                }
                else
                {
                    requestUseBossItem(_getBattleStartVO(true, (BattleMapVO)objParams));
                }
            }
        }
        /// <summary>
        /// p selects NORMAL_BOSS when true and NORMAL otherwise; the other fields keep their
        /// defaults.
        /// </summary>
        private StartMapBattleVO _getBattleStartVO(bool p, BattleMapVO data)
        {
            StartMapBattleVO vo = new StartMapBattleVO();
            vo.battleMap = data;
            if (p)
            {
                vo.battleType = BattleType.NORMAL_BOSS;
            }
            else
            {
                vo.battleType = BattleType.NORMAL;
            }
            return vo;
        }
    }
}
