using game.modules.bag.model;
using game.modules.bag.controller;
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
