/*
 * Holds an integer state code and a payload object for an HTTP reply.
 */
namespace game.common.service.data
{
	public class HTTPResponseVO
	{
		public int state;
		public object data;
	}
}
