// The stand-in game server's guilds (血盟): name, level, exp, notice, intro, members with jobs (0 member, 1 vice
// master, 2 master), join requests, daily sign-ins, feasts and weekly tasks; the guild commands 5100-5119, the
// contribution push 116 and the guild's weekly tasks (task commands 130/131 with RequestType 2). Computer guilds
// come from seed.json's "guilds".
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using game.service.data;
using game.service.protocols;
using game.service.socket;

namespace GameServer
{
	public class Guild
	{
		public int id, level = 1, exp;
		public string name, notice = string.Empty, intro = string.Empty;
		public readonly List<Role> members = new List<Role>();
		public readonly List<Role> requests = new List<Role>();
		public readonly List<StructGuildDinnerInfo> dinners = new List<StructGuildDinnerInfo>();
	}

	public partial class Role
	{
		public Guild guild;
		public int guildJob, guildContribute;
		/// <summary>the day of the last guild sign-in; this week's sign-ins and feasts joined and weekly tasks received</summary>
		public string guildSignDay, guildWeek;
		public int weekSigns, weekDinners;
		public List<int> weekTasksDone = new List<int>();
	}

	public partial class Server
	{
		public const int GUILD_CREATE_GOLD = 500;
		public const int GUILD_PAGE_SIZE = 4;
		public readonly List<Guild> guilds = new List<Guild>();
		private int m_nLastGuildId = 1000;
		private bool m_bGuildTasksChained;

		private void _registerGuild()
		{
			moneys[4] = new Money { name = "贡献值", have = r => r.guildContribute, add = (s, r, n) => addContribution(r, n) };
			on<MsgGetGuildInfoData>(SocketCommands.GET_MY_SOCIETY, (s, d) => { _chainGuildTasks(); s.send(SocketCommands.GET_MY_SOCIETY, guildInfo(s.role)); });
			on<MsgCreateGuildData>(SocketCommands.CREATE_SOCIETY, _createGuild);
			on<MsgGetGuildMemberData>(SocketCommands.GET_SOCIETY_MEMBER_INFO, _guildMembers);
			on<MsgGetGuildListData>(SocketCommands.GET_SOCIETIES_LIST, _guildList);
			on<MsgSearchGuildData>(SocketCommands.SOCIETY_SEARCH_GUILD, (s, d) => s.send(SocketCommands.SOCIETY_SEARCH_GUILD, _guildListResult(guilds.FindAll(g => g.id == d.GuildId), 1)));
			on<MsgGetGuildRankingData>(SocketCommands.SOCIETY_GUILDRANKING_DATA, (s, d) => s.send(SocketCommands.SOCIETY_GUILDRANKING_DATA, _guildListResult(_rankedGuilds(), 1)));
			on<MsgJoinGuildData>(SocketCommands.JOIN_SOCIETY, (s, d) => s.send(SocketCommands.JOIN_SOCIETY, _guildReply(applyGuild(s.role, d.GuildId))));
			on<MsgExitGuildData>(SocketCommands.QUIT_SOCIETY, _quitGuild);
			on<MsgSetGuildMessageData>(SocketCommands.SET_SOCIETY_DESC, _setGuildMessage);
			on<MsgOperateJoinGuildData>(SocketCommands.GUILD_OPERATEJOIN_DATA, _operateJoin);
			on<MsgSetGuildMemberJobData>(SocketCommands.SET_MEMBER_SOCIETY_JOB, _setMemberJob);
			on<MsgRemoveGuildMemberData>(SocketCommands.SET_MEMBER_SOCIETY_REMOVE, _removeMember);
			on<MsgGuildSignInData>(SocketCommands.SOCIETY_SIGN_IN, _guildSignIn);
			on<MsgGetGuildDinnerData>(SocketCommands.SOCIETY_GETGUILD_DINNER, (s, d) => s.send(SocketCommands.SOCIETY_GETGUILD_DINNER, _dinnerResult(s.role)));
			on<MsgOpenGuildDinnerData>(SocketCommands.SOCIETY_OPENGUID_DINNER, _openDinner);
			on<MsgJoinGuildDinnerData>(SocketCommands.SOCIETY_JOINGUILD_DINNER, _joinDinner);
			foreach (Hashtable sg in seedList("guilds"))
			{
				Guild g = null;
				foreach (object name in (ArrayList)sg["members"])
				{
					//computer members live in their guild only (not among the roles nor in the other modules' rankings)
					Role m = new Role { id = 80001 + m_nLastGuildId * 10 + (g == null ? 0 : g.members.Count), nickName = name.ToString(), level = seed("level"), profession = 1, sex = 1 };
					if (g == null) g = newGuild(m, sg["name"].ToString());
					else _enterGuild(m, g);
				}
				g.level = num(sg, "level");
				g.intro = (string)sg["intro"] ?? string.Empty;
				g.notice = (string)sg["notice"] ?? string.Empty;
			}
		}

		public Guild newGuild(Role master, string name)
		{
			Guild g = new Guild { id = ++m_nLastGuildId, name = name };
			guilds.Add(g);
			_enterGuild(master, g);
			master.guildJob = 2;
			return g;
		}

		private void _enterGuild(Role r, Guild g)
		{
			foreach (Guild other in guilds) other.requests.Remove(r);
			g.members.Add(r);
			r.guild = g;
			r.guildJob = 0;
		}

		private Hashtable _guildLevel(Guild g) { return record("CGuild", g.level); }

		private int _guildPower(Guild g)
		{
			int power = 0;
			foreach (Role m in g.members) power += fightPower(m);
			return power;
		}

		private static string _today() { return DateTime.Now.ToString("yyyy-MM-dd"); }

		/// <summary>The role's week: its weekly sign-ins, feasts and tasks start again each week.</summary>
		private static void _week(Role r)
		{
			string week = DateTime.Now.Year + "-" + CultureInfo.InvariantCulture.Calendar.GetWeekOfYear(DateTime.Now, CalendarWeekRule.FirstFourDayWeek, DayOfWeek.Monday);
			if (r.guildWeek == week) return;
			r.guildWeek = week;
			r.weekSigns = r.weekDinners = 0;
			r.weekTasksDone.Clear();
		}

		public MsgGetGuildInfoResult guildInfo(Role r)
		{
			MsgGetGuildInfoResult res = new MsgGetGuildInfoResult();
			foreach (Guild g in guilds)
				if (g.requests.Contains(r)) res.UserRequestGuild.Add(new StructUserRequestGuild { GuildId = g.id });
			Guild my = r.guild;
			if (my == null) return res;
			res.GuildId = my.id; res.GuildName = my.name; res.GuildLevel = my.level; res.GuildExp = my.exp;
			res.GuildExpMax = num(_guildLevel(my), "upLevelNeedExp"); res.GuildNotice = my.notice; res.GuildIntro = my.intro;
			res.MemberJob = r.guildJob; res.MemberCounts = my.members.Count; res.MemberCountsMax = num(_guildLevel(my), "memberCounts");
			res.GuildFightPower = _guildPower(my); res.GuildContribute = r.guildContribute;
			res.GuildSignInFlg = r.guildSignDay == _today() ? 1 : 0;
			if (r.guildJob > 0)
				foreach (Role q in my.requests)
					res.GuildRequestInfo.Add(new StructGuildRequestInfo { ChaId = q.id, ChaNickName = q.nickName, ChaLevel = q.level, ChaProfession = q.profession, ChaSex = q.sex, ChaFightPower = fightPower(q) });
			return res;
		}

		private static MsgGuildResult _guildReply(string refusal)
		{
			return new MsgGuildResult { Result = refusal == null ? "TRUE" : "FALSE", ResultMsg = refusal };
		}

		/// <summary>Tells the role's client, if online, that its guild changed (it asks for its guild again).</summary>
		private void _guildPush(Role r, int cmd)
		{
			Session s = sessionOf(r);
			if (s != null) s.send(cmd, new MsgGuildResult { Result = "TRUE" });
		}

		public void addContribution(Role r, int delta)
		{
			r.guildContribute += delta;
			_guildPush(r, SocketCommands.SOCIETY_CONTRIBUTION_VALUE);
		}

		private void _addGuildExp(Guild g, int exp)
		{
			g.exp += exp;
			while (record("CGuild", g.level + 1) != null && g.exp >= num(_guildLevel(g), "upLevelNeedExp"))
			{
				g.exp -= num(_guildLevel(g), "upLevelNeedExp");
				g.level++;
			}
		}

		private void _createGuild(Session s, MsgCreateGuildData d)
		{
			Role r = s.role;
			string name = (d.GuildName ?? string.Empty).Trim();
			string refusal = r.guild != null ? "你已经加入了血盟" : name.Length == 0 ? "请输入血盟名称"
				: guilds.Exists(g => g.name == name) ? "该血盟名称已存在" : r.yuanBao < GUILD_CREATE_GOLD ? "元宝不足" : null;
			if (refusal == null)
			{
				addGold(s, r, -GUILD_CREATE_GOLD);
				newGuild(r, name);
			}
			s.send(SocketCommands.CREATE_SOCIETY, _guildReply(refusal));
		}

		private void _guildMembers(Session s, MsgGetGuildMemberData d)
		{
			MsgGetGuildMemberResult res = new MsgGetGuildMemberResult();
			if (s.role.guild != null)
				foreach (Role m in s.role.guild.members)
					res.Member.Add(new StructGuildMemberInfo { CharacterId = m.id, RoleName = m.nickName, RoleLevel = m.level, Profession = m.profession, Sex = m.sex, FightPower = fightPower(m), GuildJob = m.guildJob, GuildContribute = m.guildContribute, OnlineFlg = sessionOf(m) != null ? 1 : 0 });
			s.send(SocketCommands.GET_SOCIETY_MEMBER_INFO, res);
		}

		private List<Guild> _rankedGuilds()
		{
			List<Guild> list = new List<Guild>(guilds);
			list.Sort((a, b) => a.level != b.level ? b.level - a.level : a.exp != b.exp ? b.exp - a.exp : _guildPower(b) - _guildPower(a));
			return list;
		}

		private MsgGetGuildListResult _guildListResult(List<Guild> list, int pages)
		{
			MsgGetGuildListResult res = new MsgGetGuildListResult { GuildTotalPageIndex = pages };
			List<Guild> ranked = _rankedGuilds();
			foreach (Guild g in list)
				res.GuildInfo.Add(new StructGuildInfo
				{
					GuildId = g.id, GuildName = g.name, GuildLevel = g.level, GuildIntro = g.intro, GuildFightPower = _guildPower(g),
					GuildMasterName = g.members.Find(m => m.guildJob == 2).nickName, GuildRoleCounts = g.members.Count,
					GuildRoleCountsMax = num(_guildLevel(g), "memberCounts"), GuildRanking = ranked.IndexOf(g) + 1
				});
			return res;
		}

		private void _guildList(Session s, MsgGetGuildListData d)
		{
			List<Guild> others = _rankedGuilds().FindAll(g => g != s.role.guild);
			int pages = Math.Max(1, (others.Count + GUILD_PAGE_SIZE - 1) / GUILD_PAGE_SIZE), page = Math.Min(Math.Max(1, d.PageIndex), pages);
			List<Guild> shown = others.GetRange((page - 1) * GUILD_PAGE_SIZE, Math.Min(GUILD_PAGE_SIZE, others.Count - (page - 1) * GUILD_PAGE_SIZE));
			s.send(SocketCommands.GET_SOCIETIES_LIST, _guildListResult(shown, pages));
		}

		/// <summary>The role asks to join guild guildId; its officers online are told. Null, or why it is refused.</summary>
		public string applyGuild(Role r, int guildId)
		{
			Guild g = guilds.Find(x => x.id == guildId);
			string refusal = r.guild != null ? "你已经加入了血盟" : g == null ? "该血盟不存在" : g.requests.Contains(r) ? "已经申请过该血盟"
				: g.members.Count >= num(_guildLevel(g), "memberCounts") ? "该血盟人数已满" : null;
			if (refusal != null) return refusal;
			g.requests.Add(r);
			foreach (Role m in g.members)
				if (m.guildJob > 0) _guildPush(m, SocketCommands.SYNC_GUILDREQUEST_DATA);
			return null;
		}

		private void _quitGuild(Session s, MsgExitGuildData d)
		{
			Role r = s.role;
			Guild g = r.guild;
			string refusal = g == null ? "你还没有加入血盟" : r.guildJob == 2 && g.members.Count > 1 ? "盟主退盟前，请禅让盟主职位" : null;
			if (refusal == null)
			{
				g.members.Remove(r);
				r.guild = null;
				r.guildJob = 0;
				if (g.members.Count == 0) guilds.Remove(g);
				g.dinners.RemoveAll(x => x.DinnerId == r.id);
			}
			s.send(SocketCommands.QUIT_SOCIETY, _guildReply(refusal));
		}

		private void _setGuildMessage(Session s, MsgSetGuildMessageData d)
		{
			Role r = s.role;
			string refusal = r.guild == null ? "你还没有加入血盟" : r.guildJob != 2 ? "只有盟主可以修改公告" : null;
			if (refusal == null)
			{
				r.guild.notice = d.GuildNotice ?? string.Empty;
				r.guild.intro = d.GuildIntro ?? string.Empty;
			}
			s.send(SocketCommands.SET_SOCIETY_DESC, _guildReply(refusal));
		}

		/// <summary>OperateType 1 accepts RequestId, 2 refuses it, 4 refuses all.</summary>
		private void _operateJoin(Session s, MsgOperateJoinGuildData d)
		{
			Guild g = s.role.guild;
			Role q = g == null ? null : g.requests.Find(x => x.id == d.RequestId);
			string refusal = g == null || s.role.guildJob == 0 ? "没有权限" : d.OperateType != 4 && q == null ? "该申请已失效"
				: d.OperateType == 1 && q.guild != null ? "对方已加入其他血盟" : d.OperateType == 1 && g.members.Count >= num(_guildLevel(g), "memberCounts") ? "血盟人数已满" : null;
			if (refusal == null)
			{
				List<Role> done = d.OperateType == 4 ? new List<Role>(g.requests) : new List<Role> { q };
				foreach (Role x in done)
				{
					g.requests.Remove(x);
					if (d.OperateType == 1) _enterGuild(x, g);
					_guildPush(x, SocketCommands.SYNC_GUILDREQUESTBACK_DATA);
				}
			}
			else if (q != null && q.guild != null) g.requests.Remove(q);
			s.send(SocketCommands.GUILD_OPERATEJOIN_DATA, _guildReply(refusal));
		}

		/// <summary>The master raises a member to vice master, hands a vice master the mastership (OperateType 0) or lowers a vice master (1).</summary>
		private void _setMemberJob(Session s, MsgSetGuildMemberJobData d)
		{
			Role r = s.role;
			Role m = r.guild == null ? null : r.guild.members.Find(x => x.id == d.MemberId);
			int viceMax = r.guild == null ? 0 : num(_guildLevel(r.guild), "subMasterCounts");
			string refusal = m == null || r.guildJob != 2 || m == r || (d.OperateType == 1 && m.guildJob != 1) ? "没有权限"
				: d.OperateType == 0 && m.guildJob == 0 && r.guild.members.FindAll(x => x.guildJob == 1).Count >= viceMax ? "副盟主人数已满" : null;
			if (refusal == null)
			{
				if (d.OperateType == 1) m.guildJob = 0;
				else if (m.guildJob == 0) m.guildJob = 1;
				else { m.guildJob = 2; r.guildJob = 1; }
				_guildPush(m, SocketCommands.SYNC_GUILDREQUESTBACK_DATA);
			}
			s.send(SocketCommands.SET_MEMBER_SOCIETY_JOB, _guildReply(refusal));
		}

		private void _removeMember(Session s, MsgRemoveGuildMemberData d)
		{
			Role r = s.role;
			Role m = r.guild == null ? null : r.guild.members.Find(x => x.id == d.MemberId);
			string refusal = m == null || m.guildJob >= r.guildJob ? "没有权限" : null;
			if (refusal == null)
			{
				r.guild.members.Remove(m);
				r.guild.dinners.RemoveAll(x => x.DinnerId == m.id);
				m.guild = null;
				m.guildJob = 0;
				_guildPush(m, SocketCommands.SYNC_GUILDREQUESTBACK_DATA);
			}
			s.send(SocketCommands.SET_MEMBER_SOCIETY_REMOVE, _guildReply(refusal));
		}

		private void _guildSignIn(Session s, MsgGuildSignInData d)
		{
			Role r = s.role;
			if (r.guild == null || r.guildSignDay == _today())
			{
				s.send(SocketCommands.GET_MY_SOCIETY, guildInfo(r));
				return;
			}
			Hashtable lv = _guildLevel(r.guild);
			r.guildSignDay = _today();
			_week(r);
			r.weekSigns++;
			_addGuildExp(r.guild, num(lv, "signInExp"));
			addCoin(s, r, num(lv, "signMoney"));
			addContribution(r, num(lv, "signContribute"));
			s.send(SocketCommands.SOCIETY_SIGN_IN, new MsgGuildSignInResult { Money = num(lv, "signMoney"), GuildContribute = num(lv, "signContribute") });
		}

		private MsgGetGuildDinnerResult _dinnerResult(Role r)
		{
			MsgGetGuildDinnerResult res = new MsgGetGuildDinnerResult();
			if (r.guild != null) res.GuildDinner.AddRange(r.guild.dinners);
			return res;
		}

		/// <summary>DinnerType 1 standard, 2 superior, 3 luxury (table CGuildDinner): the opener pays yuanbao and is rewarded at once.</summary>
		private void _openDinner(Session s, MsgOpenGuildDinnerData d)
		{
			Role r = s.role;
			Hashtable t = record("CGuildDinner", d.DinnerType);
			string refusal = r.guild == null ? "你还没有加入血盟" : t == null ? "没有该宴会" : num(record("Cvip", r.vipLevel), "openDinner") < d.DinnerType ? "VIP等级不够"
				: r.guild.dinners.Exists(x => x.DinnerId == r.id) ? "你已经开启了宴会" : r.yuanBao < num(t, "goldPrice") ? "元宝不足" : null;
			if (refusal == null)
			{
				addGold(s, r, -num(t, "goldPrice"));
				_addGuildExp(r.guild, num(t, "guildExp"));
				addCoin(s, r, num(t, "money"));
				for (int i = 1; i <= 4; i++)
					if (num(t, "item" + i + "TempleteId") > 0 && num(t, "item" + i + "Counts") > 0) give(s, r, num(t, "item" + i + "TempleteId"), num(t, "item" + i + "Counts"));
				r.guild.dinners.Add(new StructGuildDinnerInfo
				{
					DinnerId = r.id, OpenRoleName = r.nickName, DinnerType = d.DinnerType, DinnerMaxRoles = num(t, "guildRoleCounts"),
					DinnerContribute = num(t, "awardContribute"), DinnerMoney = num(t, "awardMoney"), DinnerOpenTime = (int)DateTimeOffset.UtcNow.ToUnixTimeSeconds()
				});
				foreach (Role m in r.guild.members)
					if (m != r && sessionOf(m) != null) sessionOf(m).send(SocketCommands.SOCIETY_NEW_DINNER, new MsgGuildResult { Result = "TRUE" });
				addContribution(r, num(t, "guildContribute"));
			}
			s.send(SocketCommands.SOCIETY_OPENGUID_DINNER, _guildReply(refusal));
		}

		private void _joinDinner(Session s, MsgJoinGuildDinnerData d)
		{
			Role r = s.role;
			StructGuildDinnerInfo x = r.guild == null ? null : r.guild.dinners.Find(y => y.DinnerId == d.DinnerId);
			string refusal = x == null ? "该宴会不存在" : x.DinnerId == r.id ? "不能参加自己开启的宴会" : x.JoinRoles.Contains(r.id) ? "已经参加过该宴会"
				: x.JoinRoles.Count >= x.DinnerMaxRoles ? "该宴会人数已满" : null;
			if (refusal == null)
			{
				x.JoinRoles.Add(r.id);
				_week(r);
				r.weekDinners++;
				addCoin(s, r, x.DinnerMoney);
				addContribution(r, x.DinnerContribute);
			}
			s.send(SocketCommands.SOCIETY_JOINGUILD_DINNER, _guildReply(refusal));
		}

		// ---- weekly tasks: Ctask records of taskType 2; CTaskSub taskCompleteKey 1 counts sign-ins, 2 feasts joined ----
		/// <summary>
		/// Puts this file's answers to the guild's weekly tasks (RequestType 2 of the task commands 130/131) before the
		/// task module's handlers of those commands, whichever file registers them; done once all are registered.
		/// </summary>
		private void _chainGuildTasks()
		{
			if (m_bGuildTasksChained) return;
			m_bGuildTasksChained = true;
			_chain<MsgGetRoleTaskData>(SocketCommands.TASK_GET_DATA, (s, d) => d.RequestType == 2 && _guildTasks(s));
			_chain<MsgFinishRoleTaskData>(SocketCommands.TASK_FINISH, (s, d) => d.RequestType == 2 && _finishGuildTask(s, d.TaskMainID));
		}

		private void _chain<TReq>(int cmd, Func<Session, TReq, bool> mine)
		{
			Action<Session, MemoryStream> other;
			m_handlers.TryGetValue(cmd, out other);
			m_handlers[cmd] = (s, body) =>
			{
				if (mine(s, (TReq)new GameProtocols().Deserialize(body, null, typeof(TReq))) || other == null) return;
				body.Position = 0;
				other(s, body);
			};
		}

		private List<StructTaskInfo> _guildTaskList(Role r)
		{
			_week(r);
			List<StructTaskInfo> list = new List<StructTaskInfo>();
			foreach (Hashtable t in table("Ctask").Values)
			{
				if (num(t, "taskType") != 2 || num(t, "enabled") == 0) continue;
				Hashtable sub = record("CTaskSub", num(t, "taskMainId") * 1000 + num(t, "taskStartSubId"));
				int value = num(sub, "taskCompleteKey") == 1 ? r.weekSigns : r.weekDinners;
				int status = r.weekTasksDone.Contains(num(t, "taskMainId")) ? 2 : value >= num(sub, "taskCompleteValue") ? 1 : 0;
				list.Add(new StructTaskInfo { TaskMainId = num(t, "taskMainId"), TaskSubId = num(t, "taskStartSubId"), TaskType = 2, TaskStatus = status, CompleteValue = value });
			}
			list.Sort((a, b) => a.TaskMainId - b.TaskMainId);
			return list;
		}

		private bool _guildTasks(Session s)
		{
			MsgGetRoleTaskResult res = new MsgGetRoleTaskResult { Result = "TRUE", RequestType = 2 };
			if (s.role.guild != null) res.AllTaskInfo = _guildTaskList(s.role);
			s.send(SocketCommands.TASK_GET_DATA, res);
			return true;
		}

		private bool _finishGuildTask(Session s, int mainId)
		{
			Role r = s.role;
			StructTaskInfo task = r.guild == null ? null : _guildTaskList(r).Find(t => t.TaskMainId == mainId);
			MsgFinishRoleTaskResult res = new MsgFinishRoleTaskResult { Result = "FALSE" };
			if (task == null || task.TaskStatus != 1)
				res.ResultMsg = task != null && task.TaskStatus == 2 ? "奖励已经领取过了" : "任务还没有完成";
			else
			{
				Hashtable sub = record("CTaskSub", task.TaskMainId * 1000 + task.TaskSubId);
				r.weekTasksDone.Add(mainId);
				res.Result = "TRUE";
				res.AwardExp = num(sub, "taskAwardExp"); res.AwardMoney = num(sub, "taskAwardMoney"); res.AwardGold = num(sub, "taskAwardGold");
				res.AwardGuildExp = num(sub, "taskAwardGuildExp"); res.AwardGuildCondition = num(sub, "taskAwardGuildCondition");
				addExp(s, r, res.AwardExp);
				addCoin(s, r, res.AwardMoney);
				addGold(s, r, res.AwardGold);
				_addGuildExp(r.guild, res.AwardGuildExp);
				addContribution(r, res.AwardGuildCondition);
			}
			s.send(SocketCommands.TASK_FINISH, res);
			return true;
		}
	}
}
