/*
 * Reassembles one incoming packet from socket chunks. appendBytes buffers bytes until the 17-byte
 * header is present and reads the command and body length from it once. When the whole packet is
 * buffered, it copies out the body and returns any trailing bytes for the next packet. getData
 * deserializes the body with protobuf-net's GameProtocols model on the first call and caches the
 * result.
 */
using System;
using System.Collections.Generic;
using teltabex.assistants.manager;
using game.service.protocols;
using System.Linq;
using System.IO;
using ProtoBuf.Meta;
using game.service.data;
using ProtoBuf;

namespace game.service.socket
{
	/// 受到的请求命令
	public class SocketReceivedCommandCell: SocketCommandCell
	{
		/// 协议包体长度
		private int m_dataLength;
		/// body字节
		private byte[] m_bytesBody;
		///缓冲区
		private List<byte> m_listBytes = new List<byte>();

		/// <summary> 添加协议包体 </summary>
		/// <param name="bytes"></param>
		/// <param name="bytesRemanent"> 如果返回true,表示已经完整,bytesRemanent为剩余的部分</param>
		/// <returns></returns>
		internal bool appendBytes(byte[] bytes, out byte[] bytesRemanent)
		{
			m_listBytes.AddRange(bytes);
			if (m_listBytes.Count >= _HEAD_LENGTH)
			{
				//如果不是已经解析过的新包
				if (command == 0)
				{
					// Bytes 13 to 16 hold the command and bytes 9 to 12 the length, each read
					// big-endian. Example: length bytes 00 00 00 14 give 20; minus 4 leaves a
					// 16-byte body and a 33-byte packet.
					command = _getIntBy4Bytes(m_listBytes[16],m_listBytes[15],m_listBytes[14],m_listBytes[13]);
					m_dataLength = _getIntBy4Bytes(m_listBytes[12],m_listBytes[11],m_listBytes[10],m_listBytes[9]);
					m_dataLength -= 4;//rolyType
				}

				// A high first length byte makes the shifted int negative, which is rejected here.
				if (m_dataLength < 0)
				{
					throw new InvalidDataException("Invalid packet body length: " + m_dataLength);
				}

				long nTotalLength = (long)m_dataLength + _HEAD_LENGTH;//完整包体长度

				if (m_listBytes.Count >= nTotalLength) 
				{
					m_bytesBody = new byte[m_dataLength];
					m_listBytes.CopyTo(_HEAD_LENGTH,m_bytesBody,0,m_dataLength);
					// The packet's bytes are dropped from the front of the buffer, and whatever
					// follows goes back as bytesRemanent.
					m_listBytes.RemoveRange(0,(int)nTotalLength);
					bytesRemanent = m_listBytes.ToArray();
					// The buffer is released, so each instance completes only one packet and must
					// not receive more bytes.
					m_listBytes = null;
					return true;
				}
			}
			bytesRemanent = null;
			return false;
		}

		private int _getIntBy4Bytes(byte p1,byte p2,byte p3,byte p4)
		{
			return p1 + (p2<<8) + (p3<<16) + (p4<<24);
		}
		
		public override T getData<T>()
		{
			if (_data == null)
			{
				MemoryStream ms = new MemoryStream(m_bytesBody);;
				GameProtocols gp = new GameProtocols();
				// Deserialization happens only once; later calls return the cached object even
				// when a different T is requested.
				_data = gp.Deserialize(ms, null, typeof(T));
			}
			return (T)_data;
		}
	}
}
