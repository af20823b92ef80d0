/*
 * Gives each mining request and its reply separate constant names while binding both to the same
 * SocketCommands value. Code that sends a request and code that listens for its reply therefore
 * use one message id. There are six such pairs; the bomb pair is bound to the constant spelled
 * MINIE_BOMBMINE_DATA.
 */
using game.service.protocols;

namespace game.service.socket
{
	/// <summary>
	/// 采矿的消息号：请求（CMsg）与返回（SMsg）同号，即SocketCommands.MINE_*
	/// </summary>
	public class SocketCmdType
	{
		public const int CMsgGetMineInfo = SocketCommands.MINE_GETINFO_DATA;
		public const int SMsgGetMineInfo = SocketCommands.MINE_GETINFO_DATA;
		public const int CMsgEmployMiner = SocketCommands.MINE_EMPLOYMINE_DATA;
		public const int SMsgEmployMiner = SocketCommands.MINE_EMPLOYMINE_DATA;
		public const int CMsgStartMine = SocketCommands.MINE_STARTMINE_DATA;
		public const int SMsgStartMine = SocketCommands.MINE_STARTMINE_DATA;
		public const int CMsgHarvestMine = SocketCommands.MINE_HARVESTMINE_DATA;
		public const int SMsgHarvestMine = SocketCommands.MINE_HARVESTMINE_DATA;
		public const int CMsgClearTimeMine = SocketCommands.MINE_CLEARTIME_DATA;
		public const int SMsgClearTimeMine = SocketCommands.MINE_CLEARTIME_DATA;
		public const int CMsgBombMine = SocketCommands.MINIE_BOMBMINE_DATA;
		public const int SMsgBombMine = SocketCommands.MINIE_BOMBMINE_DATA;
	}
}
