/*
 * Clicking bnCreate sends the typed name to SociatyModel and hides the window at once, without
 * waiting for a reply.
 */
using teltabex.mvc;
using teltabex.display;
using game.modules.sociaty.model;

namespace game.modules.sociaty.views
{
    /// <summary>
    /// 创建血盟：输入血盟名称，消耗元宝创建
    /// </summary>
    public class CreateSociatyWindow : WWindow
    {
        public UIInput inputName;

        public override void onTargetClick(DisplayObject objTarget)
        {
            base.onTargetClick(objTarget);
            if (objTarget.name == "bnCreate")
            {
                // The input value is sent as typed, and no empty-name check happens here.
                mvcCharge.fetchModel<SociatyModel>().requestCreateSociety(inputName.value);
                hide();
            }
        }
    }
}
