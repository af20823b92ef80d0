/*
 * Plain data holder for one tower floor's index, completion and current-floor marks.
 */
namespace game.modules.heroTower.model.vo
{
    public class HeroTowerFloorVO
    {
        public int index;
        public bool completed;
        public bool isCurrent = false;

        public HeroTowerFloorVO()
        {
        }
    }
}
