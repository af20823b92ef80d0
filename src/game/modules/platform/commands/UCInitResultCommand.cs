/*
 * Handles the SDK init callback. Code 0 tells PlatformModel the platform is ready, and
 * PlatformModel passes that on to the login model. Any other code shows an alert with the code and
 * the callback's data read as a message string.
 */
using game.modules.platform.model;
using teltabex.assistants.ui;
using teltabex.mvc;

namespace game.modules.platform.commands
{
    public class UCInitResultCommand : WCommand
    {
        public UCInitResultCommand()
        {
        }

        public override void execute(object param)
        {
            var res = (model.vo.UCCallBackVO) param;

            var code = res.code;
            var msg = (string) res.data;
            if (code == 0)
                mvcCharge.fetchModel<PlatformModel>().onPlatformInit();
            else
            {
                var errMsg = string.Format("Failed initing UC game sdk, code={0}, msg={1}", code, msg);
                MsgBox.alert(errMsg, "UC平台初始化失败");
            }
            base.execute(param);
        }
    }
}
