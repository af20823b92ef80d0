/*
 * Parses each SDK callback string with LitJson and picks the command from callbackType. The data
 * node is passed on unparsed for the command to read.
 */
using LitJson;
using UnityEngine;
using teltabex.mvc;
using game.modules.platform.commands;
using game.modules.platform.model;
using game.modules.platform.model.vo;

namespace game.modules.platform
{
    /// <summary>
    /// 接收UC SDK回调消息的对象（名为UCCallbackMessage），把消息转为UCCallBackVO并发出对应命令。
    /// </summary>
    public class UCCallbackMessage : MonoBehaviour
    {
        public void OnUCGameSdkCallback(string json)
        {
            JsonData msg = JsonMapper.ToObject(json);
            UCCallBackVO vo = new UCCallBackVO();
            // The explicit casts need code to be a JSON integer and callbackType a string,
            // otherwise LitJson throws.
            vo.code = (int)msg["code"];
            vo.data = msg["data"];
            // A callbackType that matches no case falls through, and no command is sent.
            switch ((string)msg["callbackType"])
            {
                case "OnInitResult":
                    MVCCharge.Instance.sendCommand<UCInitResultCommand>(vo);
                    break;
                case "OnLoginResult":
                    MVCCharge.Instance.sendCommand<UILoginResultCommand>(vo);
                    break;
                case "OnPayCallback":
                    MVCCharge.Instance.sendCommand<UCPayBackCommand>(vo);
                    break;
            }
        }
    }
}
