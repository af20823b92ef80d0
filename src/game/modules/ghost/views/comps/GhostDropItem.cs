/*
 * List row for one stage boss that drops a ghost. It shows the map and boss name, offers the fight
 * button only once the stage has been passed, and the button sends the row's data to
 * GhostFightBossCommand.
 */
using UnityEngine;
using teltabex.display;
using teltabex.components;
using teltabex.assistants.ui.comps;
using game.modules.ghost.commands;
using game.modules.ghost.model.vo;

namespace game.modules.ghost.views.comps
{
	public class GhostDropItem : WListItem
	{
		public UILabel txtName;
		public WButton bnFight;
		public UILabel txtUnPass;
		
		protected override void _updateUI(object objParam)
		{
			base._updateUI(objParam);
			GhostDropGuanQiaVO vo = (GhostDropGuanQiaVO)objParam;
			// A null row is hidden instead of drawn.
			if (vo == null)
			{
				visible = false;
				return;
			}
			txtName.text = vo.cmap.name + "的BOSS" + vo.cmap.bossName;
			// An unpassed stage shows the unpassed label in place of the button.
			if (vo.passed)
			{
				txtUnPass.gameObject.SetActive(false);
				bnFight.visible = true;
				
			}
			else
			{
				txtUnPass.gameObject.SetActive(true);
				bnFight.visible = false;
			}
		}

        public override void onTargetClick(DisplayObject objTarget)
        {
            base.onTargetClick(objTarget);
            if (objTarget == bnFight)
            {
                this.sendCommand<GhostFightBossCommand>(data);
            }
        }
	}
}
