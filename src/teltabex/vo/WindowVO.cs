/*
 * Both fields are set by the constructor; param defaults to null when no argument is given.
 */
namespace teltabex.vo
{
	/// <summary>
	/// 打开窗口的参数：预制体名与传给show的参数
	/// </summary>
	public class WindowVO
	{
		public string prefabName;
		public object param;

		public WindowVO(string prefabName, object param = null)
		{
			this.prefabName = prefabName;
			this.param = param;
		}
	}
}
