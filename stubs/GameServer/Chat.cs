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
		/// <summary>The guild of a role (0: none).</summary>
		public int guildOf(Role r) { return r == null || r.guild == null ? 0 : r.guild.id; }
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
			if (s.role == null) res.ResultMsg = "请先登录";
			else if ((res.ResultMsg = say(s.role, d.TalkType, d.TalkMsg)) == null) res.Result = "TRUE";
			s.send(SocketCommands.CHAT_SEND_MESSAGE, res);
		}

		/// <summary>A role's line on the world (0) or guild (1) channel to the roles online who hear it; the refusal, or null when said.</summary>
		public string say(Role r, int talkType, string text)
		{
			text = (text ?? string.Empty).Trim();
			if (text.Length == 0) return "请输入内容";
			if (talkType == 1 && guildOf(r) == 0) return "你还没有加入血盟";
			MsgWorldTalkMsgResult msg = new MsgWorldTalkMsgResult
			{
				TalkMsg = text, TalkType = talkType == 1 ? 1 : 0, CharacterId = r.id, NickName = r.nickName, Profession = r.profession, Sex = r.sex
			};
			foreach (Session other in online)
				if (msg.TalkType == 0 || guildOf(other.role) == guildOf(r)) other.send(SocketCommands.CHAT_SYNC_MESSAGE, msg);
			return null;
		}

		/// <summary>A system message (CharacterId 0) on the world channel to every role online: the chat shows it, the main city's marquee scrolls it.</summary>
		public void systemMessage(string text)
		{
			MsgWorldTalkMsgResult msg = new MsgWorldTalkMsgResult { TalkMsg = text, TalkType = 0, CharacterId = 0, NickName = "系统" };
			foreach (Session s in online) s.send(SocketCommands.CHAT_SYNC_MESSAGE, msg);
		}
	}
}
