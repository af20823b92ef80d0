/*
 * Plays back a server-computed battle result one step per tick of a repeating timer, notifying
 * listeners and keeping a capped text log. start fetches the data models, requests a battle and
 * the offline report, and creates the main timer. updateBattleData loads each MsgFightResult,
 * builds a snapshot of every unit keyed "horde_position" and restarts the timer. Each tick of
 * _mainLoop plays one fight action, moves to the next round when a round runs out, and at the end
 * reports the outcome, logs rewards and turns the timer into a countdown whose last tick requests
 * the next battle. The class is a lazily created singleton that dispose tears down.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using teltabex.assistant.manager;
using game.service.data;
using game.modules.battle.model;
using game.modules.battle.model.vo;
using teltabex.mvc;
using game.modules.config.models;
using game.modules.bag.model;
using teltabex.vo;
using game.modules.config.models.dbvo;
using game.common.utils;
using game.modules.mainModule.model;

namespace game.modules.battle.views.scripts
{
    /// <summary>
    /// AT 服务器战斗逻辑数据的辅助解析类<p></p>
    /// 该类实质上是战斗前台服务器的一个简易模拟器，用于记录战斗过程中的相关数据变化。
    /// </summary>
    public class BattleControl
    {
        /// <summary>
        /// _addLog drops the oldest entry once the list holds this many lines.
        /// </summary>
        private const int _MAX_LOG_COUNTS = 50;                                     //最大的日志记录数，用于控制日志栏的文本量
        private List<string> m_listLog;                                             //战斗日志列表
        /// <summary>
        /// Counts every line ever passed to _addLog, including lines later trimmed; it is only ever
        /// incremented.
        /// </summary>
        private int m_nTotalLogs;                                                   //总日志计数
        public delegate void StartABattleDelegate(List<StructFightRoleInitInfo> unitsInfo);          //开始一场战斗，响应者是参与战斗的File
        public delegate void StartARoundDelegate(StructRoundInfo roundInfo);           //开始一个回合，响应者是首次行动的File
        public delegate void StartAFightDelegate(StructFightInfo fightInfo);    //开始一次战斗行为（例如移动，攻击），响应者是当前实施者的File
        public delegate void BattleOverDelegate(bool bWin);                         //该场战斗结束
        public delegate void CDDelegate(int rest);                                  //战斗倒计时
        private string m_strMyName;                                                 //本地自己的游戏昵称
        /// <summary>
        /// Makes repeated calls to start do nothing until dispose clears the flag.
        /// </summary>
        private bool m_bRunning;
        private WTimer m_timerMain;                                                 //用于控制表现层的核心调度定时器
        private WTimer m_timerCheckOnlineReportTimeout;                             //用于 检测并监控在线战报请求超时
        private BattleModel m_battleModel;                                          //战斗数据代理
        private CEquipmentDBModel m_equipDB;                                        //物品数据代理
        private CSkillDBModel m_skillDB;                                            //技能数据代理
        private CbuffDBModel m_buffDB;                                              //buff数据代理
        private MsgFightResult m_msgFightResult;                                    //战斗结果信息（参照服务器战斗逻辑）

        private StartABattleDelegate m_delegateStartBattle;                         //开始一场战斗时通知前台，初始化战斗界面相关逻辑
        private StartARoundDelegate m_delegateStartRound;                           //开始一个回合时通知前台
        private StartAFightDelegate m_delegateStartFight;                           //开始一次战斗时通知前台
        private BattleOverDelegate m_delegateBattleOver;                            //一场战斗进入收尾时通知前台
        private CDDelegate m_delegateCD;                                            //战斗倒计时

        private int m_nRoundIndex;                                                  //当前战斗时间节点在 FightRoundGroup 中的索引
        private int m_nFightIndex;                                                  //当前战斗时间节点在 FightSetupGroup (其父级对象即FightRoundGroup)中的索引
        private bool m_bFighting;                                                   //当前脚本状态是否处于战斗中
        private BattleSnapVO m_voSnap;                                              //战斗快照，用于记录最近一次战斗行为落地后的各单位数值信息；为不影响前台表现层左右，所有数据均为副本数据
        /// <summary>
        /// Status word used in the countdown log lines; _mainLoop sets it from the battle outcome.
        /// </summary>
        private string m_strCDWords = "索敌";
        private bool m_bPaused;
        public CMapVO mapVO;
        public string currentMapTitle;
        /// <summary>
        /// Set when the main timer was due for a restart while paused. The pause setter then resets
        /// the timer instead of merely starting it, and clears the flag.
        /// </summary>
        private bool m_bNeedResetWhenResume;

        /// <summary>
        /// 获取战斗的服务器消息
        /// </summary>
        public MsgFightResult battleInfo { get { return m_msgFightResult; } }

        public bool isFighting { get { return m_bFighting; } }

        /// <summary>
        /// 获取战斗数据快照
        /// </summary>
        public BattleSnapVO battleSnap
        {
            get { return m_voSnap; }
        }

        /// <summary>
        /// 获取当前战斗对象
        /// </summary>
        public StructFightInfo currentFight
        {
            // Returns null when no round is current or the fight index has passed the round's last
            // action. _mainLoop uses that null to detect the end of a round.
            get
            {
                StructRoundInfo round = currentRound;
                if (round == null)
                    return null;
                if (m_nFightIndex >= round.FightSetupGroup.Count)
                    return null;
                return round.FightSetupGroup[m_nFightIndex];
            }
        }

        /// <summary>
        /// 获取当前战斗回合对象
        /// </summary>
        public StructRoundInfo currentRound
        {
            // Returns null when no result is loaded or the round index has passed the last round,
            // which _mainLoop treats as the end of the battle.
            get
            {
                if (m_msgFightResult == null)
                    return null;
                if (m_nRoundIndex >= m_msgFightResult.FightRoundGroup.Count)
                    return null;
                return m_msgFightResult.FightRoundGroup[m_nRoundIndex];
            }
        }

        public bool pause   //设置/获取 该脚本是否为暂停状态
        {
            get { return m_bPaused; }
            // Pausing stops the main timer. Resuming resets the timer if a restart was requested
            // while paused, and otherwise simply starts it again. Before start has created the
            // timer, only the flag changes.
            set
            {
                m_bPaused = value;
                if (m_timerMain != null)
                {
                    if (value)
                    {
                        m_timerMain.stop();
                    }
                    else if (m_bNeedResetWhenResume)
                    {
                        m_timerMain.reset();
                        m_bNeedResetWhenResume = false;
                    }
                    else
                    {
                        m_timerMain.start();
                    }
                }
            }
        }

        /// <summary>
        /// Reads through m_battleModel, which is assigned only by start.
        /// </summary>
        public int battleType { get { return m_battleModel.battleType; } }

        public int currentRoundIndex
        {
            get { return m_nRoundIndex; }
        }

        public int totalRounds
        {
            get
            {
                if (m_msgFightResult == null)
                    return 0;
                return m_msgFightResult.FightRoundGroup.Count;
            }
        }

        /// <summary>
        /// False when no result is loaded; otherwise true only for TEAMA_WIN.
        /// </summary>
        public bool isWin { get { return m_msgFightResult == null ? false : m_msgFightResult.FResult == MsgFightResult.FightResult.TEAMA_WIN; } }

        /// <summary>
        /// Only Instance can construct the class, because it sets m_bBuildabled around its own
        /// call; any other use of new throws.
        /// </summary>
        public BattleControl()
        {
            if (m_bBuildabled)
            {
                m_instance = this;
                _init();
            }
            else
            {
                throw new Exception("BattleControl是单例模式，请使用BattleControl.Instance获取该实例！");
            }
        }

        /// <summary>
        /// Creates the singleton on first access. After dispose clears m_instance, the next access
        /// builds a fresh instance.
        /// </summary>
        public static BattleControl Instance
        {
            get
            {
                if (m_instance == null)
                {
                    m_bBuildabled = true;
                    m_instance = new BattleControl();
                    m_bBuildabled = false;
                }
                return m_instance;
            }
        }

        private static BattleControl m_instance;
        private static bool m_bBuildabled;
        private void _init()
        { }


        /// <summary>
        /// Listeners are multicast delegates, so adding the same method twice makes it run twice,
        /// and each remove drops one registration.
        /// </summary>
        public void addStartBattleListener(StartABattleDelegate fun)
        {
            m_delegateStartBattle += fun;
        }

        public void removeStartBattleListener(StartABattleDelegate fun)
        {
            m_delegateStartBattle -= fun;
        }

        public void addStartRoundListener(StartARoundDelegate fun)
        {
            m_delegateStartRound += fun;
        }

        public void removeStartRoundListener(StartARoundDelegate fun)
        {
            m_delegateStartRound -= fun;
        }

        public void addStartFightListener(StartAFightDelegate fun)
        {
            m_delegateStartFight += fun;
        }

        public void removeStartFightListener(StartAFightDelegate fun)
        {
            m_delegateStartFight -= fun;
        }

        public void addOverListener(BattleOverDelegate fun)
        {
            m_delegateBattleOver += fun;
        }

        public void removeOverListener(BattleOverDelegate fun)
        {
            m_delegateBattleOver -= fun;
        }

        public void addCDListener(CDDelegate fun)
        {
            m_delegateCD += fun;
        }

        public void removeCDListener(CDDelegate fun)
        {
            m_delegateCD -= fun;
        }

        /// <summary>
        /// 开始运作此脚本，其中包括开始连接战斗服务器，初始化数据，并开始战斗节奏调度
        /// </summary>
        public void start()
        {
            // dispose clears m_bRunning, which lets start run again afterwards.
            if (m_bRunning) return;
            m_bRunning = true;

            m_listLog = new List<string>();
            m_voSnap = new BattleSnapVO();
            m_skillDB = MVCCharge.Instance.fetchModel<CSkillDBModel>();
            m_equipDB = MVCCharge.Instance.fetchModel<CEquipmentDBModel>();
            m_buffDB = MVCCharge.Instance.fetchModel<CbuffDBModel>();
            m_battleModel = MVCCharge.Instance.fetchModel<BattleModel>();
            // The nickname is what _getUnitName compares against to write the local player in the
            // second person.
            m_strMyName = MVCCharge.Instance.fetchModel<MainModel>().nickName;

            //请求挂机战报
            m_battleModel.requestBattle();

            //请求离线战报
            requestOfflineReport();


            // The main timer calls _mainLoop on each tick. Later, updateBattleData and the
            // battle-end branch set its delay and repeat count and reset it.
            WTimerCallBack timeCon = new WTimerCallBack();
            timeCon.onRunning = _mainLoop;
            m_timerMain = new WTimer(1000, 0, true, timeCon);
        }

        /// <summary>
        /// 请求离线战报！
        /// </summary>
        public void requestOfflineReport()
        {
            // Shows a loading overlay before asking the battle model for report type 2.
            MVCCharge.Instance.sendCommand<game.common.commands.ShowLoadingCommand>(
                new LoadingVO(0f, 1f, "offLineReport", "offLineReport", "waiting", null)
                );
            m_battleModel.requestFightReport(2);
        }

        /// <summary>
        /// 超时检测
        /// </summary>
        /// <param name="dur"></param>
        public void startCheckOnlineReport(uint dur)
        {
            // The timeout timer is created once and then reused. Each call sets the new delay and
            // resets the timer, so a repeated call restarts the wait, and updateBattleData stops
            // it when data arrives.
            if (m_timerCheckOnlineReportTimeout == null)
            {
                WTimerCallBack timeCon = new WTimerCallBack();
                timeCon.onEnd = _rerequestOnlineReport;
                m_timerCheckOnlineReportTimeout = new WTimer(dur, 1, false, timeCon);
            }
            m_timerCheckOnlineReportTimeout.delay = dur;
            m_timerCheckOnlineReportTimeout.reset();
        }

        /// <summary>
        /// 超时后重新获取
        /// </summary>
        /// <param name="para"></param>
        private void _rerequestOnlineReport(object para)
        {
            //此时判断是否战报请求超时，重新请求
            NGUIDebug.Log(new object[] { "请求在线战斗数据超时:" + m_bFighting });
            // A timeout that fires during playback does nothing; a battle is requested again only
            // when no battle is playing.
            if (!m_bFighting)
            {
                m_battleModel.requestBattle();
            }
        }

        /// <summary>
        /// AT 战斗表现层核心调度
        /// </summary>
        /// <param name="para"></param>
        private void _mainLoop(object para)
        {
            // During playback each tick plays exactly one action. For a round of 3 actions, ticks
            // play indices 0, 1 and 2. The tick that reaches index 3 gets null, moves to the next
            // round and plays that round's action 0 on the same tick.
            if (m_bFighting)
            {
                m_nFightIndex++;
                StructFightInfo sf = currentFight;
                if (sf == null)
                {//当前回合结束
                    m_nFightIndex = 0;
                    m_nRoundIndex++;
                    StructRoundInfo sr = currentRound;
                    // With no rounds left, playback stops, the result goes to the listeners, and
                    // the main timer becomes a countdown whose length getWaittingTime derives from
                    // fight type, win or loss, and round count.
                    if (sr == null)
                    {//战斗结束
                        m_bFighting = false;
                        if (m_delegateBattleOver != null)
                            m_delegateBattleOver((m_msgFightResult.FResult == MsgFightResult.FightResult.TEAMA_WIN));

                        if (m_msgFightResult.FResult == MsgFightResult.FightResult.TEAMA_WIN)
                        {
                            _addLog("战斗完毕,获得胜利!", false);
                            m_strCDWords = "搜索中";
                            // Only a win unlocks map info, and a win uses the win variant of the
                            // waiting time.
                            m_timerMain.repeatCount = m_battleModel.getWaittingTime(m_msgFightResult.FightType, true, totalRounds);
                            m_battleModel.unlockMapInfo();
                        }
                        else if (m_msgFightResult.FResult == MsgFightResult.FightResult.FORCE_OVER)
                        {
                            _addLog("达到最大回合数，战斗失败！", false);
                            m_strCDWords = "恢复中";
                            m_timerMain.repeatCount = m_battleModel.getWaittingTime(m_msgFightResult.FightType, false, totalRounds);
                        }
                        else
                        {
                            _addLog("战斗完毕,你被击败了！", false);
                            m_strCDWords = "恢复中";
                            m_timerMain.repeatCount = m_battleModel.getWaittingTime(m_msgFightResult.FightType, false, totalRounds);
                        }

                        // Rewards are gathered into one newline-separated string that _addLog
                        // splits into separate log lines. An empty string adds nothing. With no
                        // coin but some experience, the string starts with a newline, which
                        // produces an empty first line.
                        string str = string.Empty;
                        if (m_msgFightResult.Coin > 0)
                        {
                            str = "你获得[FFFF00]" + m_msgFightResult.Coin + "银币[-]";
                        }
                        if (m_msgFightResult.Exp > 0)
                        {
                            str = str + "\n你获得[FFFF00]" + m_msgFightResult.Exp + "经验[-]";
                        }
                        //乾坤玉的获得
                        if (m_msgFightResult.SkillPoints > 0)
                        {
                            str = str + "\n你获得[FFFF00]" + m_msgFightResult.SkillPoints + "魂玉[-]";

                        }
                        if (m_msgFightResult.AthleticPoint > 0)
                        {
                            str = str + "\n你获得[FFFF00]" + m_msgFightResult.AthleticPoint + "竞技点[-]";

                        }

                        //战斗掉落的获得
                        if (m_msgFightResult.LootInfo.Count > 0)
                        {
                            // Any loot triggers a bag refresh. Sold items also show the coin
                            // received for them.
                            MVCCharge.Instance.fetchModel<BagModel>().requestBagInfo();
                            foreach (StructLootInfo loot in m_msgFightResult.LootInfo)
                            {
                                if (loot.Coin > 0)
                                {
                                    str = str + "\n" + getItemName(loot.ItemId, loot.ItemQuality, loot.ItemCount) + ",卖掉获得:" + loot.Coin + "银币";
                                }
                                else
                                {
                                    str = str + "\n" + getItemName(loot.ItemId, loot.ItemQuality, loot.ItemCount) + string.Empty;
                                }
                            }
                        }
                        _addLog(str, false);

                        if (m_battleModel.nextMapTip != null)
                        {
                            _addLog(m_battleModel.nextMapTip, false);
                        }

                        // This placeholder line is what the first countdown tick removes with
                        // _removeLastLog and replaces with the remaining time.
                        _addLog("正在" + m_strCDWords + "……", false);
                        // The one-step delay combined with the repeat count set above gives the
                        // countdown. While paused, the reset waits for resume through
                        // m_bNeedResetWhenResume.
                        m_timerMain.delay = 1000;
                        if (m_bPaused)
                        {
                            m_bNeedResetWhenResume = true;
                        }
                        else
                        {
                            m_timerMain.reset();
                        }
                        // Reports the full count at once instead of waiting for the first
                        // countdown tick.
                        if (m_delegateCD != null)
                        {//立刻更新剩余时间
                            int n = (int)m_timerMain.repeatCount;
                            m_delegateCD(n);
                        }
                        // Returning here keeps the fight-step code below from running with a null
                        // action.
                        return;
                    }
                    // Takes the first action of the new round. The round listener fires before the
                    // fight listener for that action.
                    sf = currentFight;
                    if (m_delegateStartRound != null)
                        m_delegateStartRound(sr);
                }
                // The acting unit's snapshot is overwritten before its log is written and before
                // fight listeners run, so they see the post-action values.
                m_voSnap.roundIndex = m_nRoundIndex;
                //覆盖当前战斗单位数值
                _setUnitSnap(sf.UserInfo);

                _addFightLog(sf);
                if (m_delegateStartFight != null)
                    m_delegateStartFight(sf);
            }
            else
            {//战斗正在倒计时
                // Remaining time is repeatCount minus currentCount, so a repeatCount of 10 at
                // currentCount 3 gives 7. The previous line is replaced only when a CD listener is
                // registered; without one, no countdown text is logged.
                int begin = (int)m_timerMain.currentCount;
                int max = (int)m_timerMain.repeatCount;
                if (m_delegateCD != null)
                {
                    int rest = max - begin;
                    _removeLastLog();
                    _addLog(m_strCDWords + ",还有" + rest + "秒。", false);
                    m_delegateCD(rest);
                }

                //如果开始下一场战斗
                if (begin == max)
                {//申请下一次战斗
                    m_battleModel.requestBattle();
                }
            }
        }

        public void stopAndRequestNewBattle()
        {
            // Skips the rest of the countdown by stopping the timer, reporting 0 remaining and
            // requesting the next battle. During playback it does nothing.
            if (!m_bFighting)
            {
                m_timerMain.stop();
                if (m_delegateCD != null)
                {//立刻更新剩余时间
                    m_delegateCD(0);
                }
                m_battleModel.requestBattle();
            }
        }

        /// <summary>
        /// 记录一次战斗行为的结果log
        /// </summary>
        /// <param name="sfi"> 一次战斗行为的参数 </param>
        private void _addFightLog(StructFightInfo sfi)
        {
            string log;
            string strFrom = _getUnitName(sfi.UserInfo.RoleName);
            // An actor that skips its turn gets one red line and no lines per target. Its name is
            // green for its own side and cyan otherwise.
            if (sfi.UserInfo.IsSkipFight == 1)
            {//受技能影响跳过该回合
                if (sfi.UserInfo.Horde == StructBattlefieldUserInfo.HordeType.MINE)
                {
                    strFrom = "[00FF00]" + strFrom + "[-] ";
                }
                else
                {
                    strFrom = "[66FFFF]" + strFrom + "[-] ";
                }
                log = strFrom + "[FF0000]无法行动，跳过战斗[-]";
                log = "[FF8000]【" + (m_nRoundIndex + 1) + "】[-]" + log;
                _addLog(log, false);
                return;
            }

            // An unknown skill id still logs. The name becomes a not-found marker with the id, and
            // the template is empty, so each target line holds only the round prefix and the
            // status tags.
            CSkillVO skillVO = _getSkillByLongId(sfi.UserInfo.SkillId);
            string skillName;
            string aimStr;
            int actionType = 0;
            if (skillVO == null)
            {
                skillName = "[1c8ee5]查无技能" + sfi.UserInfo.SkillId + "[-]";
                aimStr = string.Empty;
            }
            else
            {
                skillName = "[1c8ee5]" + skillVO.skillName + "[-]";
                aimStr = skillVO.hitDesc;
                actionType = skillVO.skillActionType;
            }

            // Targets take the opposite colour to the actor, so the own side is always green and
            // the other side cyan, whichever side acts.
            string toColorStart;
            if (sfi.UserInfo.Horde == StructBattlefieldUserInfo.HordeType.MINE)
            {
                strFrom = "[00FF00]" + strFrom + "[-] ";
                toColorStart = "[66FFFF]";
            }
            else
            {
                strFrom = "[66FFFF]" + strFrom + "[-] ";
                toColorStart = "[00FF00]";
            }
            foreach (StructBattlefieldUserInfo target in sfi.EffectGroup)
            {
                //更新战斗快照：当前最新生命等数据
                _setUnitSnap(target);

                string unitTo = toColorStart + _getUnitName(target.RoleName) + "[-]";
                string strHp = null;
                // Action type 3 prints the hp change unchanged in green. Type 4 skips the $value$
                // replacement. Every other type prints the negated change in red, so an HpChange
                // of -120 prints 120.
                if (actionType == 3)
                {
                    strHp = "[00CC00]" + (target.HpChange) + "[-]";
                }
                else if (actionType != 4)
                {
                    strHp = "[e51c1c]" + -target.HpChange + "[-]";
                }
                // hitDesc is a template whose $from$, $skillName$, $to$ and $value$ markers are
                // filled by plain string replacement.
                log = aimStr;
                log = log.Replace("$from$", strFrom);
                log = log.Replace("$skillName$", skillName);
                log = log.Replace("$to$", unitTo);
                if (strHp != null)
                    log = log.Replace("$value$", strHp);
                // A critical hit (IsBeCri 2) takes precedence over the dodge tag, which is shown
                // when Hit is not 1. The immune and death tags can be added on top of either.
                if (target.IsBeCri == 2)
                {
                    log = log + " [e5761c]<暴击>[-]";
                }
                else if (target.Hit != 1)
                {
                    log = log + " [FFFF00]<闪避>[-]";
                }
                if (target.ImmuneHurt == 2)
                {
                    log = log + " [e5761c]<免疫>[-]";
                }
                if (target.RemainHp <= 0)
                {
                    log = log + " [e51c1c]<死亡>[-]";
                }
                // Rounds are shown 1-based, so index 0 prints as round 1.
                log = "[FF8000]【" + (m_nRoundIndex + 1) + "】[-]" + log;
                _addLog(log, false);
            }
        }

        /// <summary>
        /// Maps effect codes 1 to 14 to display words; any other code gives the unknown-effect
        /// word.
        /// </summary>
        private string _getEffectByType(int n)
        {
            switch (n)
            {
                case 1: return "眩晕";
                case 2: return "伤血";
                case 3: return "回血";
                case 4: return "吸血";
                case 5: return "攻击";
                case 6: return "防御";
                case 7: return "暴击";
                case 8: return "命中";
                case 9: return "闪避";
                case 10: return "韧性";
                case 11: return "血量";
                case 12: return "蓝量";
                case 13: return "经验";
                case 14: return "银币";
                default:
                    return "未知效果";
            }
        }

        /// <summary>
        /// Only an exact match with the local nickname is replaced; every other name passes through
        /// unchanged.
        /// </summary>
        private string _getUnitName(string strName) { return strName == m_strMyName ? "你" : strName; }
        private CSkillVO _getSkillByLongId(int id) { return m_skillDB.getCSkillVO(id); }
        private string _getSkillNameByLongId(int id) { return m_skillDB.getCSkillVO(id).skillName; }
        private string _getSkillNameById(int id) { return m_skillDB.getCSkillVO(id).skillName; }
        /// <summary>
        /// 获取技能信息
        /// </summary>
        /// <param name="id">技能id</param>
        /// <returns></returns>
        private CSkillVO _getSkillById(int id) { return m_skillDB.getCSkillVO(id); }

        /// <summary>
        /// 获取物品名字
        /// </summary>
        /// <param name="id">物品ID</param>
        /// <param name="qty">物品品质</param>
        /// <param name="cnt"></param>
        /// <returns></returns>
        public string getItemName(int id, int qty, int cnt)
        {
            // Known items render as a quality-coloured name followed by "x" and the count, for
            // example "Namex3". Unknown ids give a missing marker followed by the id.
            CEquipmentVO equipVO = m_equipDB.getCEquipmentVO(id);
            if (equipVO != null)
            {
                string color = Utils.getColorByQuality(qty);
                return "[" + color + "]" + equipVO.name + "x" + cnt + "[-]";
            }
            return "缺" + id;
        }

        private string _getBuffName(int buffId)
        {
            // Unknown buff ids give the same missing marker followed by the id.
            CbuffVO vo = m_buffDB.getCbuffVO(buffId);
            if (vo != null) return vo.buffName;
            return "缺" + buffId;
        }

        private void _setUnitSnap(StructBattlefieldUserInfo sfb)
        {
            // Uses the same "horde_position" key that updateBattleData builds, so horde 1 at
            // position 2 gives "1_2". A unit absent from the initial role list makes the
            // dictionary indexer throw KeyNotFoundException.
            BattleSnapUnitVO unitSnap = _getUnitSnap((int)sfb.Horde + "_" + sfb.Position);
            unitSnap.hp = sfb.RemainHp;
            unitSnap.mp = sfb.RemainMp;
            unitSnap.armor = sfb.Armor;
            unitSnap.buffs = sfb.BuffList;
        }

        private BattleSnapUnitVO _getUnitSnap(string k)
        {
            return m_voSnap.dicUnits[k];
        }

        /// <summary>
        /// 设置最近同伴单位的虚幻技能状态
        /// </summary>
        /// <param name="horde"></param>
        /// <param name="pos"></param>
        /// <param name="bActive"></param>
        public void setUnitSnapGhost(int horde, int pos, bool bActive = false)
        {
            // Keyed the same way as _setUnitSnap, so the unit must be in the current battle's
            // snapshot.
            BattleSnapUnitVO unitSnap = _getUnitSnap(horde + "_" + pos);
            unitSnap.activeGhost = bActive;
        }

        public void updateBattleData(MsgFightResult msgFightResult)
        {
            // Incoming data ends the wait for the online report, so its timeout is stopped first.
            if (m_timerCheckOnlineReportTimeout != null) { m_timerCheckOnlineReportTimeout.stop(); }
            m_msgFightResult = msgFightResult;
            m_timerMain.delay = 1000;
            m_timerMain.repeatCount = 0;
            m_bFighting = true;
            // An index of -1 makes the first tick's increment land on action 0 of round 0.
            m_nFightIndex = -1;
            m_nRoundIndex = 0;
            // The fight type picks the map. Type 3 uses a fixed map id, 6 the hero map plus the
            // layer on fight, 7 only a name from the battle model with mapVO left unchanged, and
            // every other type the PvE map.
            if (msgFightResult.FightType == 3)
            {
                mapVO = MVCCharge.Instance.fetchModel<CMapDBModel>().getCMapVO(5999998);
                currentMapTitle = mapVO.name;
            }
            else if (msgFightResult.FightType == 6)
            {
                mapVO = m_battleModel.heroMapVO;
                currentMapTitle = mapVO.name + "第" + m_battleModel.heroTowerLayerOnFighting + "层";
            }
            else if (msgFightResult.FightType == 7)
            {
                currentMapTitle = m_battleModel.DragonMapName;
            }
            else
            {
                mapVO = m_battleModel.pveMapVO;
                currentMapTitle = mapVO.name;
            }

            // A fresh snapshot is built for each battle. Its keys are "horde_position", so two
            // roles on the same side and position make Add throw ArgumentException.
            Dictionary<string, BattleSnapUnitVO> m_map = new Dictionary<string, BattleSnapUnitVO>();
            foreach (StructFightRoleInitInfo u in msgFightResult.FightRoleInfo)
            {
                BattleSnapUnitVO vo = new BattleSnapUnitVO();
                vo.buffs = new List<int>();
                vo.hp = u.Hp;
                vo.maxHp = u.MaxHp;
                vo.mp = u.Mp;
                vo.maxMp = u.MaxMp;
                vo.roleId = u.RoleId;
                vo.name = u.RoleName;
                vo.roleType = (int)u.Type;
                vo.position = u.Position;
                vo.horde = (int)u.Horde;
                vo.level = u.Level;
                m_map.Add(vo.horde + "_" + vo.position, vo);
            }
            m_voSnap.roundIndex = 0;
            m_voSnap.dicUnits = m_map;

            // Drops the last log line, which during a countdown is the remaining-time line, before
            // logging the start of the battle.
            _removeLastLog();
            _addLog("开始战斗！", false);
            //通知表现层初始化战斗界面
            if (m_delegateStartBattle != null)
                m_delegateStartBattle(msgFightResult.FightRoleInfo);

            // Round 0 is announced here; _mainLoop announces the later rounds.
            if (m_delegateStartRound != null)
                m_delegateStartRound(currentRound);

            // Playback starts now unless paused, in which case it starts on resume.
            if (m_bPaused)
            {
                m_bNeedResetWhenResume = true;
            }
            else
            {
                m_timerMain.reset();
            }
        }

        public void addLog(string str)
        {
            // Inserts before the newest line, so a trailing countdown line stays last. An empty
            // list uses index 0.
            int idx = Math.Max(0, m_listLog.Count - 1);
            _addLog(str, false, idx);
        }

        /// <summary>
        /// Splits the text on newlines. Each piece is either appended, evicting the oldest entry
        /// first once the list is full, or inserted at idx clamped to the list's bounds. Null or
        /// empty text is ignored unless allowEmptyLog is set.
        /// </summary>
        private void _addLog(string str, bool allowEmptyLog = false, int idx = -1)
        {
            if (!allowEmptyLog)
            {
                if (str == null || str.Length == 0) return;
            }
            string[] pieces = str.Split('\n');
            int num = pieces.Length;
            m_nTotalLogs += num;
            for (int i = 0; i < num; i++)
            {
                if (m_listLog.Count >= _MAX_LOG_COUNTS)
                {
                    m_listLog.RemoveAt(0);
                }
                if (idx == -1)
                {
                    m_listLog.Add(pieces[i]);
                }
                else
                {
                    idx = Math.Max(0, Math.Min(idx, m_listLog.Count - 1));
                    m_listLog.Insert(idx, pieces[i]);
                }
            }
        }
        private void _removeLastLog()
        {
            // Does nothing on an empty list.
            if (m_listLog.Count > 0)
                m_listLog.RemoveAt(m_listLog.Count - 1);
        }



        /// <summary>
        /// 获取战斗记录文本
        /// </summary>
        /// <param name="nNum">指定尾部获取几行日志</param>
        /// <returns> </returns>
        public string getLogText(int nNum = 10)
        {
            // Walks backward from the end and prepends each line, giving the last nNum lines
            // oldest first. Lines A, B, C with nNum 2 give "B\nC", and asking for more lines than
            // exist returns all of them.
            string str = string.Empty;
            int n = m_listLog.Count;
            nNum = Math.Min(n, nNum);
            while (nNum > 0)
            {
                nNum--;
                n--;
                str = m_listLog[n] + (str != string.Empty ? "\n" : string.Empty) + str;
            }
            return str;
        }

        public List<string> getAllLog()
        {
            // Returns the live list itself, so callers see later additions and trimming.
            return m_listLog;
        }

        public void clearLogs()
        {
            // Replaces the list, so a list obtained earlier from getAllLog keeps its old lines.
            m_listLog = new List<string>();
        }


        public void dispose()
        {
            // Disposes and drops both timers, clears the singleton, the result, the log, and the
            // start, fight, round and CD listeners, and resets m_bRunning so that Instance and
            // start can build everything again.
            if (m_timerMain != null)
            {
                m_timerMain.dispose();
                m_timerMain = null;
            }
            if (m_timerCheckOnlineReportTimeout != null)
            {
                m_timerCheckOnlineReportTimeout.dispose();
                m_timerCheckOnlineReportTimeout = null;
            }
            m_instance = null;
            m_msgFightResult = null;
            m_delegateStartBattle = null;
            m_delegateStartFight = null;
            m_delegateStartRound = null;
            m_delegateCD = null;
            m_listLog = null;
            m_bRunning = false;
        }
    }
}
