// The stand-in game server's chat (CHAT_SEND_MESSAGE 3030, push CHAT_SYNC_MESSAGE 3031): a world line goes to every role
// online, a guild line to the online members of the speaker's guild; system messages (CharacterId 0) come from the server
// itself: the notices of table CNotice in turn, one every noticeSeconds, and any module's systemMessage.
using System;
using System.Collections;
using System.Threading;
using game.service.data;
using game.service.protocols;

namespace GameServer
{
	public partial class Server
	{
		/// <summary>The guild of a role (0: none); the guild module sets it.</summary>
		public Func<Role, int> guildOf = r => 0;
		public int noticeSeconds = 60;
		private Timer m_noticeTimer;
		private int m_nNotice;

		private void _registerChat()
		{
			on<MsgSendTalMsgData>(SocketCommands.CHAT_SEND_MESSAGE, _chat);
			m_noticeTimer = new Timer(_ =>
			{
				if (m_tcp != null && !m_bRunning) m_noticeTimer.Dispose();
				else if (m_bRunning && table("CNotice").Count > 0)
					lock (this) systemMessage(((Hashtable)new ArrayList(table("CNotice").Values)[m_nNotice++ % table("CNotice").Count])["content"] + "");
			}, null, noticeSeconds * 1000, noticeSeconds * 1000);
		}

		private void _chat(Session s, MsgSendTalMsgData d)
		{
			MsgSendTalMsgResult res = new MsgSendTalMsgResult { Result = "FALSE" };
			string text = (d.TalkMsg ?? string.Empty).Trim();
			if (s.role == null) res.ResultMsg = "请先登录";
			else if (text.Length == 0) res.ResultMsg = "请输入内容";
			else if (d.TalkType == 1 && guildOf(s.role) == 0) res.ResultMsg = "你还没有加入血盟";
			else
			{
				res.Result = "TRUE";
				MsgWorldTalkMsgResult msg = new MsgWorldTalkMsgResult
				{
					TalkMsg = text, TalkType = d.TalkType == 1 ? 1 : 0, CharacterId = s.role.id, NickName = s.role.nickName,
					Profession = s.role.profession, Sex = s.role.sex
				};
				foreach (Session other in online)
					if (msg.TalkType == 0 || guildOf(other.role) == guildOf(s.role)) other.send(SocketCommands.CHAT_SYNC_MESSAGE, msg);
			}
			s.send(SocketCommands.CHAT_SEND_MESSAGE, res);
		}

		/// <summary>A system message (CharacterId 0) on the world channel to every role online: the chat shows it, the main city's marquee scrolls it.</summary>
		public void systemMessage(string text)
		{
			MsgWorldTalkMsgResult msg = new MsgWorldTalkMsgResult { TalkMsg = text, TalkType = 0, CharacterId = 0, NickName = "系统" };
			foreach (Session s in online) s.send(SocketCommands.CHAT_SYNC_MESSAGE, msg);
		}
	}
}
