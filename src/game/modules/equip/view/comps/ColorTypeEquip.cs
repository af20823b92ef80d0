/*
 * Equipment quality values; only quality 1 is declared here.
 */
namespace game.modules.equip.view.comps
{
    /// <summary>
    /// 装备品质颜色（品质值，与Utils.getColorByQuality、ItemCell.setQuality一致）
    /// </summary>
    public enum ColorTypeEquip
    {
        白色 = 1
    }
}
