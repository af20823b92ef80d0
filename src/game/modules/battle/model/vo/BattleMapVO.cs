/*
 * Pairs a config map with its unlocked flag, as getMaps builds it.
 */
using game.modules.config.models.dbvo;

namespace game.modules.battle.model.vo
{
    public class BattleMapVO
    {
        public CMapVO mapVO;
        public bool isOpen;

    }
}
