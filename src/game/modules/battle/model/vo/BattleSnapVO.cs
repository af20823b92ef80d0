/*
 * Records one round's index together with its units keyed by string.
 */
using System.Collections.Generic;

namespace game.modules.battle.model.vo
{
    public class BattleSnapVO
    {
        public int roundIndex;
        public Dictionary<string, BattleSnapUnitVO> dicUnits;
    }
}
