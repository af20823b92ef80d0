/*
 * Row data for one mining-duration choice: interval, drop count, mine id and time type.
 */
namespace game.modules.digMine.model.vo
{
    public class DigMineTimeItemVO
    {
        public int duration;
        public string name;
        public int id;
        public int counts;
        public MineInfoVO info;
        public int timeType;
    }
}
