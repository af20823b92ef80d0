namespace teltabex.mvc
{
	/// <summary>
	/// 可注册为自定义单例的对象
	/// </summary>
	public interface IWSingleton
	{
	}
}
