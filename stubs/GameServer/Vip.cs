// The stand-in game server's VIP and tutorial: the VIP level gifts (tasks of CTaskSub category 1, main id 22 + VIP
// level, claimed through the task module's TASK_GET_DATA 130 / TASK_FINISH 131 with vipGiftStatus and claimVipGift),
// and the tutorial's progress (SAVE_GUIDE_POINT 134 → Role.helpId, sent back as HelpId at role login).
using System.Collections;
using System.Collections.Generic;
using game.service.data;
using game.service.protocols;

namespace GameServer
{
	public partial class Role
	{
		/// <summary>the VIP levels whose gift the role has claimed</summary>
		public HashSet<int> vipGifts = new HashSet<int>();
	}

	public partial class Server
	{
		private void _registerVip()
		{
			on<MsgSetHelpIdData>(SocketCommands.SAVE_GUIDE_POINT, (s, d) => { if (s.role != null) s.role.helpId = d.HelpId; });
		}

		/// <summary>The status of the VIP gift task taskMainId (22..37): 0 VIP level not reached, 1 claimable, 2 claimed.</summary>
		public int vipGiftStatus(Role r, int taskMainId)
		{
			int level = taskMainId - 22;
			return r.vipGifts.Contains(level) ? 2 : r.vipLevel >= level ? 1 : 0;
		}

		/// <summary>Claims a VIP level gift: pays the task's coin, yuanbao and items (CTaskSub) into res; false with res.ResultMsg if refused.</summary>
		public bool claimVipGift(Session s, Role r, int taskMainId, MsgFinishRoleTaskResult res)
		{
			Hashtable t = record("CTaskSub", taskMainId * 1000 + 1);
			int status = t == null || num(t, "category") != 1 ? -1 : vipGiftStatus(r, taskMainId);
			res.Result = "FALSE";
			if (status != 1)
			{
				res.ResultMsg = status == 2 ? "该礼包已领取" : status == 0 ? "VIP等级不足" : "没有该礼包";
				return false;
			}
			r.vipGifts.Add(taskMainId - 22);
			res.Result = "TRUE";
			addCoin(s, r, res.AwardMoney = num(t, "taskAwardMoney"));
			addGold(s, r, res.AwardGold = num(t, "taskAwardGold"));
			for (int i = 1; i <= 4; i++)
			{
				int id = num(t, "taskAwardItemID" + i), n = num(t, "taskAwardItemCounts" + i);
				if (id == 0 || n == 0) continue;
				give(s, r, id, n);
				res.AwardItems.Add(new StructMailItem { ItemTempletId = id, Counts = n, Quailty = num(t, "taskAwardItemQuailty" + i) });
			}
			return true;
		}
	}
}
