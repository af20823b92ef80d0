/*
 * Reconnects after the socket drops. A disconnect shows an alert; if its callback receives button
 * 4, a connect callback is set and the platform model is marked as relogging in. With no current
 * platform it connects directly; otherwise it logs into the platform, and onPlatLogin then
 * connects. Once connected it resends the stored login data, logs in the returned character, and
 * on success re-enters the game, resends the socket's pooled messages and restarts the battle
 * report checks.
 */
using game.common.model;
using teltabex.mvc;
using game.service.data;
using game.service.socket;
using game.service.protocols;
using game.modules.platform.model;
using teltabex.assistants.ui.comps;
using teltabex.assistants.ui;
using game.modules.mainModule.commands;
using game.modules.battle.views.scripts;
using UnityEngine;
namespace game.modules.mainModule.model
{
    public class ReloginModel:WGameModel
    {

        private PlatformModel m_platModel;

        private MsgLoginData m_lgData;

        private MsgLoginResult m_msgLogin;

        public ReloginModel()
        {
            
        }

        protected override void _initModel()
        {
            base._initModel();
            m_platModel = mvcCharge.fetchModel<PlatformModel>();
            SocketSevice.Instance.setDisconnectedCallBack(_onDisconnect);
        }

        /// <summary>
        /// Shows the supplied text with the supplied label on the OK button; the player's choice
        /// comes back in _onDeicdeRetry.
        /// </summary>
        private void _onDisconnect(string strMsg, string buttonLabel)
        {
            MsgBoxUI box = MsgBox.alert(strMsg, "温馨提示", _onDeicdeRetry,string.Empty,null);
            box.setOKLabel(buttonLabel);
        }

        private void _onDeicdeRetry(int button, object objParams)
        {
            // Any button other than 4 leaves the game disconnected and does nothing more.
            if (button == 4)
            {
                SocketSevice.Instance.setConnectedCallBack(_onConnect);
                m_platModel.isRelogin = true;
                if (m_platModel.getCurrentPlatform() == null)
                {
                    SocketSevice.Instance.connect();
                }
                else
                {
                    m_platModel.loginPlat();
                }
            }
        }

        public void onPlatLogin()
        {
            SocketSevice.Instance.connect();
        }

        /// <summary>
        /// A failed connect returns with the callback still registered, so a later successful
        /// connect still runs this. Each handler is removed before it is added so that repeated
        /// relogins leave it registered once. The connect callback is then cleared so other
        /// connects do not rerun this.
        /// </summary>
        private void _onConnect(bool beSuccessed)
        {
            if(!beSuccessed)
                return;
            removeSocketCallBack(SocketCommands.LOGIN, _onLogin);
            removeSocketCallBack(SocketCommands.ROLE_LOGIN, _onRoleLogin);
            addSocketCallBack(SocketCommands.LOGIN, _onLogin);
            addSocketCallBack(SocketCommands.ROLE_LOGIN,_onRoleLogin);
            SocketSevice.Instance.setConnectedCallBack(null);
            m_lgData = m_platModel.loginData;
            if (m_platModel.getCurrentPlatform() != null)
            {
                // With a platform, the login data is marked as platform 1 and carries the platform
                // user login id as Sid.
                m_lgData.PlatformId = 1;
                m_lgData.UCPlatform = new StrucPlatformUC();
                m_lgData.UCPlatform.Sid = m_platModel.platUserLoginId;
            }
            sendSocket(SocketCommands.LOGIN, m_lgData);
        }

        private void _onLogin(SocketReceivedCommandCell cell)
        {
            m_msgLogin = cell.getData<MsgLoginResult>();
            NGUIDebug.Log("relogin登录游戏服务器返回:" + m_msgLogin.LoginResult);
            // On "True" the login data is stored back on the platform model. The character login
            // is requested only when HasRole is "True"; otherwise the flow stops here. On failure
            // the socket is closed and an alert is shown.
            if (m_msgLogin.LoginResult == "True")
            {
                m_platModel.loginData = m_lgData;
                if (m_msgLogin.HasRole == "True")
                {
                    _requestRoleLogin(m_msgLogin.CharacterId);
                }
            }
            else
            {
                _socketSevice.close(null);
                MsgBox.alert(m_msgLogin.ResultMsg, "登录失败！");
            }
        }

        private void _requestRoleLogin(int nRoleId)
        {
            MsgRoleLoginData data = new MsgRoleLoginData();
            data.UserId = m_msgLogin.UserId;
            data.CharacterId = nRoleId;
            sendSocket(SocketCommands.ROLE_LOGIN, data);
        }

        /// <summary>
        /// On success the order is: re-enter the game with the returned character, request the
        /// offline battle report, resend pooled socket messages, then start online report checks
        /// with 12000.
        /// </summary>
        private void _onRoleLogin(SocketReceivedCommandCell cell)
        {
            MsgRoleLoginResult data = cell.getData<MsgRoleLoginResult>();
            if (data.Result == "True")
            {
                //enter the game here
                MonoBehaviour.print("relogin _onRoleLogin:" + data.CharacterInfo.NickName);
                sendCommand<ReenterGameCommand>(data.CharacterInfo);
                BattleControl.Instance.requestOfflineReport();
                SocketSevice.Instance.resendPool();
                BattleControl.Instance.startCheckOnlineReport(12000);
            }
            else
            {
                MsgBox.alert("角色登录游戏失败", "角色进入游戏失败");
            }
        }
    }
}
