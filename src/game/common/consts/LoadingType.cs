/*
 * String identifiers for the two loading display types.
 */
namespace game.common.consts
{
	public class LoadingType
	{
        public const string WAITING = "waiting";
        public const string COVER = "cover";
	}
}
