/*
 * Request envelope that HTTPCell JSON-encodes into the form field "data".
 */
namespace game.common.service.data
{
	public class HTTPRequestVO
	{
		public string command;
		public object data;
	}
}
