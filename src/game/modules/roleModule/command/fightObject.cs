/*
 * Plain pair of a fight slot index and a pet template id.
 */
namespace game.modules.roleModule.command
{
    /// <summary>
    /// 阵型中一个上阵单位：出战位置与元神模板id（用于检查同类元神重复上阵）
    /// </summary>
    public class fightObject
    {
        public int fightIndex;
        public int templateID;
    }
}
