/*
 * Holds data for an award window: a type code and the player's own rank.
 */
namespace game.modules.palaistra.model
{
	public class AwardWindowDataVO
	{
		public int type;
		public int myRank;
		public AwardWindowDataVO()
		{
		}
	}
}
