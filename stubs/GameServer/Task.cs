// The stand-in game server's tasks (TASK_GET_DATA 130, TASK_FINISH 131, push TASK_SYNC_STATUS 132), the rush
// rankings (GET_ACTIVITY_INFO 7000) and CD-keys (EXCHANGE_CDKEY 1010, reward by mail). Every task of table Ctask is a
// task of each role (taskType 2, the guild's weekly tasks, are Guild.cs's): main tasks step through their CTaskSub records, repeated ones start again each day, the daily
// sign-in (category 2) and the 7-day gifts (category 3) can be claimed once a day, VIP gifts (category 1) once the VIP
// level reaches them. Progress comes from taskEvent, which other modules' handlers call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using game.service.data;
using game.service.protocols;

namespace GameServer
{
	/// <summary>A role's state of one task (one TaskMainId).</summary>
	public class TaskState
	{
		public int mainId, subId, value, status;   // status: 0 open, 1 done (claimable), 2 claimed
		public DateTime day;                        // the day of the last claim (sign-in, 7-day) or start (repeated tasks)
	}

	public partial class Role
	{
		/// <summary>tasks by TaskMainId</summary>
		public Dictionary<int, TaskState> tasks = new Dictionary<int, TaskState>();
		public HashSet<string> usedCDKeys = new HashSet<string>();
	}

	public partial class Server
	{
		/// <summary>Task kinds (CTaskSub.taskCompleteCondition) for taskEvent.</summary>
		public const int TASK_STAGE = 1, TASK_STRENGTHEN = 3, TASK_GHOST_FIGHT = 4, TASK_BOSS = 5, TASK_ARENA = 6, TASK_MINE = 7;

		private void _registerTask()
		{
			on<MsgGetRoleTaskData>(SocketCommands.TASK_GET_DATA, _getTasks);
			on<MsgFinishRoleTaskData>(SocketCommands.TASK_FINISH, _finishTask);
			on<MsgGetActivityInfoData>(SocketCommands.GET_ACTIVITY_INFO, _activityInfo);
			on<MsgConvertCDKeyData>(SocketCommands.EXCHANGE_CDKEY, _exchangeCDKey);
		}

		/// <summary>
		/// Advances the role's open tasks of this kind (TASK_STAGE: key = the map cleared; others: no key) by amount; a task
		/// reaching its goal becomes claimable and is pushed (TASK_SYNC_STATUS).
		/// </summary>
		public void taskEvent(Role r, int kind, int amount, int key = 0)
		{
			foreach (TaskState t in _tasksOf(r, 1))
			{
				Hashtable sub = _taskSub(t);
				if (t.status != 0 || num(sub, "taskCompleteCondition") != kind || (num(sub, "taskCompleteKey") != 0 && num(sub, "taskCompleteKey") != key)) continue;
				t.value += amount;
				if (t.value < num(sub, "taskCompleteValue")) continue;
				t.status = 1;
				Session s = sessionOf(r);
				if (s != null) s.send(SocketCommands.TASK_SYNC_STATUS, new MsgSyncRoleTaskStatusResult { task = _taskInfo(t) });
			}
		}

		private Hashtable _taskSub(TaskState t) { return record("CTaskSub", t.mainId * 1000 + t.subId); }

		private StructTaskInfo _taskInfo(TaskState t)
		{
			return new StructTaskInfo { TaskMainId = t.mainId, TaskSubId = t.subId, TaskStatus = t.status, CompleteValue = t.value, TaskType = num(record("Ctask", t.mainId), "taskType") };
		}

		/// <summary>The role's tasks of Ctask.taskType type, brought up to today.</summary>
		private List<TaskState> _tasksOf(Role r, int type)
		{
			List<TaskState> list = new List<TaskState>();
			foreach (Hashtable task in table("Ctask").Values)
			{
				if (num(task, "enabled") != 1 || num(task, "taskType") != type) continue;
				int main = num(task, "taskMainId"), steps = num(task, "taskSteps");
				TaskState t;
				if (!r.tasks.TryGetValue(main, out t))
					r.tasks[main] = t = new TaskState { mainId = main, subId = num(task, "taskStartSubId"), day = DateTime.Today };
				int category = num(_taskSub(t), "category");
				if (category == 2 || category == 3)
				{
					if (t.status == 2 && t.day != DateTime.Today && (category == 2 || t.subId < steps))
					{
						t.subId = t.subId % steps + 1;
						t.status = 0;
					}
					t.value = t.subId;
				}
				else if (category == 1)
				{
					if (t.status != 2) t.value = r.vipLevel;
				}
				else if (num(task, "repeated") == 1 && t.day != DateTime.Today)
				{
					t.subId = num(task, "taskStartSubId");
					t.value = t.status = 0;
					t.day = DateTime.Today;
				}
				if (t.status != 2) t.status = t.value >= num(_taskSub(t), "taskCompleteValue") ? 1 : 0;
				list.Add(t);
			}
			return list;
		}

		private void _getTasks(Session s, MsgGetRoleTaskData d)
		{
			if (s.role == null) return;
			MsgGetRoleTaskResult res = new MsgGetRoleTaskResult { Result = "TRUE", RequestType = d.RequestType };
			foreach (TaskState t in _tasksOf(s.role, d.RequestType)) res.AllTaskInfo.Add(_taskInfo(t));
			s.send(SocketCommands.TASK_GET_DATA, res);
		}

		private void _finishTask(Session s, MsgFinishRoleTaskData d)
		{
			Role r = s.role;
			if (r == null) return;
			MsgFinishRoleTaskResult res = new MsgFinishRoleTaskResult { Result = "FALSE" };
			TaskState t = _tasksOf(r, d.RequestType).Find(x => x.mainId == d.TaskMainID);
			Hashtable sub = t == null ? null : _taskSub(t);
			int category = num(sub, "category");
			List<StructMailItem> items = new List<StructMailItem>();
			for (int i = 1; i <= 4; i++)
				if (num(sub, "taskAwardItemID" + i) > 0)
					items.Add(new StructMailItem { ItemTempletId = num(sub, "taskAwardItemID" + i), Counts = num(sub, "taskAwardItemCounts" + i), Quailty = num(sub, "taskAwardItemQuailty" + i) });
			if (t == null)
				res.ResultMsg = "任务不存在";
			else if (t.status == 2)
				res.ResultMsg = category == 2 ? "今天已经签到过了" : category == 3 ? "今天的礼包已领取，明天再来吧" : "奖励已经领取过了";
			else if (t.status == 0)
				res.ResultMsg = "任务尚未完成";
			else if (!_bagHasRoom(r, items))
				res.ResultMsg = "背包空间不足";
			else
			{
				int times = category == 2 && num(sub, "vipdoublelevel") > 0 && r.vipLevel >= num(sub, "vipdoublelevel") ? 2 : 1;
				res.Result = "TRUE";
				res.AwardExp = num(sub, "taskAwardExp") * times;
				res.AwardMoney = num(sub, "taskAwardMoney") * times;
				res.AwardGold = num(sub, "taskAwardGold") * times;
				foreach (StructMailItem it in items) it.Counts *= times;
				res.AwardItems.AddRange(items);
				_award(s, r, res.AwardMoney, res.AwardGold, num(sub, "taskAwardAreaPoint") * times, items);
				if (res.AwardExp > 0) addExp(s, r, res.AwardExp);
				t.day = DateTime.Today;
				if (category != 2 && category != 3 && record("CTaskSub", t.mainId * 1000 + t.subId + 1) != null)
				{
					t.subId++;
					t.value = t.status = 0;
				}
				else t.status = 2;
			}
			s.send(SocketCommands.TASK_FINISH, res);
		}

		/// <summary>Whether the bag has a free place for each piece of equipment (CEquipment type 1) among the items.</summary>
		private bool _bagHasRoom(Role r, IEnumerable<StructMailItem> items)
		{
			int pieces = items.Where(i => num(record("CEquipment", i.ItemTempletId), "type") == 1).Sum(i => i.Counts);
			return pieces == 0 || r.items.Count + pieces <= r.packSize;
		}

		/// <summary>Gives coin, gold (元宝), athletic points and items, with their pushes.</summary>
		private void _award(Session s, Role r, int coin, int gold, int athleticPoint, IEnumerable<StructMailItem> items)
		{
			if (coin > 0) addCoin(s, r, coin);
			if (gold > 0) addGold(s, r, gold);
			if (athleticPoint > 0)
			{
				r.athleticPoint += athleticPoint;
				if (s != null) s.send(SocketCommands.SYNC_ARENA_POINT, new MsgSyncAthleticPointResult { AthleticPoint = r.athleticPoint, Result = "TRUE" });
			}
			foreach (StructMailItem it in items) give(s, r, it.ItemTempletId, it.Counts);
		}

		/// <summary>The top 10 of a rush: 1 level, 2 stage (the furthest map cleared), 3 fight power.</summary>
		private void _activityInfo(Session s, MsgGetActivityInfoData d)
		{
			MsgGetActivityInfoResult res = new MsgGetActivityInfoResult { Result = record("Cactivity", d.ActivityType) == null ? "FALSE" : "TRUE" };
			Func<Role, int> value = d.ActivityType == 1 ? (Func<Role, int>)(r => r.level) : d.ActivityType == 3 ? (Func<Role, int>)fightPower : r => r.gameMaxLevel;
			IEnumerable<Role> ranked = roles.Values.Where(r => d.ActivityType != 2 || record("CMap", r.gameMaxLevel) != null);
			int n = 0;
			foreach (Role r in ranked.OrderByDescending(value).ThenByDescending(r => r.exp).Take(10))
				res.ThreeInfo.Add(new StructRankingInfo { CharacterName = r.nickName, NickName = r.nickName, Profession = r.profession, Sex = r.sex, RoleLevel = r.level, Ranking = ++n, RankingValue = value(r) });
			s.send(SocketCommands.GET_ACTIVITY_INFO, res);
		}

		/// <summary>A CD-key of seed.json's "cdKeys" sends its reward (a mail of the same fields as seed.json's "mails") once per role.</summary>
		private void _exchangeCDKey(Session s, MsgConvertCDKeyData d)
		{
			if (s.role == null) return;
			MsgConvertCDKeyResult res = new MsgConvertCDKeyResult { Result = "FALSE" };
			string key = (d.CDKey ?? string.Empty).Trim();
			Hashtable gift = (Hashtable)((Hashtable)m_seed["cdKeys"] ?? new Hashtable())[key];
			if (gift == null)
				res.ResultMsg = "CDKey无效";
			else if (s.role.usedCDKeys.Contains(key))
				res.ResultMsg = "该CDKey已经领取过了";
			else
			{
				s.role.usedCDKeys.Add(key);
				sendMail(s.role, gift);
				res.Result = "TRUE";
			}
			s.send(SocketCommands.EXCHANGE_CDKEY, res);
		}
	}
}
