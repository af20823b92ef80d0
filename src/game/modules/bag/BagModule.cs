/*
 * Declares the bag module as a WModule that adds no behavior of its own.
 */
using game.modules.bag.model;
using teltabex.mvc;

namespace game.modules.bag
{
	public class BagModule : WModule
	{
		public BagModule ()
		{
		}
	}
}
