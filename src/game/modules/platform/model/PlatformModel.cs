/*
 * Connects the game to UCGameSdk. initPlatform creates the callback receiver and starts the SDK,
 * loginPlat requests login one frame later, and the result commands call back into onPlatformInit,
 * onPlatLogin, onPlatLoginExit or onPlatLoginFailed. onPlatLogin stores the sid in platUserLoginId
 * and hands off to ReloginModel or LoginModel depending on isRelogin. The model also checks the
 * Escape key every frame, closes the socket on server message 905, and forwards payments and
 * extended role data to the SDK.
 */
using System.Collections;
using game.common.commands;
using game.common.model;
using game.modules.loginModule.models;
using game.modules.mainModule.commands;
using game.modules.mainModule.model;
using game.service.data;
using game.service.socket;
using UnityEngine;
using LitJson;
using teltabex.assistant.manager;
using teltabex.assistants.manager;
using teltabex.assistants.ui;
using teltabex.vo;

namespace game.modules.platform.model
{
    public class PlatformModel : WGameModel
    {
        /// <summary>
        /// Picks the hand-off after platform login: true goes to ReloginModel, false to LoginModel.
        /// </summary>
        public bool isRelogin = false;

        /// <summary>
        /// Set to "uc" by initPlatform; while it is null, submitExtendData returns early and Escape
        /// never calls exitSDK.
        /// </summary>
        private string m_currentPlat = null;

        public string platUserLoginId = null;
        /// <summary>
        /// pay reads the "pay_back" entry and passes it as text; a missing entry gives an empty
        /// string.
        /// </summary>
        public Hashtable gameServer;

        public MsgLoginData loginData;

        public PlatformModel()
        {
        }

        protected override void _initModel()
        {
            base._initModel();

            EnterFrame.Instance.add(_checkBackKey);

            // Server message 905 closes the socket with the notice text the server sent.
            addSocketCallBack(905, _onAccountError);
        }

        private void _onAccountError(SocketReceivedCommandCell cell)
        {
            MsgAccountNoticeResult msg = cell.getData<MsgAccountNoticeResult>();
            _socketSevice.close(msg.NoticeMsg);
        }

        private void _checkBackKey(object objParam)
        {
            if (Input.GetKey(KeyCode.Escape))
            {
                if (m_currentPlat == "uc")
                {
                    UCGameSdk.exitSDK();
                }
            }
        }

        public string getCurrentPlatform()
        {
            return m_currentPlat;
        }

        public bool initPlatform()
        {
            // Creates the UCCallbackMessage receiver, on a GameObject named by
            // UCGameSdk.receiverName, before the SDK is initialised.
            new GameObject(UCGameSdk.receiverName).AddComponent<UCCallbackMessage>();
            UCGameSdk.initSDK
            (
                UCConfig.debugMode,
                UCConfig.logLevel,
                UCConfig.cpid,
                UCConfig.gameid,
                UCConfig.serverid,
                UCConfig.servername,
                UCConfig.enablePayHistory,
                UCConfig.enableLogout
            );
            m_currentPlat = "uc";
            // Returns true without waiting for the SDK's init result.
            return true;
        }

        public void loginPlat()
        {
            sendCommand<ShowLoadingCommand>(new LoadingVO(0, 1, "loadingPlat", "loadingPlat", "cover"));
            //延迟一帧，用于显示loading动画
            EnterFrame.Instance.add(_doLoginPlat);
        }

        private void _doLoginPlat(object objParam)
        {
            // Removing itself first makes this a one-shot handler, so login is requested only
            // once.
            EnterFrame.Instance.remove(_doLoginPlat);
            UCGameSdk.login(false, "古灵精挂");
        }

        public void onPlatformInit()
        {
            UCGameSdk.createFloatButton();
            NGUIDebug.Log(new object[] {"平台初始化完毕"});
            mvcCharge.fetchModel<LoginModel>().onPlatformInit();
        }

        public void onPlatLogin(string sid)
        {
            // Sends ShowLoadingCommand with no data, as the exit and failure paths also do, after
            // loginPlat sent it with loading data.
            sendCommand<ShowLoadingCommand>(null);
            platUserLoginId = sid;

            if (isRelogin)
            {
                mvcCharge.fetchModel<ReloginModel>().onPlatLogin();
            }
            else
            {
                mvcCharge.fetchModel<LoginModel>().onPlatLogin();
            }
        }

        public void onPlatLoginExit()
        {
            sendCommand<ShowLoadingCommand>(null);
        }

        public void onPlatLoginFailed()
        {
            sendCommand<ShowLoadingCommand>(null);
        }

        public void pay(float cost, string desc = "")
        {
            NGUIDebug.Log(new object[] {"请求支付:cost:" + cost + " ,customInfo:" + desc});
            // Only the cost, the description and the pay_back value vary; the other SDK arguments
            // are fixed.
            UCGameSdk.pay(false, cost, 0, string.Empty, string.Empty, "0", desc, gameServer["pay_back"] + "");
        }

        public void payBack()
        {
            MsgBox.alert("支付成功，元宝到账可能会有延迟，请稍后注意账号元宝数量变化，谢谢！", "支付完成");
        }

        public void submitExtendData(JsonData json)
        {
            if (m_currentPlat == null)
            {
                return;
            }

            string jsonStr = json.ToJson();
            // The JSON is submitted under the fixed key loginGameRole.
            UCGameSdk.submitExtendData("loginGameRole", jsonStr);
        }
    }
}
