// The stand-in game server's tutorial progress: SAVE_GUIDE_POINT 134 → Role.helpId, sent back as HelpId at role login.
// (The VIP level gifts are tasks of CTaskSub category 1: the task module keeps and pays them.)
using game.service.data;
using game.service.protocols;

namespace GameServer
{
	public partial class Server
	{
		private void _registerVip()
		{
			on<MsgSetHelpIdData>(SocketCommands.SAVE_GUIDE_POINT, (s, d) => { if (s.role != null) s.role.helpId = d.HelpId; });
		}
	}
}
