/*
 * Keeps the client-side state of the mining feature and exchanges it with the server. Each public
 * request_ method sends one socket message. The matching _Msg...Result handler, registered in
 * _initModel, checks for Result == "TRUE". On success most handlers re-request the mine list,
 * which rebuilds mStructChaMiningInfo and mMineInfoList and fires their bindings; on failure they
 * pop up ResultMsg. A timer rescans mMineInfoList to keep hasMine up to date, and it is stopped
 * from each list request until that reply arrives. Bomb results are kept in mZhanDanAwardList for
 * later readers such as the window's explosion animation.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using teltabex.mvc;
using teltabex.commands;
using teltabex.vo;
using game.common.model;
using game.service.data;
using game.service.socket;
using game.modules.config.models;
using game.modules.bag.model;
using game.modules.mainModule.model;
using teltabex.assistant.manager;
using game.modules.digMine.model.vo;
using game.modules.config.models.dbvo;
using teltabex.assistants.ui;
using game.common.utils;
using game.modules.digMine.commands;

namespace game.modules.digMine.model
{
    public class DigMineModel : WGameModel
    {
        /// <summary>
        /// The last successful server snapshot of mining progress. Views bind to it by the name
        /// "mStructChaMiningInfo".
        /// </summary>
        public StructChaMiningInfo mStructChaMiningInfo;
        /// <summary>
        /// Mine entries built by SetMineInfo and sorted by template level. The whole list is
        /// replaced, not patched, on every successful list reply.
        /// </summary>
        public List<MineInfoVO> mMineInfoList;
        private MainModel mMainModel;
        /// <summary>
        /// Mines from the latest successful bomb reply. It starts empty, so a reader that runs
        /// before any bomb sees no awards.
        /// </summary>
        public List<StructGetMine> mZhanDanAwardList = new List<StructGetMine>();
        /// <summary>
        /// Copied from MaxMiners after a successful hire. Its binding is what triggers the hire
        /// effect in DigMineWindow.
        /// </summary>
        public int kuanggong;

        private bool m_hasMine;
        private WTimer m_timerCheckMine;

        /// <summary>
        /// Setting this always fires the "hasMine" binding, so _checkMineTime assigns it only when
        /// the value actually changes.
        /// </summary>
        public bool hasMine
        {
            get { return m_hasMine; }
            set
            {
                m_hasMine = value;
                updateBinding("hasMine");
            }
        }

        protected override void _initModel()
        {
            base._initModel();

            mMainModel = mvcCharge.fetchModel<MainModel>();

            // Handlers are registered before the first request at the end of this method, so the
            // reply to that request already has a handler.
            addSocketCallBack(SocketCmdType.SMsgGetMineInfo, _MsgGetMineInfoResult);
            addSocketCallBack(SocketCmdType.SMsgEmployMiner, _MsgEmployMinerResult);
            addSocketCallBack(SocketCmdType.SMsgStartMine, _MsgStartMineResult);
            addSocketCallBack(SocketCmdType.SMsgHarvestMine, _MsgHarvestMineResult);
            addSocketCallBack(SocketCmdType.SMsgClearTimeMine, _MsgClearTimeMineResult);
            addSocketCallBack(SocketCmdType.SMsgBombMine, _MsgBombMineResult);
             //検測营地是否可以采矿
            WTimerCallBack timerCallback = new WTimerCallBack();
            timerCallback.onRunning = _checkMineTime;
            // The timer is created here but not started. Only _MsgGetMineInfoResult starts it, so
            // the first scan comes after the first list reply.
            m_timerCheckMine = new WTimer(1 * 1000, 0, false, timerCallback);

            request_MsgGetMineInfoData();
        }

        /// <summary>
        /// Timer callback. A mine counts as ready when it is open, has a nonzero MineTime, and
        /// either its MineHarvest flag is 1 or enough server time has passed for its chosen
        /// duration. The scan stops at the first ready mine.
        /// </summary>
        private void _checkMineTime(object para)
        {
            bool tmpHasMine = false;
            foreach (MineInfoVO info in mMineInfoList)
            {
                if (!info.isOpen || info.info.MineTime == 0)
                    continue;

                if (info.info.MineHarvest == 1)
                {
                    tmpHasMine = true;
                    break;
                }

                int times = 0;
                // MineTimeType 1, 2 or 3 picks the matching template interval. Any other value
                // leaves times at 0, so that mine reads as ready as soon as server time reaches
                // MineTime.
                switch (info.info.MineTimeType)
                {
                    case 1: times = info.cdata.intervalTime; break;
                    case 2: times = info.cdata.intervalTime2; break;
                    case 3: times = info.cdata.intervalTime3; break;
                }
                // The interval is multiplied by 60 before the comparison. For example, type 2 with
                // intervalTime2 = 30 needs ServerTime - MineTime >= 1800.
                if (ServerTime.getServerTime() - info.info.MineTime >= times * 60)
                {
                    tmpHasMine = true;
                    break;
                }
            }

            if (m_hasMine != tmpHasMine)
                hasMine = tmpHasMine;
        }

        //矿山列表数据查询
        public void request_MsgGetMineInfoData()
        {
            // Stops the readiness scan while mMineInfoList is about to be replaced. The reply
            // handler restarts it whether the reply succeeded or not.
            m_timerCheckMine.stop();

            MsgGetMineInfoData data = new MsgGetMineInfoData();
            data.CharacterId = mMainModel.roleId;
            sendSocket((int)SocketCmdType.CMsgGetMineInfo, data);
        }
        private void _MsgGetMineInfoResult(SocketReceivedCommandCell cell)
        {
            MsgGetMineInfoResult data = cell.getData<MsgGetMineInfoResult>();
            if (data.Result == "TRUE")
            {
                mStructChaMiningInfo = data.MineInfo;
                SetMineInfo(data.MineInfo);

                // Both bindings fire only after both fields are assigned, so listeners never see
                // one field updated and the other stale.
                updateBinding("mStructChaMiningInfo");
                updateBinding("mMineInfoList");
            }
            else PopUpTextManager.getInstance().add(data.ResultMsg);
            m_timerCheckMine.start();
        }
        /// <summary>
        /// Builds one MineInfoVO per mining template and attaches the server record whose MineId
        /// equals the template key; info stays null when none matches. An entry is open when
        /// MineLevel reaches the template level. The list is then sorted by level and cut to
        /// MineInfo.Count + 1 entries, so 5 templates and 2 server records give the 3 lowest-level
        /// mines.
        /// </summary>
        private void SetMineInfo(StructChaMiningInfo mdata)
        {
            List<MineInfoVO> list = new List<MineInfoVO>();
            CMiningTempleteDBModel cMining = mvcCharge.fetchModel<CMiningTempleteDBModel>();
            foreach (KeyValuePair<int, game.common.vo.ObjectVO> item in cMining.getCollection())
            {
                MineInfoVO vo = new MineInfoVO();
                CMiningTempleteVO vo2 = item.Value as CMiningTempleteVO;
                vo.cdata = vo2;
                if (mdata.MineInfo.FindIndex(a => a.MineId == item.Key) != -1)
                {
                    vo.info = mdata.MineInfo.Find(a => a.MineId == item.Key);
                }
                if (mdata.MineLevel >= vo2.level)
                {
                    vo.isOpen = true;
                }
                else
                {
                    vo.isOpen = false;
                }		
                list.Add(vo);
            }
            // Templates with equal level have no tie-break, so their relative order is not fixed.
            list.Sort((MineInfoVO a, MineInfoVO b) => 
            {
                if (a.cdata.level > b.cdata.level) return 1;
                else if (a.cdata.level < b.cdata.level) return -1;
                return 0;
            });
            // Math.Min keeps the range in bounds when the server reports as many records as there
            // are templates, or more.
            this.mMineInfoList = list.GetRange(0, Math.Min(mdata.MineInfo.Count + 1, list.Count));
        }

        //矿山招募数据查询
        public void request_MsgEmployMinerData()
        {
            MsgEmployMinerData data = new MsgEmployMinerData();
            data.CharacterId = mMainModel.roleId;
            sendSocket((int)SocketCmdType.CMsgEmployMiner, data);
        }
        /// <summary>
        /// On success this re-requests the list, shows a fixed popup and updates kuanggong, whose
        /// binding plays DigMineWindow's hire effect.
        /// </summary>
        private void _MsgEmployMinerResult(SocketReceivedCommandCell cell)
        {
            MsgEmployMinerResult data = cell.getData<MsgEmployMinerResult>();
            if (data.Result == "TRUE")
            {
                request_MsgGetMineInfoData();
                PopUpTextManager.getInstance().add("招募成功");
                kuanggong = data.MaxMiners;
                updateBinding("kuanggong");
            }
            else PopUpTextManager.getInstance().add(data.ResultMsg);
        }

        //开始采矿数据
        public void request_MsgStartMineData(int id, int timeType)
        {
            // timeType uses the codes 1 to 3 that DigMineTimeWindow assigns and that
            // _checkMineTime maps to template intervals.
            MsgStartMineData data = new MsgStartMineData();
            data.CharacterId = mMainModel.roleId;
            data.MineId = id;
            data.MineTimeType = timeType;
            sendSocket((int)SocketCmdType.CMsgStartMine, data);
        }
        private void _MsgStartMineResult(SocketReceivedCommandCell cell)
        {
            MsgStartMineResult data = cell.getData<MsgStartMineResult>();
            if (data.Result == "TRUE")
            {
                request_MsgGetMineInfoData();
            }
            else PopUpTextManager.getInstance().add(data.ResultMsg);
        }

        //收获采矿数据
        public void request_MsgHarvestMineData(int id)
        {
            MsgHarvestMineData data = new MsgHarvestMineData();
            data.CharacterId = mMainModel.roleId;
            data.MineId = id;
            sendSocket((int)SocketCmdType.CMsgHarvestMine, data);
        }
        /// <summary>
        /// After the popups it opens ExplodeMineAwardWindow with the whole result object; that
        /// window picks its harvest layout from the type of the parameter.
        /// </summary>
        private void _MsgHarvestMineResult(SocketReceivedCommandCell cell)
        {
            MsgHarvestMineResult data = cell.getData<MsgHarvestMineResult>();
            if (data.Result == "TRUE")
            {
                request_MsgGetMineInfoData();
                SetAwardItem(data);
                sendCommand<OpenWindowCommand>(new WindowVO("ExplodeMineAwardWindow",data));
            }
            else PopUpTextManager.getInstance().add(data.ResultMsg);
        }
        /// <summary>
        /// Shows one popup for the main mined item, then one per loot entry. Loot items with no
        /// equipment template produce no popup.
        /// </summary>
        private void SetAwardItem(MsgHarvestMineResult mItem)
        {
            CEquipmentDBModel cEquipment = mvcCharge.fetchModel<CEquipmentDBModel>();
            CEquipmentVO vo = cEquipment.getCEquipmentVO(mItem.MineItemTempleteId);
            PopUpTextManager.getInstance().add("[3cc800]获得" + vo.name + " x" + mItem.MineItemNums + "[-]");
            foreach (var item in mItem.LootInfo)
            {
                CEquipmentVO vo1 = cEquipment.getCEquipmentVO(item.ItemId);
                if (vo1 != null)
                    PopUpTextManager.getInstance().add("[3cc800]获得" + vo1.name + " x" + item.ItemCount + "[-]");
            }
        }

        //使用钻石
        public void request_MsgClearTimeMineData(int id)
        {
            MsgClearTimeMineData data = new MsgClearTimeMineData();
            data.CharacterId = mMainModel.roleId;
            data.MineId = id;
            sendSocket((int)SocketCmdType.CMsgClearTimeMine, data);
        }
        private void _MsgClearTimeMineResult(SocketReceivedCommandCell cell)
        {
            MsgClearTimeMineResult data = cell.getData<MsgClearTimeMineResult>();
            if (data.Result == "TRUE")
            {
                request_MsgGetMineInfoData();

                // ExpendGold from the reply is shown as the amount spent.
                PopUpTextManager.getInstance().add("[ff0000]消耗元宝"+data.ExpendGold+"[-]");
            }
            else PopUpTextManager.getInstance().add(data.ResultMsg);
        }

        //爆破矿山
        public void request_MsgBombMineData(int type)
        {
            MsgBombMineData data = new MsgBombMineData();
            data.CharacterId = mMainModel.roleId;
            // The bomb type codes 1, 2 and 3 come from DigMineWindow's three bomb buttons.
            data.BowbType = type;
            sendSocket((int)SocketCmdType.CMsgBombMine, data);
        }
        private void _MsgBombMineResult(SocketReceivedCommandCell cell)
        {
            MsgBombMineResult data = cell.getData<MsgBombMineResult>();
            if (data.Result == "TRUE")
            {
                // The list is stored before the command is sent, so later readers such as
                // DigMineWindow's end-of-animation action see this reply's mines.
                mZhanDanAwardList = data.Mines;
                sendCommand<OnMineExpCommand>(mZhanDanAwardList);
            }
            else PopUpTextManager.getInstance().add(data.ResultMsg);
        }
    }
}
