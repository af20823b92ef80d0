/*
 * Holds the character's base data in roleInfo and exposes its fields as properties that views bind
 * to by name. _initModel registers the socket handlers. Each sync handler copies the incoming
 * value into roleInfo and then calls updateBinding with the matching property name, so bound views
 * refresh. Request methods send on the same command numbers their reply handlers listen on. Most
 * getters dereference roleInfo without a check, while the sync handlers drop messages until it is
 * set. VIP state is built lazily from roleInfo and the VIP config table, then updated in place by
 * VIP sync messages.
 */
using teltabex.mvc;
using game.service.protocols;
using game.service.data;
using teltabex.assistants.ui;
using game.modules.roleModule.model;
using game.modules.platform.model;
using game.modules.mainModule.commands;
using game.common.utils;
using UnityEngine;
using game.modules.bag.model;
using game.service.socket;
using game.modules.ghost.model;
using game.modules.mainModule.model.vo;
using game.modules.config.models.dbvo;
using game.modules.config.models;
using game.common.consts;
using game.common.model;
using game.common.components;
using game.modules.mainModule.views.comp;
using teltabex.assistants.ui.layers;
using game.modules.battle.views.scripts;
using game.modules.mainModule.views;
using game.modules.sociaty.model;
using game.modules.eventModule.models;
using game.modules.mainModule.consts;
using game.modules.task.models;
using game.modules.task.models.vo;
using game.modules.digMine.model;
namespace game.modules.mainModule.model
{
    public class MainModel : WGameModel
    {
        /// <summary>
        /// Cached VIP snapshot. It stays null until either the vipInfo getter or _onVIPInfo creates
        /// it; after that, both work on this same instance.
        /// </summary>
        private VIPVO m_vipVO;

        /// <summary>
        /// The character's base data. Nothing in this class assigns it, and the pass-through
        /// getters below read it without a null check, so they throw if it is read before it is
        /// set.
        /// </summary>
        public StructCharacterBase roleInfo =null;

        /// <summary>
        /// Backing value for allPower. It changes only through the allPower setter and is kept
        /// apart from roleInfo.FightPower, which the power property reads.
        /// </summary>
        private int m_nAllPower;

        /// <summary>
        /// Written by a successful buy-coin reply. That reply does not update the VIP snapshot's
        /// own BuyCoinTimes field.
        /// </summary>
        public int BuyCoinTimes = 0;

        /// <summary>
        /// VIP config table fetched in _initModel. vipInfo and _onVIPInfo look up the config row
        /// for a level here, so both need _initModel to have run first.
        /// </summary>
        private CvipDBModel m_vipDB;


        /// <summary>
        /// Last successful reply to command 140. A failed reply leaves the previous value in place.
        /// </summary>
        public MsgGetPayRecorderResult rechargeInfo;


        public MainModel()
        {
            
        }

        /// <summary>
        /// On first read, copies roleInfo's VIP fields and the config row for that level into a new
        /// snapshot and caches it. Later reads return the cached object even if roleInfo changes;
        /// only _onVIPInfo refreshes it. The first read needs both roleInfo and m_vipDB to be set.
        /// </summary>
        public VIPVO vipInfo
        {
            get
            {
                if (m_vipVO == null)
                {
                    m_vipVO = new VIPVO();
                    m_vipVO.BuyCoinTimes=roleInfo.BuyCoinTimes;
                    m_vipVO.FastFightTimes = roleInfo.FastFightTimes;
                    m_vipVO.Level = roleInfo.VipLevel;
                    m_vipVO.MaxExp =roleInfo.VipMaxExp;
                    m_vipVO.Exp = roleInfo.VipExp;
                    m_vipVO.cdata = m_vipDB.getCvipVO(m_vipVO.Level);
                }

                return m_vipVO;
            }
        }


        public int lastFreeExtractGhostTime
        {
            get
            {
                return roleInfo.PetFreeRxtractTime;
            }
            set
            {
                roleInfo.PetFreeRxtractTime = value;
                updateBinding("lastFreeExtractGhostTime");
            }
        }

        /// <summary>
        /// Unlike the other setters here, this one writes roleInfo without calling updateBinding,
        /// so bound views are not told about the change.
        /// </summary>
        public int petExtractTimes
        {
            get
            {
                return roleInfo.PetExtractTimes;
            }
            set
            {
                roleInfo.PetExtractTimes = value;
            }
        }

        public int cyLevel
        {
            get
            {
                return roleInfo.CyLevel;
            }
            set
            {
                roleInfo.CyLevel = value;
                updateBinding("cyLevel");
            }
        }

        /// <summary>
        /// The read-only properties below pass roleInfo fields straight through. Their names double
        /// as the binding keys that the sync handlers notify.
        /// </summary>
        public int roleId
        {
            get
            {
                return roleInfo.CharacterId;
            }
        }

        public int arenaPoint
        {
            get
            {
                return roleInfo.AthleticPoint;
            }
        }

        public int exp
        {
            get
            {
                return roleInfo.Exp;
            }
        }

        public int maxExp
        {
            get
            {
                return roleInfo.MaxExp;
            }
        }

        public int level
        {
            get
            {
                return roleInfo.Level;
            }
        }

        public string nickName
        {
            get
            {
                return roleInfo.NickName;
            }
        }

        public int yuanBao
        {
            get
            {
                return roleInfo.YuanBao;
            }
        }

        public int petSoul
        {
            get
            {
                return roleInfo.PetSoul;
            }
        }

        public int coin
        {
            get
            {
                return roleInfo.Coin;
            }
        }

        /// <summary>
        /// Compact text of coin produced by Utils.getShortNumber. It has no binding key of its own,
        /// so views refresh it when "coin" is notified.
        /// </summary>
        public string coinShort
        {
            get
            {
                return Utils.getShortNumber(coin);
            }
        }

        /// <summary>
        /// Reads roleInfo.FightPower, which _onRolePower updates under the "power" key. allPower
        /// below is a separate value with a separate key.
        /// </summary>
        public int power
        {
            get
            {
                return roleInfo.FightPower;
            }
        }
        public int allPower
        {
            get
            {
                return m_nAllPower;
            }
            set
            {
                m_nAllPower = value;
                updateBinding("allPower");
            }
        }
        public int wingSkinId
        {
            get
            {
                return roleInfo.WingSkin;
            }
            set
            {
                roleInfo.WingSkin = value;
                updateBinding("wingSkinId");
            }
        }

        /// <summary>
        /// Fetches the VIP table first, because the VIP code paths need it, then registers the
        /// socket handlers. Several commands use raw numbers that must match the numbers used by
        /// the send methods: 505 pairs with request_MsgBuyCoinData, 1010 with exchangeCDKey, and
        /// 140 with requestGetRechargeInfo. Finally it reads the saved "mainCity" preference, which
        /// PlayerPrefs returns as 0 if it was never saved, and passes it to MainCityPart.
        /// </summary>
        protected override void _initModel()
        {
            base._initModel();
            m_vipDB = mvcCharge.fetchModel<CvipDBModel>();

            addSocketCallBack(SocketCommands.ROLE_LEVEL, _onRoleLevelInfo);
            addSocketCallBack(SocketCommands.ROLE_COIN, _onRoleCoin);
            addSocketCallBack(SocketCommands.ROLE_POWER, _onRolePower);
            addSocketCallBack(SocketCommands.ROLE_GOLD, _onRoleGold);
            addSocketCallBack(SocketCommands.ROLE_PETSOUL, _onRolePetSoul);
            addSocketCallBack(SocketCommands.ROLE_EXP, _onRoleExpInfo);
            addSocketCallBack(SocketCommands.SYNC_ARENA_POINT, _onRoleArenaPoint);
            addSocketCallBack(505, _MsgBuyCoinResult);
            addSocketCallBack(1010, _onExchangeCDKey);
            addSocketCallBack(139, _onVIPInfo);
            addSocketCallBack(140, _onRecharge);
            int mainCity = PlayerPrefs.GetInt("mainCity");
            MainCityPart.setInitState(mainCity);
        }

        /// <summary>
        /// Requests the pay record of the current character on command 140; the reply is handled by
        /// _onRecharge.
        /// </summary>
        public void requestGetRechargeInfo()
        {
            MsgGetPayRecorderData data = new MsgGetPayRecorderData();
            data.CharacterId = roleInfo.CharacterId;
            sendSocket(140, data);
        }

        private void _onRecharge(SocketReceivedCommandCell cell)
        {
            MsgGetPayRecorderResult result = cell.getData<MsgGetPayRecorderResult>();
            // Only the exact string "TRUE" counts as success. Any other value, including other
            // letter casing, shows ResultInfo as a popup and leaves rechargeInfo unchanged.
            if (result.Result == "TRUE")
            {
                rechargeInfo = result;
                updateBinding("rechargeInfo");
            }
            else
            {
                PopUpTextManager.getInstance().add(result.ResultInfo);
            }
        }

        /// <summary>
        /// Only the exact string "False" is ignored; every other Result value overwrites the
        /// snapshot. If the snapshot does not exist yet it is created here, so when this runs
        /// before vipInfo is first read, vipInfo later returns it without reading roleInfo.
        /// </summary>
        private void _onVIPInfo(SocketReceivedCommandCell cell)
        {
            MsgSyncVipExpResult result = cell.getData<MsgSyncVipExpResult>();
            if (result.Result == "False")
                return;
            if (m_vipVO == null)
            {
                m_vipVO = new VIPVO();                
            }

            m_vipVO.BuyCoinTimes = result.BuyCoinTimes;
            m_vipVO.FastFightTimes = result.FastFightTimes;
            m_vipVO.Level = result.Level;
            m_vipVO.Exp = result.Exp;
            m_vipVO.MaxExp = result.MaxExp;
            m_vipVO.cdata = m_vipDB.getCvipVO(result.Level);
            updateBinding("vipInfo");
        }

        private void _onExchangeCDKey(SocketReceivedCommandCell cell)
        {
            MsgConvertCDKeyResult result = cell.getData<MsgConvertCDKeyResult>();
            // Only "FALSE" is treated as failure and shows the server's message. Any other Result
            // shows a fixed success text telling the player to check their mail.
            if (result.Result == "FALSE")
            {
                PopUpTextManager.getInstance().add(result.ResultMsg);
            }
            else
            {
                PopUpTextManager.getInstance().add("领取成功，请打开邮件查收！");
            }
        }

        /// <summary>
        /// Each sync handler below drops the message while roleInfo is null. Otherwise it copies
        /// the value into roleInfo and notifies the binding key that matches the property name.
        /// </summary>
        private void _onRoleArenaPoint(SocketReceivedCommandCell cell)
        {
            if (roleInfo == null)
                return;
            MsgSyncAthleticPointResult data = cell.getData<MsgSyncAthleticPointResult>();
            roleInfo.AthleticPoint = data.AthleticPoint;
            updateBinding("arenaPoint");
        }


        private void _onRoleGold(SocketReceivedCommandCell cell)
        {
            if (roleInfo == null)
                return;
            MsgSyncRoleGoldResult data = cell.getData<MsgSyncRoleGoldResult>();
            roleInfo.YuanBao = data.Gold;
            updateBinding("yuanBao");
        }

        private void _onRolePetSoul(SocketReceivedCommandCell cell)
        {
            if (roleInfo == null)
                return;
            MsgSyncPetSoulResult data = cell.getData<MsgSyncPetSoulResult>();
            roleInfo.PetSoul = data.PetSoul;
            updateBinding("petSoul");
        }

        

        private void _onRolePower(SocketReceivedCommandCell cell)
        {
            if (roleInfo == null)
                return;
            MsgSyncRoleFightPowerResult data = cell.getData<MsgSyncRoleFightPowerResult>();
            roleInfo.FightPower = data.FightPower;
            updateBinding("power");
        }

        private void _onRoleCoin(SocketReceivedCommandCell cell)
        {
            if (roleInfo == null)
                return;
            MsgSyncRoleCoinResult data = cell.getData<MsgSyncRoleCoinResult>();
            roleInfo.Coin = data.Coin;
            updateBinding("coin");
        }

        /// <summary>
        /// After notifying "level", it also has RoleModel request the info of all roles again.
        /// </summary>
        private void _onRoleLevelInfo(SocketReceivedCommandCell cell)
        {
            if (roleInfo == null)
                return;
            MsgSyncRoleLevelResult result = cell.getData<MsgSyncRoleLevelResult>();
            roleInfo.Level = result.Level;
            updateBinding("level");
            mvcCharge.fetchModel<RoleModel>().requestAllRolesInfo();

        }

        /// <summary>
        /// Both Exp and MaxExp change, but only "exp" is notified. Bound views read maxExp
        /// themselves when they recompute the percentage.
        /// </summary>
        private void _onRoleExpInfo(SocketReceivedCommandCell cell)
        {
            if (roleInfo == null)
                return;
            MsgSyncRoleExpResult data = cell.getData<MsgSyncRoleExpResult>();
            roleInfo.Exp = data.Exp;
            roleInfo.MaxExp = data.MaxExp;
            updateBinding("exp");
        }

        /// <summary>
        /// Uses roleId, so roleInfo must be set before calling. The reply arrives on 505 in
        /// _MsgBuyCoinResult.
        /// </summary>
        public void request_MsgBuyCoinData()
        {
            MsgBuyCoinData data = new MsgBuyCoinData();
            data.CharacterId = roleId;
            sendSocket(505, data);
        }

        /// <summary>
        /// On "TRUE" it pops up the coin amount gained and stores the new count in BuyCoinTimes;
        /// the coin total itself is not changed here. On any other value it wraps the server
        /// message in NGUI colour markup so it shows in red.
        /// </summary>
        private void _MsgBuyCoinResult(SocketCommandCell cell)
        {
            MsgBuyCoinResult data = cell.getData<MsgBuyCoinResult>();
            if (data.Result == "TRUE")
            {
                PopUpTextManager.getInstance().add("银币增加：" + data.BuyGetCoin);
                BuyCoinTimes = data.BuyCoinTimes;
            }
            else
            {
                PopUpTextManager.getInstance().add("[FF2F2F]" + data.ResultMsg + "[-]");
            }
        }

        /// <summary>
        /// Builds the icon name from the current roleInfo's profession and sex.
        /// </summary>
        public string getRoleIcon()
        {
            return getRoleIcon(roleInfo.Profession, roleInfo.Sex);
        }

        /// <summary>
        /// Chooses the prefix from the profession: 1 and 2 each have their own prefix, and any
        /// other value falls to "fashi_". It then appends "nans" when sex is 1 and "nvs" otherwise.
        /// Example: prof 2 with sex 0 gives "daoshi_nvs".
        /// </summary>
        public string getRoleIcon(int prof,int sex)
        {
            string url;
            switch (prof)
            {
                case 1://战士
                    url = "zhanshi_";
                    break;
                case 2:
                    url = "daoshi_";
                    break;
                default:
                    url = "fashi_";
                    break;
            }

            if (sex == 1)
            {
                url += "nans";
            }
            else
            {
                url += "nvs";
            }
            return url;
        }

        /// <summary>
        /// Returns 0 when the function is open at the current level; otherwise it returns the level
        /// needed to unlock it. Example: at level 12, JINGJICHANG gives 20 and EQUIP_STRENGTH gives
        /// 0. GHOST_DECOMP, GHOST_SHOP and any id not listed fall through and return 0, so they
        /// count as open.
        /// </summary>
        public int checkFunctionIsOpen(int id)
        {
            int level = this.level;
            int unlockLevel = 0;
            switch (id)
            {
                case FunctionType.ZHUXIAN_FUBEN:
                case FunctionType.ZHUXIAN_TASK:
                case FunctionType.EXTEND_BAG:
                case FunctionType.BASIC_HUODONG:
                case FunctionType.WEAR_EQUIP:
                case FunctionType.CAST:
                case FunctionType.GHOST:
                case FunctionType.GHOST_CY:
                case FunctionType.GET_GHOST:
                    // This group reports 1 only while level is below 1, so it is open from level 1
                    // onward.
                    if (level < 1)
                    {
                        unlockLevel = 1;
                    }
                    break;
                case FunctionType.EQUIP_ZHUFU:
                case FunctionType.ROLE_SKILL:
                case FunctionType.BUY_COIN:
                    if (level < 5)
                    {
                        unlockLevel = 5;
                    }
                    break;
                case FunctionType.EQUIP_STRENGTH:
                case FunctionType.DIG_MINE:
                case FunctionType.QIANG_HUN:
                    if (level < 10)
                    {
                        unlockLevel = 10;
                    }
                    break;
                case FunctionType.MAIN_STORE:
                case FunctionType.SOCIATY:
                    if (level < 15)
                    {
                        unlockLevel = 15;
                    }
                    break;
                case FunctionType.JINGJICHANG:
                    if (level < 20)
                    {
                        unlockLevel = 20;
                    }
                    break;
                case FunctionType.WORLDBOSS:
                case FunctionType.GROUP_BATTLE:
                    if (level < 25)
                    {
                        unlockLevel = 25;
                    }
                    break;
                case FunctionType.GODMONSTER:
                case FunctionType.SHEN_HUN:
                    if (level < 30)
                    {
                        unlockLevel = 30;
                    }
                    break;
                case FunctionType.ROLE_WING:
                    if (level < 32)
                    {
                        unlockLevel = 32;
                    }
                    break;
                case FunctionType.HERO_TOWER:
                    if (level < 35)
                    {
                        unlockLevel = 35;
                    }
                    break;
            }
            return unlockLevel;
        }

        /// <summary>
        /// Sends the key unchanged on command 1010 for the current character; the reply is handled
        /// by _onExchangeCDKey.
        /// </summary>
        public void exchangeCDKey(string strKey)
        {
            MsgConvertCDKeyData data = new MsgConvertCDKeyData();
            data.CharacterId = roleId;
            data.CDKey = strKey;
            sendSocket(1010, data);
        }
    }
}
