/*
 * Wraps a raw byte buffer carried as socket data.
 */
namespace game.service.data
{
    public class SocketDataVO
    {
        public byte[] buffer;
	}
}
