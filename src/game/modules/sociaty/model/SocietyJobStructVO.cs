/*
 * Plain data holder with no logic. Its flags default to false and jobspName to null.
 */
namespace game.modules.sociaty.model
{
    /// <summary>
    /// 成员列表中一个职位组合（我的职位_对方职位）的显示：对方职位图标，以及我能否对他升职、降职、踢出
    /// </summary>
    public class SocietyJobStructVO
    {
        public string jobspName;
        public bool up;
        public bool down;
        public bool remove;
    }
}
