/*
 * Keeps the player's guild state in step with the server over the socket. _initModel builds the
 * job permission table, registers one handler for each reply or push command, then requests the
 * player's own guild. Most action replies go through _checkResult; on success they ask for the
 * guild info again, so societyInfo, contribution and join requests are all refreshed from that one
 * reply. Views read the public fields after updateBinding announces them. notice is recomputed
 * whenever dinners, tasks or join requests change.
 */
using System.Collections.Generic;
using game.common.model;
using game.modules.config.models;
using game.modules.config.models.dbvo;
using game.modules.mainModule.model;
using game.modules.sociaty.commands;
using game.modules.task.commands;
using game.modules.task.models;
using game.modules.task.models.vo;
using game.service.data;
using game.service.protocols;
using game.service.socket;
using teltabex.assistants.ui;

namespace game.modules.sociaty.model
{
    /// <summary>
    /// 血盟模型：我的血盟、成员、申请、签到、宴会、排行、贡献
    /// 职位：0成员，1副盟主，2盟主
    /// </summary>
    public class SociatyModel : WGameModel
    {
        public MsgGetGuildInfoResult societyInfo = new MsgGetGuildInfoResult();//我的血盟，GuildId为0表示未加入
        public List<StructGuildRequestInfo> requestedJoinMySociatyUsers = new List<StructGuildRequestInfo>();//申请加入我的血盟的人
        public List<StructUserRequestGuild> myRequestedSociaties = new List<StructUserRequestGuild>();//我申请过的血盟
        /// <summary>
        /// Current page of the guild browser, replaced by each list reply; null until the first
        /// reply.
        /// </summary>
        public MsgGetGuildListResult GuildList;
        /// <summary>
        /// Kept apart from GuildList so a search does not overwrite the page being browsed.
        /// </summary>
        public MsgGetGuildListResult SearchGuildList;
        public List<StructGuildInfo> mGuildRankingList;
        public MsgGetGuildMemberResult MemberResult;
        public MsgGetGuildDinnerResult GuildDinnerInfo;
        public int ContributionValue;//我的贡献值
        /// <summary>
        /// Filled once by _initJobStruct with nine keys, from 0_0 to 2_2.
        /// </summary>
        public Dictionary<string, SocietyJobStructVO> dicJobStruct;//key：我的职位_对方职位

        public bool hasDinner;//有可参加的宴会
        public bool hasTask;//有可领奖的血盟任务
        public bool notice;//血盟红点

        private List<TaskInfoVO> m_sociatyTaskList;
        private MainModel m_mainModel;
        /// <summary>
        /// True from sending an exit request until the next guild info reply, so leaving on purpose
        /// is not taken for being kicked.
        /// </summary>
        private bool m_bExiting;
        /// <summary>
        /// Makes sure the task and dinner queries for the red dot go out only once, on the first
        /// reply that shows membership.
        /// </summary>
        private bool m_bNoticeRequested;

        protected override void _initModel()
        {
            base._initModel();
            m_mainModel = mvcCharge.fetchModel<MainModel>();
            _initJobStruct();

            // Handlers are registered before the request at the end of this method, so its reply
            // has a handler waiting.
            addSocketCallBack(SocketCommands.GET_MY_SOCIETY, _onGuildInfo);
            addSocketCallBack(SocketCommands.GET_SOCIETY_MEMBER_INFO, _onGuildMember);
            addSocketCallBack(SocketCommands.GET_SOCIETIES_LIST, _onGuildList);
            addSocketCallBack(SocketCommands.SOCIETY_SEARCH_GUILD, _onSearchGuild);
            addSocketCallBack(SocketCommands.SOCIETY_GUILDRANKING_DATA, _onGuildRanking);
            addSocketCallBack(SocketCommands.JOIN_SOCIETY, _onJoinGuild);
            // Quit, description change, creation and join-request handling share one handler: show
            // the error, or read the guild info again.
            addSocketCallBack(SocketCommands.QUIT_SOCIETY, _onRefreshResult);
            addSocketCallBack(SocketCommands.SET_SOCIETY_DESC, _onRefreshResult);
            addSocketCallBack(SocketCommands.CREATE_SOCIETY, _onRefreshResult);
            addSocketCallBack(SocketCommands.GUILD_OPERATEJOIN_DATA, _onRefreshResult);
            addSocketCallBack(SocketCommands.SET_MEMBER_SOCIETY_JOB, _onMemberResult);
            addSocketCallBack(SocketCommands.SET_MEMBER_SOCIETY_REMOVE, _onMemberResult);
            addSocketCallBack(SocketCommands.SOCIETY_SIGN_IN, _onSignIn);
            addSocketCallBack(SocketCommands.SOCIETY_GETGUILD_DINNER, _onGuildDinner);
            addSocketCallBack(SocketCommands.SOCIETY_OPENGUID_DINNER, _onDinnerResult);
            addSocketCallBack(SocketCommands.SOCIETY_JOINGUILD_DINNER, _onDinnerResult);
            //推送：有人申请入盟、我的申请被处理、贡献变化 → 刷新我的血盟；有新宴会 → 刷新宴会
            addSocketCallBack(SocketCommands.SYNC_GUILDREQUEST_DATA, _onSyncGuild);
            addSocketCallBack(SocketCommands.SYNC_GUILDREQUESTBACK_DATA, _onSyncGuild);
            addSocketCallBack(SocketCommands.SOCIETY_CONTRIBUTION_VALUE, _onSyncGuild);
            addSocketCallBack(SocketCommands.SOCIETY_NEW_DINNER, _onSyncDinner);

            // Asks for the player's own guild as soon as the model starts.
            requestMySociety();
        }

        private void _initJobStruct()
        {
            // Sprite for the other member's job, indexed by that job number.
            string[] jobSprites = { "com_ChengYuan", "com_FuMengZhu", "com_MengZhu" };
            dicJobStruct = new Dictionary<string, SocietyJobStructVO>();
            for (int myJob = 0; myJob < 3; myJob++)
            {
                for (int job = 0; job < 3; job++)
                {
                    SocietyJobStructVO vo = new SocietyJobStructVO();
                    vo.jobspName = jobSprites[job];
                    // Worked keys: 2_0 gives up and remove; 2_1 gives up, down and remove; 1_0
                    // gives only remove; every 0_x key and every equal pair grant nothing.
                    vo.up = myJob == 2 && job < 2;//盟主：成员升副盟主，副盟主接任盟主
                    vo.down = myJob == 2 && job == 1;//盟主：副盟主降为成员
                    vo.remove = myJob > job;//踢出职位比自己低的
                    dicJobStruct.Add(myJob + "_" + job, vo);
                }
            }
        }

        /// <summary>
        /// 血盟任务（由TaskModel填入）
        /// </summary>
        public List<TaskInfoVO> SociatyTaskList
        {
            get { return m_sociatyTaskList; }
            set
            {
                m_sociatyTaskList = value;
                // A null list clears hasTask; otherwise any task with the win status sets it.
                hasTask = value != null && value.Exists(t => t.TaskData.TaskStatus == TaskResultType.TASK_STATUS_WIN);
                _updateNotice();
            }
        }

        private void _updateNotice()
        {
            // Any one of the three sources turns the red dot on; the notice binding fires every
            // time, even when the value is unchanged.
            notice = hasDinner || hasTask || requestedJoinMySociatyUsers.Count > 0;
            updateBinding("notice");
        }

        private bool _checkResult(MsgGuildResult data)
        {
            // Success is only the exact string TRUE; anything else shows ResultMsg as a popup and
            // returns false.
            if (data.Result == "TRUE")
                return true;
            PopUpTextManager.getInstance().add(data.ResultMsg);
            return false;
        }

        #region 我的血盟
        public void requestMySociety()
        {
            // Like every request here, it carries the role id from MainModel.
            MsgGetGuildInfoData data = new MsgGetGuildInfoData();
            data.CharacterId = m_mainModel.roleId;
            sendSocket(SocketCommands.GET_MY_SOCIETY, data);
        }

        private void _onGuildInfo(SocketReceivedCommandCell cell)
        {
            MsgGetGuildInfoResult data = cell.getData<MsgGetGuildInfoResult>();
            // Counts as kicked when the old info had a guild, the new one has none, and no exit
            // was requested. This must read societyInfo before the assignment below replaces it.
            bool kicked = societyInfo.GuildId > 0 && data.GuildId == 0 && !m_bExiting;
            // Cleared on every reply, so a later removal after rejoining is still detected.
            m_bExiting = false;
            societyInfo = data;
            ContributionValue = data.GuildContribute;
            // Both request lists are replaced by the reply's lists, not merged.
            requestedJoinMySociatyUsers = data.GuildRequestInfo;
            myRequestedSociaties = data.UserRequestGuild;
            updateBinding("societyInfo");
            updateBinding("ContributionValue");
            updateBinding("requestedJoinMySociatyUsers");
            // Runs after the join requests are replaced, so the red dot counts the new ones.
            _updateNotice();
            if (kicked)
            {
                sendCommand<BeiTiExitSociatyWindowCommand>(null);
            }
            // Task data of type 2 and the dinner list are requested here; the dinner reply sets
            // hasDinner.
            if (data.GuildId > 0 && !m_bNoticeRequested)
            {
                //首次得知在血盟中：查询血盟任务与宴会，用于红点
                m_bNoticeRequested = true;
                mvcCharge.fetchModel<TaskModel>().requestTaskData(2);
                reuqest_MsgGetGuildDinnerData();
            }
        }

        private void _onSyncGuild(SocketReceivedCommandCell cell)
        {
            // Pushes are used only as a signal; the guild info is fetched fresh.
            requestMySociety();
        }

        private void _onRefreshResult(SocketReceivedCommandCell cell)
        {
            if (_checkResult(cell.getData<MsgGuildResult>()))
                requestMySociety();
        }

        public void requestSignIn()
        {
            MsgGuildSignInData data = new MsgGuildSignInData();
            data.CharacterId = m_mainModel.roleId;
            sendSocket(SocketCommands.SOCIETY_SIGN_IN, data);
        }

        private void _onSignIn(SocketReceivedCommandCell cell)
        {
            // The result goes to the sign-in command first, then the guild info is read again.
            sendCommand<SociatySignResultCommand>(cell.getData<MsgGuildSignInResult>());
            requestMySociety();
        }

        public void request_MsgSetGuildMessageData(string notice, string intro)
        {
            MsgSetGuildMessageData data = new MsgSetGuildMessageData();
            data.CharacterId = m_mainModel.roleId;
            data.GuildNotice = notice;
            data.GuildIntro = intro;
            sendSocket(SocketCommands.SET_SOCIETY_DESC, data);
        }

        public void request_MsgExitGuildData()
        {
            // Set before sending, so the guild info reply that follows is not treated as a kick.
            m_bExiting = true;
            MsgExitGuildData data = new MsgExitGuildData();
            data.CharacterId = m_mainModel.roleId;
            sendSocket(SocketCommands.QUIT_SOCIETY, data);
        }

        /// <summary>
        /// 处理入盟申请：type 1同意，2拒绝，4全部拒绝（chaId为-1）
        /// </summary>
        public void request_MsgOperateJoinGuildData(int chaId, int type)
        {
            MsgOperateJoinGuildData data = new MsgOperateJoinGuildData();
            data.CharacterId = m_mainModel.roleId;
            data.RequestId = chaId;
            data.OperateType = type;
            sendSocket(SocketCommands.GUILD_OPERATEJOIN_DATA, data);
        }
        #endregion

        #region 加入血盟
        public void requestCreateSociety(string name)
        {
            MsgCreateGuildData data = new MsgCreateGuildData();
            data.CharacterId = m_mainModel.roleId;
            data.GuildName = name;
            sendSocket(SocketCommands.CREATE_SOCIETY, data);
        }

        public void requestGuildList(int page)
        {
            MsgGetGuildListData data = new MsgGetGuildListData();
            data.CharacterId = m_mainModel.roleId;
            data.PageIndex = page;
            sendSocket(SocketCommands.GET_SOCIETIES_LIST, data);
        }

        private void _onGuildList(SocketReceivedCommandCell cell)
        {
            GuildList = cell.getData<MsgGetGuildListResult>();
            updateBinding("GuildList");
        }

        public void requestSearchGuild(int guildId)
        {
            MsgSearchGuildData data = new MsgSearchGuildData();
            data.CharacterId = m_mainModel.roleId;
            data.GuildId = guildId;
            sendSocket(SocketCommands.SOCIETY_SEARCH_GUILD, data);
        }

        private void _onSearchGuild(SocketReceivedCommandCell cell)
        {
            SearchGuildList = cell.getData<MsgGetGuildListResult>();
            updateBinding("SearchGuildList");
        }

        public void requestJoinGuild(StructGuildInfo info)
        {
            MsgJoinGuildData data = new MsgJoinGuildData();
            data.CharacterId = m_mainModel.roleId;
            data.GuildId = info.GuildId;
            sendSocket(SocketCommands.JOIN_SOCIETY, data);
        }

        private void _onJoinGuild(SocketReceivedCommandCell cell)
        {
            // On success only the command fires; the guild info is not read again here.
            if (_checkResult(cell.getData<MsgGuildResult>()))
                sendCommand<RequestSociatySuccessCommand>(null);
        }

        public void request_MsgGetGuildRankingData()
        {
            MsgGetGuildRankingData data = new MsgGetGuildRankingData();
            data.CharacterId = m_mainModel.roleId;
            sendSocket(SocketCommands.SOCIETY_GUILDRANKING_DATA, data);
        }

        private void _onGuildRanking(SocketReceivedCommandCell cell)
        {
            // Only the GuildInfo list is kept from the ranking reply.
            mGuildRankingList = cell.getData<MsgGetGuildListResult>().GuildInfo;
            updateBinding("mGuildRankingList");
        }
        #endregion

        #region 成员
        public void requestSocietyMember()
        {
            MsgGetGuildMemberData data = new MsgGetGuildMemberData();
            data.CharacterId = m_mainModel.roleId;
            sendSocket(SocketCommands.GET_SOCIETY_MEMBER_INFO, data);
        }

        private void _onGuildMember(SocketReceivedCommandCell cell)
        {
            MemberResult = cell.getData<MsgGetGuildMemberResult>();
            updateBinding("MemberResult");
        }

        /// <summary>
        /// 设置职位：type 0升职（副盟主升为盟主即禅让），1降职
        /// </summary>
        public void requestSetMemberJob(int type, int memberId)
        {
            MsgSetGuildMemberJobData data = new MsgSetGuildMemberJobData();
            data.CharacterId = m_mainModel.roleId;
            data.MemberId = memberId;
            data.OperateType = type;
            sendSocket(SocketCommands.SET_MEMBER_SOCIETY_JOB, data);
        }

        public void requestRemoveMember(int memberId)
        {
            MsgRemoveGuildMemberData data = new MsgRemoveGuildMemberData();
            data.CharacterId = m_mainModel.roleId;
            data.MemberId = memberId;
            sendSocket(SocketCommands.SET_MEMBER_SOCIETY_REMOVE, data);
        }

        private void _onMemberResult(SocketReceivedCommandCell cell)
        {
            // After a job change or a removal, both the member list and the guild info are read
            // again.
            if (_checkResult(cell.getData<MsgGuildResult>()))
            {
                requestSocietyMember();
                requestMySociety();
            }
        }
        #endregion

        #region 宴会
        public void reuqest_MsgGetGuildDinnerData()
        {
            MsgGetGuildDinnerData data = new MsgGetGuildDinnerData();
            data.CharacterId = m_mainModel.roleId;
            sendSocket(SocketCommands.SOCIETY_GETGUILD_DINNER, data);
        }

        private void _onGuildDinner(SocketReceivedCommandCell cell)
        {
            GuildDinnerInfo = cell.getData<MsgGetGuildDinnerResult>();
            int myId = m_mainModel.roleId;
            // A dinner is joinable when its DinnerId differs from the role id, the role is not in
            // JoinRoles, and seats remain. For example, 3 joined out of a maximum of 5, without
            // the player, sets hasDinner.
            hasDinner = GuildDinnerInfo.GuildDinner.Exists(d => d.DinnerId != myId && !d.JoinRoles.Contains(myId) && d.JoinRoles.Count < d.DinnerMaxRoles);
            updateBinding("GuildDinnerInfo");
            _updateNotice();
        }

        private void _onSyncDinner(SocketReceivedCommandCell cell)
        {
            // A new-dinner push simply reads the dinner list again.
            reuqest_MsgGetGuildDinnerData();
        }

        /// <summary>
        /// 开宴会：1标准，2高档，3奢华
        /// </summary>
        public void reuqest_MsgOpenGuildDinnerData(int type)
        {
            MsgOpenGuildDinnerData data = new MsgOpenGuildDinnerData();
            data.CharacterId = m_mainModel.roleId;
            data.DinnerType = type;
            sendSocket(SocketCommands.SOCIETY_OPENGUID_DINNER, data);
        }

        public void reuqest_MsgJoinGuildDinnerData(int dinnerId)
        {
            MsgJoinGuildDinnerData data = new MsgJoinGuildDinnerData();
            data.CharacterId = m_mainModel.roleId;
            data.DinnerId = dinnerId;
            sendSocket(SocketCommands.SOCIETY_JOINGUILD_DINNER, data);
        }

        private void _onDinnerResult(SocketReceivedCommandCell cell)
        {
            // A successful open or join refreshes both the dinners and the guild info.
            if (_checkResult(cell.getData<MsgGuildResult>()))
            {
                reuqest_MsgGetGuildDinnerData();
                requestMySociety();
            }
        }

        /// <summary>
        /// 开宴会者所得奖励的描述，如“银币X100”
        /// </summary>
        public List<string> getOpenDinnerRewardsDesc(int type)
        {
            CGuildDinnerVO vo = mvcCharge.fetchModel<CGuildDinnerDBModel>().getCGuildDinnerVO(type);
            List<string> list = new List<string>();
            // Each reward is listed only when positive, in this order: experience, contribution,
            // silver, then items.
            if (vo.guildExp > 0) list.Add("血盟经验X" + vo.guildExp);
            if (vo.guildContribute > 0) list.Add("血盟贡献X" + vo.guildContribute);
            if (vo.money > 0) list.Add("银币X" + vo.money);
            // Four item slots as id and count pairs. A slot is listed only when both are positive
            // and the equipment table returns a row; id 2001 with count 3 becomes that item's name
            // followed by X3.
            int[,] items = { { vo.item1TempleteId, vo.item1Counts }, { vo.item2TempleteId, vo.item2Counts }, { vo.item3TempleteId, vo.item3Counts }, { vo.item4TempleteId, vo.item4Counts } };
            CEquipmentDBModel equipDB = mvcCharge.fetchModel<CEquipmentDBModel>();
            for (int i = 0; i < 4; i++)
            {
                CEquipmentVO item = items[i, 0] > 0 && items[i, 1] > 0 ? equipDB.getCEquipmentVO(items[i, 0]) : null;
                if (item != null) list.Add(item.name + "X" + items[i, 1]);
            }
            // Empty when the row grants nothing positive.
            return list;
        }
        #endregion
    }
}
