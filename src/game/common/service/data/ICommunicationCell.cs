/*
 * Exposes a loading category string plus retry and dispose operations for one request.
 */
namespace game.common.service.data
{
	/// <summary>
	/// 通讯单元：HTTPSevice管理的一次请求
	/// </summary>
	public interface ICommunicationCell
	{
		string loadingType { get; }
		void retry();
		void dispose();
	}
}
