/*
 * Pairs a mine's config template with its server record and its open flag.
 */
using game.modules.config.models.dbvo;
using game.service.data;

namespace game.modules.digMine.model.vo
{
    public class MineInfoVO
    {
        public CMiningTempleteVO cdata;
        public StructMining info;
        public bool isOpen;
    }
}
