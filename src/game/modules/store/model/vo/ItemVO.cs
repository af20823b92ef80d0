/*
 * Pairs an untyped data object with a BAG or STORE tag saying which kind it holds.
 */
using game.common.vo;

namespace game.modules.store.model.vo
{
    public class ItemVO
    {
        public enum ItemDataType
        {
            BAG = 0, STORE = 1
        }

        public object data;
        public ItemDataType dataType; 
    }
}
