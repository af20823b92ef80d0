/*
 * Lets a string be coloured by quality with method syntax; all the work is done by
 * Utils.getRichColorTextByQuality.
 */
using game.common.utils;

namespace game.modules.ghost.model.vo
{
	//------------------------------------------------------------
	//<T>字符串按品质着色的扩展写法：name.getRichColorTextByQuality(quality)。</T>
	//------------------------------------------------------------
	public static class QualityTextExtensions
	{
		/// <summary>
		/// Passes both arguments through unchanged and returns the Utils result.
		/// </summary>
		public static string getRichColorTextByQuality(this string strSource, int quality)
		{
			return Utils.getRichColorTextByQuality(strSource, quality);
		}
	}
}
