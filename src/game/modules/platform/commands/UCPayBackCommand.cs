/*
 * Handles the payment callback from the SDK. On code 0 it reads the order fields from the JSON
 * data, logs them and has PlatformModel show the payment alert. Code -500 and all other failures
 * are only logged.
 */
using game.modules.loginModule.models;
using game.modules.platform.model;
using LitJson;
using teltabex.mvc;

namespace game.modules.platform.commands
{
    public class UCPayBackCommand : WCommand
    {
        public UCPayBackCommand()
        {
        }

        public override void execute(object param)
        {
            var res = (model.vo.UCCallBackVO) param;
            var code = res.code;
            var datas = res.data;
            if (code == 0)
            {
                var id = (string) datas["orderId"];
                var payWayId = (int) datas["payWayId"];
                var payWayName = (string) datas["payWayName"];
                // The amount stays 0 when orderAmount cannot be read, so the log then shows 0.00.
                var amount = 0.0f;
                var orderAmount = datas["orderAmount"];
                // orderAmount may arrive as an int, a double or a numeric string; each is turned
                // into a float, so the string "6.5" becomes 6.5.
                switch (orderAmount.GetJsonType())
                {
                    case JsonType.Int:
                        amount = (int) orderAmount;
                        break;
                    case JsonType.Double:
                        amount = (float) (double) orderAmount;
                        break;
                    case JsonType.String:
                        try
                        {
                            // A non-numeric string throws here; the catch only logs, and the
                            // amount stays 0.
                            amount = (float) System.Convert.ToDouble((string) orderAmount);
                        }
                        catch (System.Exception e)
                        {
                            NGUIDebug.Log(new[] {"order amount is not a valid number"});
                        }
                        break;
                    default:
                        NGUIDebug.Log(new[] {"order amount is not a valid json number"});
                        break;
                }
                NGUIDebug.Log(new[]
                {
                    string.Format(
                        "UCCallbackMessage - received order info: code={0}, orderId={1}, orderAmount={2:0.00}, payWayId={3}, payWayName={4}",
                        code, id, amount, payWayId, payWayName)
                });

                // The parsed order is only logged; payBack shows a fixed alert and receives no
                // order data.
                mvcCharge.fetchModel<PlatformModel>().payBack();
            }
            else if (code == -500) NGUIDebug.Log(new[] {"充值界面已关闭，回到游戏画面，游戏应根据实际需要决定是否进行画面刷新"});
            else NGUIDebug.Log(new[] {"充值调用失败"});

            base.execute(param);
        }
    }
}
