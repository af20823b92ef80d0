/*
 * A map module type that adds nothing to its WModule base.
 */
using UnityEngine;

using teltabex;
using teltabex.mvc;

using game.modules.map.views;
namespace game.modules.map
{
	public class MapModule : WModule
	{
		public MapModule()
		{
		}
	}
}
