/*
 * Describes a pending fight; only the fields its battleType needs are read, such as arenaTarget
 * for ARENA or the team fields for TEAMFIGHT.
 */
using game.service.data;
using System.Collections.Generic;
namespace game.modules.battle.model.vo
{
    public class StartMapBattleVO
    {
        public BattleMapVO battleMap;
        public int battleType;
        public StrucRoleAthleticRankingInfo arenaTarget;
        public List<int> teamMember;
        public int teamGuanKa;
        public int teamDifficulty;
    }
}
