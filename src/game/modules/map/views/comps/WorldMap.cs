/*
 * Adds vertical drag scrolling to the world map container. Start moves the container to the
 * containerY of the child named "campagin" plus the battle model's campaign id. A press registers
 * a per-frame drag handler that follows the mouse y. Release or dispose removes that handler.
 */
using UnityEngine;

using teltabex;
using teltabex.assistant.manager;
using teltabex.assistants.manager;
using teltabex.mvc;

namespace game.modules.map.views.comps
{
	public class WorldMapContainer : WComponent
	{
		private float m_dMouseY;
		
		public WorldMapContainer()
		{
		}
		protected override void Start()
		{
			base.Start();
			addPressListener(gameObject, _onPress);
			int campaginId = mvcCharge.fetchModel<game.modules.battle.model.BattleModel>().campaginId;
			WorldCampaginItem item = getChildComponentByName<WorldCampaginItem>("campagin" + campaginId);
			if(item != null)
			{
				y = item.containerY;
			}
		}
		private void _onPress(GameObject go, bool state)
		{
			if(state)
			{
				_startDrag();
			}
			else
			{
				_endDrag();
			}
		}
		private void _startDrag()
		{
			m_dMouseY = _getMouseY();
			EnterFrame.Instance.add(_doDrag, null);
		}
		private float _getMouseY()
		{
			return Input.mousePosition.y;
		}
		private void _endDrag()
		{
			EnterFrame.Instance.remove(_doDrag);
		}
		private void _doDrag(object objParam)
		{
			float currentY = _getMouseY();
			// Only the mouse movement since the last frame is applied, then clamped to 0..454. At
			// y 400, an 80-unit upward move gives 480, which is held at 454.
			float nowY = y + currentY - m_dMouseY;
			nowY = Mathf.Min(454, nowY);
			nowY = Mathf.Max(0, nowY);
			y = nowY;
			// Storing the current y makes the next frame apply only its own movement, not the
			// running total.
			m_dMouseY = currentY;
		}
		public override void dispose()
		{
			// Removes the per-frame handler so it does not keep moving a disposed object.
			_endDrag();
			base.dispose();
		}
	}
}
