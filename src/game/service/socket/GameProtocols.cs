// 游戏协议消息（game.service.data）的序列化：交给protobuf-net的默认模型
using System;
using System.IO;
using ProtoBuf.Meta;

namespace game.service.socket
{
	public class GameProtocols
	{
		public void Serialize(Stream dest, object instance)
		{
			RuntimeTypeModel.Default.Serialize(dest, instance);
		}

		public object Deserialize(Stream source, object value, Type type)
		{
			// A non-null value makes protobuf-net merge the stream into that instance; with null
			// it creates a new instance of type.
			return RuntimeTypeModel.Default.Deserialize(source, value, type);
		}
	}
}
