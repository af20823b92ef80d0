using teltabex.mvc;

namespace game.modules.roleModule.view
{
    /*
    * 人物模块底部栏
    */
    public class RoleBottomBarView : WIndependentContainer
    {

    }
}
