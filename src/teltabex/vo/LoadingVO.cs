/*
 * Only loadingRate, dataRate and type are required; sender, typeShow and url default to null. url
 * is typed as object, so it can carry a string or any other value.
 */
namespace teltabex.vo
{
	/// <summary>
	/// 加载界面的显示信息：type为loading预制体中要显示的子对象名
	/// </summary>
	public class LoadingVO
	{
		public float loadingRate;
		public float dataRate;
		public string type;
		public string sender;
		public string typeShow;
		public object url;

		public LoadingVO(float loadingRate, float dataRate, string type, string sender = null, string typeShow = null, object url = null)
		{
			this.loadingRate = loadingRate;
			this.dataRate = dataRate;
			this.type = type;
			this.sender = sender;
			this.typeShow = typeShow;
			this.url = url;
		}
	}
}
