/*
 * Base class for socket packets. It holds the protocol command number and a data object alongside
 * fixed header constants, and getData casts the stored object to the requested type.
 */
using teltabex.assistants.manager;
using game.service.protocols;
using ProtoBuf.Meta;
using game.service.data;
using ProtoBuf;

namespace game.service.socket
{
	/// 底层请求命令封装
	public class SocketCommandCell
	{
		/// 包头长度
		protected const int _HEAD_LENGTH = 17;
		/** 服务器版本 */
		protected const int _SERVER_VERSION = 0;
		protected byte[] _HEAD_VERSION = new byte[] {
			0x4E, // N
			0x25, // %
			0x26, //&
			0x30, // 0
			0x9
        };
		
		/** 协议号 */
		public int command;
		/** 具体数据 */
		protected object _data;

		/// 得到数据对象
		public virtual T getData<T>() 
		{
			return (T)_data;
		}
	}
}
