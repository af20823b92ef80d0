// The stand-in game server's mail: the list (GET_MAILINFO_DATA 2100), claiming a mail's attachment (GET_MAIL_DATA
// 2101), deleting (DELETE_MAIL_DATA 2102) and the push of a new mail (SYNC_MAIL_DATA 114). A new role finds
// seed.json's "mails"; other modules send mail with sendMail.
using System;
using System.Collections;
using System.Collections.Generic;
using game.service.data;
using game.service.protocols;

namespace GameServer
{
	public partial class Role
	{
		public List<StructMail> mails = new List<StructMail>();
		public int lastMailId;
	}

	public partial class Server
	{
		private void _registerMail()
		{
			on<MsgGetMailInfoData>(SocketCommands.GET_MAILINFO_DATA, _mailInfo);
			on<MsgGetMailData>(SocketCommands.GET_MAIL_DATA, _getMail);
			on<MsgDeleteMailData>(SocketCommands.DELETE_MAIL_DATA, _deleteMail);
		}

		private void _seedRoleMail(Role r)
		{
			foreach (Hashtable mail in seedList("mails")) sendMail(r, mail);
		}

		/// <summary>Sends a mail (pushed when the role is online); contain may be null (no attachment).</summary>
		public StructMail sendMail(Role r, string sender, string content, StructMailContain contain)
		{
			StructMail mail = new StructMail { Id = ++r.lastMailId, Sender = sender, Content = content, MailContain = contain, MailTime = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") };
			r.mails.Add(mail);
			Session s = sessionOf(r);
			if (s != null) s.send(SocketCommands.SYNC_MAIL_DATA, new MsgSyncMailResult { Result = "TRUE", Mails = mail });
			return mail;
		}

		/// <summary>A mail from seed.json's fields: sender, content, coin, gold, athleticPoint, items [{id, count}].</summary>
		public StructMail sendMail(Role r, Hashtable m)
		{
			StructMailContain c = new StructMailContain { Coin = num(m, "coin"), Gold = num(m, "gold"), AthleticPoint = num(m, "athleticPoint") };
			foreach (Hashtable it in (ArrayList)m["items"] ?? new ArrayList())
				c.MailItems.Add(new StructMailItem { ItemTempletId = num(it, "id"), Counts = Math.Max(1, num(it, "count")), Quailty = num(record("CEquipment", num(it, "id")), "baseQuality") });
			return sendMail(r, (string)m["sender"] ?? "系统", (string)m["content"] ?? string.Empty, c);
		}

		private static bool _hasAttachment(StructMail m)
		{
			StructMailContain c = m.MailContain;
			return c != null && (c.Coin > 0 || c.Gold > 0 || c.AthleticPoint > 0 || c.MailItems.Count > 0);
		}

		private void _mailInfo(Session s, MsgGetMailInfoData d)
		{
			if (s.role == null) return;
			MsgGetMailInfoResult res = new MsgGetMailInfoResult { Result = "TRUE" };
			res.Mails.AddRange(s.role.mails);
			s.send(SocketCommands.GET_MAILINFO_DATA, res);
		}

		/// <summary>Reads a mail and takes its attachment into the role's money and bag; the mail stays, read and empty.</summary>
		private void _getMail(Session s, MsgGetMailData d)
		{
			Role r = s.role;
			if (r == null) return;
			MsgGetMailResult res = new MsgGetMailResult { Result = "FALSE", MailId = d.MailId };
			StructMail mail = r.mails.Find(m => m.Id == d.MailId);
			if (mail == null)
				res.ResultMsg = "邮件不存在";
			else if (mail.IsRead == 1)
				res.ResultMsg = "奖励已经领取过了";
			else if (_hasAttachment(mail) && !_bagHasRoom(r, mail.MailContain.MailItems))
				res.ResultMsg = "背包空间不足";
			else
			{
				if (_hasAttachment(mail))
					_award(s, r, mail.MailContain.Coin, mail.MailContain.Gold, mail.MailContain.AthleticPoint, mail.MailContain.MailItems);
				mail.MailContain = null;
				mail.IsRead = res.IsRead = 1;
				res.Result = "TRUE";
			}
			s.send(SocketCommands.GET_MAIL_DATA, res);
		}

		/// <summary>Deletes the listed mails that hold no unclaimed attachment.</summary>
		private void _deleteMail(Session s, MsgDeleteMailData d)
		{
			Role r = s.role;
			if (r == null) return;
			MsgDeleteMailResult res = new MsgDeleteMailResult { Result = "FALSE" };
			foreach (StructMail mail in r.mails.FindAll(m => d.MailId.Contains(m.Id) && (m.IsRead == 1 || !_hasAttachment(m))))
			{
				r.mails.Remove(mail);
				res.MailId.Add(mail.Id);
			}
			if (res.MailId.Count > 0) res.Result = "TRUE";
			else res.ResultMsg = "没有可删除的邮件";
			s.send(SocketCommands.DELETE_MAIL_DATA, res);
		}
	}
}
