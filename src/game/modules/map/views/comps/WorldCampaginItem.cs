/*
 * A campaign button on the world map, identified by campaginId. It binds to the battle model's
 * "mapsInfo" data and also runs the handler once in Start. While the campaign is closed, the
 * button is greyed, ignores input and shows its lock flag. A click sends ShowCampaginMapsCommand
 * with its id. containerY is read by WorldMapContainer to scroll to this campaign.
 */
using UnityEngine;

using teltabex;
using teltabex.assistant.manager;
using teltabex.assistants.ui.comps;
using teltabex.components;
using teltabex.display;
using teltabex.mvc;

using game.common.utils;
using game.modules.battle.model;
using game.modules.map.commands;

namespace game.modules.map.views.comps
{
	public class WorldCampaginItem : WButton
	{
		public int campaginId;
		public float containerY;
		
		private BattleModel battleModel;
		
		public WorldCampaginItem()
		{
		}
		protected override void Start()
		{
			base.Start();
			addClickListener(gameObject, _onClick);
			battleModel = mvcCharge.fetchModel<BattleModel>();
			battleModel.addDataBinding(_onMapData, "mapsInfo");
			// The direct call sets the correct state at once, before any "mapsInfo" update
			// arrives.
			_onMapData(null);
		}
		private void _onMapData(object objData)
		{
			// Guards against a binding callback that arrives after dispose has cleared the model.
			if(battleModel == null)
			{
				return;
			}
			bool isOpen = battleModel.isCampainOpen(campaginId);
			GetComponent<UISprite>().color = isOpen ? new Color(1, 1, 1) : new Color(.5f, .5f, .5f);
			mouseEnabled = isOpen;
			getChildByName("lockFlag").visible = !isOpen;
		}
		private void _onClick(GameObject go)
		{
			sendCommand<ShowCampaginMapsCommand>(campaginId);
		}
		public override void dispose()
		{
			battleModel.removeDataBinding(_onMapData, "mapsInfo");
			battleModel = null;
			base.dispose();
		}
	}
}
