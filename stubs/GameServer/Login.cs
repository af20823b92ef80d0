// The stand-in game server's login: accounts, role creation, role login, and the account notice (905)
// that closes an older connection of an account that logs in again.
using game.service.data;
using game.service.protocols;

namespace GameServer
{
	public partial class Server
	{
		private void _registerLogin()
		{
			on<MsgLoginData>(SocketCommands.LOGIN, _login);
			on<MsgNewPlayerData>(SocketCommands.CREATE_ROLE, _createRole);
			on<MsgRoleLoginData>(SocketCommands.ROLE_LOGIN, _roleLogin);
		}

		private void _login(Session s, MsgLoginData d)
		{
			MsgLoginResult res = new MsgLoginResult { LoginResult = "False" };
			Account acc;
			if (string.IsNullOrEmpty(d.UserAccount) || string.IsNullOrEmpty(d.UserPassWord))
				res.ResultMsg = "账号和密码不能为空";
			else if (d.PlatformId == 1 && (d.UCPlatform == null || string.IsNullOrEmpty(d.UCPlatform.Sid)))
				res.ResultMsg = "平台登录验证失败";
			else if (accounts.TryGetValue(d.UserAccount, out acc) && acc.password != d.UserPassWord)
				res.ResultMsg = "密码错误";
			else
			{
				if (acc == null)
					accounts[d.UserAccount] = acc = new Account { userId = ++m_nLastUserId, name = d.UserAccount, password = d.UserPassWord };
				foreach (Session other in online)
					if (other != s && other.account == acc)
					{
						other.send(SocketCommands.ACCOUNT_ERROR, new MsgAccountNoticeResult { NoticeMsg = "您的账号在别处登录" });
						other.account = null;
						other.role = null;
					}
				s.account = acc;
				res.LoginResult = "True";
				res.UserId = acc.userId;
				res.HasRole = acc.role != null ? "True" : "False";
				res.CharacterId = acc.role != null ? acc.role.id : 0;
			}
			s.send(SocketCommands.LOGIN, res);
		}

		private void _createRole(Session s, MsgNewPlayerData d)
		{
			MsgNewPlayerResult res = new MsgNewPlayerResult { Result = "False" };
			string name = (d.NickName ?? string.Empty).Trim();
			if (s.account == null || s.account.userId != d.UserId)
				res.Message = "请先登录";
			else if (s.account.role != null)
				res.Message = "该账号已有角色";
			else if (name.Length == 0)
				res.Message = "角色名不能为空";
			else if (roleByName(name) != null)
				res.Message = "角色名已存在";
			else
			{
				s.account.role = newRole(name, d.Profession, d.Sex, d.Figure);
				res.Result = "True";
				res.CharacterId = s.account.role.id;
			}
			s.send(SocketCommands.CREATE_ROLE, res);
		}

		public Role roleByName(string name)
		{
			foreach (Role r in roles.Values)
				if (r.nickName == name) return r;
			return null;
		}

		private void _roleLogin(Session s, MsgRoleLoginData d)
		{
			MsgRoleLoginResult res = new MsgRoleLoginResult { Result = "False" };
			if (s.account != null && s.account.userId == d.UserId && s.account.role != null && s.account.role.id == d.CharacterId)
			{
				s.role = s.account.role;
				res.Result = "True";
				res.CharacterInfo = characterBase(s.role);
			}
			s.send(SocketCommands.ROLE_LOGIN, res);
		}
	}
}
