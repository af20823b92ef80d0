/*
 * Drives the login sequence for one account. It stores the typed credentials and chosen server,
 * waits for the database config and an optional platform login, and opens the game socket. It then
 * sends the account login and either logs in the existing role or waits for role creation,
 * followed by the role login that enters the game. Each server reply arrives on a socket callback
 * registered in _initModel. The fields m_objServer, m_lgData, m_msgLogin and m_nRoleId carry state
 * between steps, so requestLogin must run before the socket connects, and the account login reply
 * must arrive before requestCreateRole or _requestRoleLogin.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using teltabex.mvc;
using teltabex.assistants.ui;
using LitJson;


using game.common.model;
using game.service;
using game.service.socket;
using game.service.protocols;
using game.service.data;

using game.modules.config.models;
using plat = game.modules.platform.model;

using game.common.commands;
using game.modules.mainModule.commands;
using game.modules.loginModule.commands;

//登录的数据
namespace game.modules.loginModule.models
{
	public class LoginModel:WGameModel
	{
		/// <summary>
		/// Account login reply; its UserId is reused by role creation and role login, so both need
		/// this reply to have arrived first.
		/// </summary>
		private MsgLoginResult m_msgLogin;//登录的返回数据
		private MsgLoginData m_lgData;//发送的数据

		private string login_name;
		private string login_pasw;
		/// <summary>
		/// Role to log in as, taken from the login reply when a role already exists or from the
		/// create-role reply otherwise.
		/// </summary>
		private int m_nRoleId;
		
		//平台接入管理器
		#region pf


		private plat.PlatformModel m_platModel;
		#endregion
		
		
		/// <summary>
		/// Selected server row from LoginWindow, read for its "ip", "port", "id" and "name"
		/// entries.
		/// </summary>
		private Hashtable m_objServer;
		
		
		
		public LoginModel():base(){}
		
		
		
		protected override void _initModel ()
		{
			
			base._initModel ();
			m_platModel = mvcCharge.fetchModel<plat.PlatformModel>();
			addSocketCallBack(SocketCommands.LOGIN,_onLogin);
			addSocketCallBack(SocketCommands.CREATE_ROLE,_onCreateRole);
			addSocketCallBack(SocketCommands.ROLE_LOGIN,_onRoleLogin);
			// Every completed socket connect, successful or not, is routed to doLogin, so
			// connectServer needs no callback of its own.
			SocketSevice.Instance.setConnectedCallBack(doLogin);
			m_platModel.initPlatform();
		}
		
		public void requestLogin(string name,string pass,Hashtable server)
		{
			login_name = name;
			login_pasw = pass;
			m_objServer = server;
			// Only stores the inputs and starts loading the database config; the socket connect
			// happens later, from onDBReady or onPlatLogin.
			mvcCharge.fetchModel<ConfigModel>().loadDBConfig(m_objServer);
		}
		
		public void onPlatformInit()
		{
			
		}
		
		public void onDBReady()
		{
			NGUIDebug.Log("数据库准备完毕");
			// Without a platform the game server is contacted directly; with one, the platform
			// login runs first and onPlatLogin connects afterwards.
			if(m_platModel.getCurrentPlatform() == null)
			{
				connectServer();
			}
			else
			{
				m_platModel.loginPlat();
			}
		}
		
		public void onPlatLogin()
		{
			NGUIDebug.Log("平台登录返回");
			connectServer();
			
		}
		
		
		
		/**
		 * 1.连接服务器
		 * 2.发送登录
		 * 3.收到登录返回
		 * 4.发送创建角色
		 * 5.发送角色登录
		 * 6.进入游戏
		 * */
		
	
		
		
		public void connectServer()
		{
			sendCommand<ShowLoadingCommand>(new teltabex.vo.LoadingVO(0,1,"loginConnectServer"));
			// Server fields become strings by concatenation; int.Parse throws if the port value is
			// missing or not numeric.
			SocketSevice.Instance.connect(m_objServer["ip"]+string.Empty,int.Parse(m_objServer["port"]+string.Empty));

		}
		
		private void doLogin(bool beSuccessed)
		{
			NGUIDebug.Log("与游戏服务链接完毕"+beSuccessed);

			if(beSuccessed)
			{
				sendCommand<ShowLoadingCommand>(new teltabex.vo.LoadingVO(0,1,"doLogin"));
				
				m_lgData = new MsgLoginData();
				m_lgData.UserAccount = login_name;
				m_lgData.UserPassWord = login_pasw;
				
				
				
				// Platform logins add platform id 1 and the platform's user login id as Sid,
				// alongside the typed account name and password.
				if( m_platModel.getCurrentPlatform () != null)
				{
					m_lgData.PlatformId = 1;
					m_lgData.UCPlatform = new StrucPlatformUC();
					m_lgData.UCPlatform.Sid = m_platModel.platUserLoginId;
				}
				NGUIDebug.Log("发送登录游戏逻辑服务器:"+login_name);
				sendSocket(SocketCommands.LOGIN,m_lgData);
			}
		}
		
		private void _onLogin(SocketReceivedCommandCell cell)
		{
			sendCommand<ShowLoadingCommand>(null);
			m_msgLogin = cell.getData<MsgLoginResult>();
			NGUIDebug.Log("登录游戏服务器返回:"+m_msgLogin.LoginResult);
			// Results arrive as strings, so success is an exact match on "True"; any other text,
			// including different casing, counts as failure.
			if(m_msgLogin.LoginResult == "True")
			{
				// The saved account, password and server id are what LoginWindow prefills in its
				// next Awake.
				PlayerPrefs.SetString("userName",m_lgData.UserAccount);
				PlayerPrefs.SetString("passwords",m_lgData.UserPassWord);
				PlayerPrefs.SetString("lastServer",m_objServer["id"].ToString());
				PlayerPrefs.Save();
				
				m_platModel.gameServer = m_objServer;
				m_platModel.loginData = m_lgData;


				// An existing role goes straight to role login; otherwise the create-role window
				// is shown and the flow waits for requestCreateRole.
				if(m_msgLogin.HasRole == "True")
				{
					m_nRoleId = m_msgLogin.CharacterId;
					_requestRoleLogin();
				}
				else
				{
					//			弹出界面
					sendCommand<game.modules.loginModule.commands.ShowCreateRoleCommand>(m_msgLogin);

				}
			}
			else
				//登录失败
			{
				_socketSevice.close();
				MsgBox.alert(m_msgLogin.ResultMsg,"登录失败！");

			}
			
		}
		
		public void requestCreateRole(int id,string strName,int m_nSex)
		{
			MsgNewPlayerData newPlayer = new MsgNewPlayerData();
			newPlayer.UserId = m_msgLogin.UserId;
			newPlayer.Profession = id;
			newPlayer.NickName = strName;
			newPlayer.Sex = m_nSex;
			// Figure is the id of the role config row whose sex and profession match; if several
			// match, the last one iterated wins, and if none match, Figure is never set.
			// CreateRoleWindow passes profession as 1, 2 or 3 from the scroll position, and sex as
			// 1 or 2.
			Dictionary<int , game.common.vo.ObjectVO> roles = mvcCharge.fetchModel<CRoleDBModel>().getCollection();
            foreach (KeyValuePair<int,game.common.vo.ObjectVO> pair in roles)
            {
				game.modules.config.models.dbvo.CRoleVO role = (game.modules.config.models.dbvo.CRoleVO)pair.Value;
				if(role.sex == m_nSex && role.profession == id)
				{
					newPlayer.Figure = role.id;
				}
				
            }
			sendSocket(SocketCommands.CREATE_ROLE,newPlayer);
		}
		
		private void _onCreateRole(SocketReceivedCommandCell cell)
		{
			MsgNewPlayerResult nre = cell.getData<MsgNewPlayerResult>();
			// On success, the new character id feeds the same role login path used for an existing
			// role; on failure, only an alert is shown and the socket stays open for another
			// attempt.
			if(nre.Result == "True")
			{
				m_nRoleId = nre.CharacterId;
				_requestRoleLogin();
			}
			else
			{
				MsgBox.alert(nre.Message,"创建角色失败");
				
			}
		}
		
		private void _requestRoleLogin()
		{
			sendCommand<ShowLoadingCommand>(new teltabex.vo.LoadingVO(0,1,"_requestRoleLogin"));
			MsgRoleLoginData d = new MsgRoleLoginData();
			d.UserId = m_msgLogin.UserId;
			d.CharacterId = m_nRoleId;
			sendSocket(SocketCommands.ROLE_LOGIN,d);
		}
		
		private void _onRoleLogin(SocketReceivedCommandCell cell)
		{
			sendCommand<ShowLoadingCommand>(null);
			MsgRoleLoginResult mrlr = cell.getData<MsgRoleLoginResult>();
			if(mrlr.Result == "True")
			{
				//更改用户信息
				MonoBehaviour.print("_onRoleLogin:"+mrlr.CharacterInfo.NickName);
				// Role level and id are sent as strings, the zone id as 0, and the zone name from
				// the selected server's "name".
				JsonData extend = new JsonData();
				extend["roleLevel"] = mrlr.CharacterInfo.Level+string.Empty;
				extend["roleId"] = mrlr.CharacterInfo.CharacterId+string.Empty;
				extend["roleName"] = mrlr.CharacterInfo.NickName;
				extend["zoneId"] = 0;
				extend["zoneName"] = m_objServer["name"]+string.Empty;
				
				mvcCharge.fetchModel<plat.PlatformModel>().submitExtendData(extend);
				
				sendCommand<EnterGameCommand>(mrlr.CharacterInfo);
			}
			else
			{
				_socketSevice.close();
				MsgBox.alert("角色登录游戏失败","角色进入游戏失败");
			}
		}
		
		
		
		public override void dispose ()
		{
			removeSocketCallBack(SocketCommands.ROLE_LOGIN,_onRoleLogin);
			removeSocketCallBack(SocketCommands.LOGIN,_onLogin);
			removeSocketCallBack(SocketCommands.CREATE_ROLE,_onCreateRole);
			// Clearing the connect callback keeps a later socket connect from calling doLogin on
			// this disposed model.
			SocketSevice.Instance.setConnectedCallBack(null);
			m_platModel = null;
			base.dispose ();
		}
		
	}
}
