/*
 * Each member takes its underlying value from a FunctionType constant, so converting an eFunction
 * to int gives that function's number. Several member names differ from the constant they equal,
 * for example COLLECT_GHOSTS equals DIG_MINE.
 */
using game.modules.mainModule.consts;

namespace game.modules.task.views.vo
{
    /// <summary>
    /// 主城按钮对应的功能开放编号（即FunctionType，供MainModel.checkFunctionIsOpen判断开放等级）
    /// </summary>
    public enum eFunction
    {
        GHOST_HOUSE = FunctionType.GHOST,           //元神
        OPERATION = FunctionType.HERO_TOWER,        //伏妖塔
        SKILL = FunctionType.ROLE_SKILL,            //技能/元神祭坛
        MALL = FunctionType.MAIN_STORE,             //商城
        ARENA = FunctionType.JINGJICHANG,           //竞技场
        OFFICE_DEMON = FunctionType.GODMONSTER,     //神兽
        GUILD = FunctionType.SOCIATY,               //血盟
        COLLECT_GHOSTS = FunctionType.DIG_MINE,     //采矿
        DAY_BOSS = FunctionType.WORLDBOSS,          //世界boss
        GOLD = FunctionType.BUY_COIN                //购买银币
    }
}
