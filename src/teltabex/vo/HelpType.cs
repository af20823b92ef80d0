namespace teltabex.vo
{
	/// <summary>
	/// 帮助说明的编号（CHelp表id，ShowHelpWindowCommand的参数）；其他窗口直接写编号
	/// </summary>
	public class HelpType
	{
		/// <summary>
		/// Must equal the id of its row in the CHelp table.
		/// </summary>
		public const int DigMine = 10010;	//采矿
	}
}
