/*
 * Plain record of one unit in a battle snapshot: health and mana with their maxima, position,
 * profession, buffs as integer ids and level. activeGhost starts as true.
 */
using System.Collections.Generic;

namespace game.modules.battle.model.vo
{
    public class BattleSnapUnitVO
    {
        public bool activeGhost = true;
        public string name;
        public int hp;
        public int maxHp = 0;
        public int mp;
        public int maxMp = 0;
        public int roleId;
        public int position;
        public int profession;
        public int armor;
        public int roleType;
        public List<int> buffs;
        public int horde;
        public int level;//仅仅敌方英雄需要此属性
    }

}
