/*
 * Integer constants for fight types, sent as FightType and switched on when requesting and
 * handling battles.
 */
namespace game.modules.battle.model.vo
{
    public class BattleType
    {
        public const int NORMAL = 1;
        public const int NORMAL_BOSS = 2;
        public const int ARENA = 3;
        public const int WORLD_BOSS = 4;
        public const int EVENT_FIGHT = 5;
        public const int HEROTOWER = 6;
        public const int TEAMFIGHT = 7;
    }
}
