// Serializer of the game's protocol messages (game.service.data): hands on to protobuf-net's default model.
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
			return RuntimeTypeModel.Default.Deserialize(source, value, type);
		}
	}
}
