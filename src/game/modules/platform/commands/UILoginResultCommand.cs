/*
 * Routes the SDK login callback by code. Code 0 marks UCConfig as logged in, shows the float
 * button and passes the current sid to PlatformModel.onPlatLogin. Code -600 calls onPlatLoginExit.
 * Any other code alerts with the code and message text, then calls onPlatLoginFailed.
 */
using game.common.commands;
using game.modules.platform.model;
using teltabex.assistants.ui;
using teltabex.mvc;

namespace game.modules.platform.commands
{
    public class UILoginResultCommand : WCommand
    {
        public UILoginResultCommand()
        {
        }

        public override void execute(object param)
        {
            var res = (model.vo.UCCallBackVO) param;
            var code = res.code;
            var cust = (string) res.data;
            if (code == 0)
            {
                // The sid is read from the SDK when the callback arrives, not from the callback
                // data.
                var currentSid = UCGameSdk.getSid();
                NGUIDebug.Log(new[] {"login succeeded"});
                UCConfig.logined = true;
                UCGameSdk.showFloatButton(100, 20, true);
                mvcCharge.fetchModel<PlatformModel>().onPlatLogin(currentSid);
            }
            else if (code == -600)
            {
                //  退出账户
                mvcCharge.fetchModel<PlatformModel>().onPlatLoginExit();
            }
            else
            {
                MsgBox.alert(string.Format("Failed login, code={0}, msg={1}", code, cust), "UC登录失败");
                mvcCharge.fetchModel<PlatformModel>().onPlatLoginFailed();
            }
            base.execute(param);
        }
    }
}
