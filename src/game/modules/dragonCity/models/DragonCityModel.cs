/*
 * Holds the team-fight state for the dragon city feature and talks to the server about it. The
 * request methods send the player's role id on three socket commands, and each reply handler
 * stores its result. A reply whose Result is exactly "TRUE" updates a binding of the same name;
 * any other reply shows ResultMsg as a popup. Views fill stageID and fightMemberIds, and
 * startFight checks that state before starting a team battle.
 */
using game.common.model;
using game.modules.battle.model;
using game.modules.battle.model.vo;
using game.modules.config.models;
using game.modules.config.models.dbvo;
using game.modules.mainModule.commands;
using game.modules.mainModule.model;
using game.modules.map.commands;
using game.service.data;
using game.service.protocols;
using game.service.socket;
using System.Collections.Generic;
using teltabex.assistants.ui;
using teltabex.mvc;

namespace game.modules.dragonCity.models
{
    public class DragonCityModel : WGameModel
    {
        /// <summary>
        /// Latest fight info. A reset reply updates its counters in place, and startFight reads its
        /// remaining count.
        /// </summary>
        public MsgGetTeamFightResult DragonCityInfo;
        public MsgRefreshTeamMemberResult DragonCityMember;
        /// <summary>
        /// Latest reset reply. Its counters are also copied into DragonCityInfo.
        /// </summary>
        public MsgResetTeamFightResult ResetBackInfo;

        // 游戏的阶段id
        public int stageID;
        // 游戏的全部队友id
        public List<int> fightMemberIds;

        public DragonCityModel()
        {
        }

        /// <summary>
        /// Registers the three reply handlers, so replies flow in through the socket callbacks
        /// rather than return values.
        /// </summary>
        protected override void _initModel()
        {
            base._initModel();
            this.addSocketCallBack(SocketCommands.TEAM_FIGHT, _onGetedTeamFightInfo);
            this.addSocketCallBack(SocketCommands.TEAM_MEMBER, _onGetedTeamMember);
            this.addSocketCallBack(SocketCommands.TEAM_RESET, _onResetTeam);
        }

        /// <summary>
        /// Asks for both the fight info and the member list, so one call fills both bindings.
        /// </summary>
        public void requestTeamFightInfo() 
        {
            MsgGetTeamFightData data = new MsgGetTeamFightData();
            data.CharacterId = mvcCharge.fetchModel<MainModel>().roleId;
            this.sendSocket(SocketCommands.TEAM_FIGHT, data);

            MsgRefreshTeamMemberData data1 = new MsgRefreshTeamMemberData();
            data1.CharacterId = data.CharacterId;
            this.sendSocket(SocketCommands.TEAM_MEMBER, data1);
        }

        public void requestRefreshTeam() 
        {
            MsgRefreshTeamMemberData data1 = new MsgRefreshTeamMemberData();
            data1.CharacterId = mvcCharge.fetchModel<MainModel>().roleId;
            this.sendSocket(SocketCommands.TEAM_MEMBER, data1);
        }

        private void _onGetedTeamFightInfo(SocketReceivedCommandCell cell) 
        {
            DragonCityInfo = cell.getData<MsgGetTeamFightResult>();
            if (DragonCityInfo.Result == "TRUE") {
                updateBinding("DragonCityInfo");
            }
            else
            {
                PopUpTextManager.getInstance().add(DragonCityInfo.ResultMsg);
            }
        }

        private void _onGetedTeamMember(SocketReceivedCommandCell cell) 
        {
            DragonCityMember = cell.getData<MsgRefreshTeamMemberResult>();
            if (DragonCityMember.Result == "TRUE")
            {
                // Each successful member refresh starts a new empty selection, dropping any
                // teammates picked before.
                fightMemberIds = new List<int>();
                updateBinding("DragonCityMember");
            }
            else
            {
                PopUpTextManager.getInstance().add(DragonCityMember.ResultMsg);
            }
        }

        public void requestResetTeam() 
        {
            MsgResetTeamFightData data = new MsgResetTeamFightData();
            data.CharacterId = mvcCharge.fetchModel<MainModel>().roleId;
            this.sendSocket(SocketCommands.TEAM_RESET, data);
        }

        private void _onResetTeam(SocketReceivedCommandCell cell) 
        {
            ResetBackInfo = cell.getData<MsgResetTeamFightResult>();
            // Copying the three counters needs a stored DragonCityInfo from an earlier fight-info
            // reply.
            if (ResetBackInfo.Result == "TRUE")
            {
                DragonCityInfo.TeamFightResidue = ResetBackInfo.TeamFightResidue;
                DragonCityInfo.TeamResetFreeResidue = ResetBackInfo.TeamResetFreeResidue;
                DragonCityInfo.TeamResetResidue = ResetBackInfo.TeamResetResidue;
                updateBinding("ResetBackInfo");
            }
            else
            {
                PopUpTextManager.getInstance().add(ResetBackInfo.ResultMsg);
            }
        }

        /// <summary>
        /// Callers pass the difficulty and the map config id. Zero fights left, or fewer than two
        /// selected teammates, shows a popup and starts nothing.
        /// </summary>
        public void startFight(int difficulty, int mapId) 
        {
            if (DragonCityInfo.TeamFightResidue == 0)
            {
                PopUpTextManager.getInstance().add("[FF0000]今日挑战次数已用完[-]");
                return;
            }
            if (fightMemberIds == null || fightMemberIds.Count < 2) {
                PopUpTextManager.getInstance().add("[FF0000]至少需要2位队友才能挑战[-]");
                return;
            }
            StartMapBattleVO vo = new StartMapBattleVO();
            vo.battleType = 7;
            vo.teamDifficulty = difficulty;
            // Passes the live selection list as the battle's members, together with the stage
            // chosen on the window.
            vo.teamMember = fightMemberIds;
            vo.teamGuanKa = stageID;
            vo.battleMap = new BattleMapVO();
            // Resolves the map config from mapId for the battle request.
            vo.battleMap.mapVO = mvcCharge.fetchModel<CMapDBModel>().getCMapVO(mapId);
            this.sendCommand<StartMapBattleCommand>(vo);
        }
    }
}
