/*
 * Bundles one wing skin config record, CVo, with two flags: locked and hasEquip.
 */
using game.modules.config.models.dbvo;
namespace game.modules.roleModule.model.vo
{
    public class WingVO
    {
        public CWingSkinVO CVo;

        /// <summary>
        /// 是否锁定
        /// </summary>
        public bool locked;

        /// <summary>
        /// 属性身上是否有装备
        /// </summary>
        public bool hasEquip;
    }
}
