/*
 * Integer item-type constants for the equipment table; EQUIP is an alias holding the same value as
 * IT_EQUIP.
 */
namespace game.modules.config.models
{
    /// <summary>
    /// 物品类型（CEquipment表的type：1装备，2道具）
    /// </summary>
    public class ItemType
    {
        public const int IT_EQUIP = 1;
        public const int EQUIP = IT_EQUIP;
    }
}
