/*
 * Handles the two buttons shown when the player has no guild: by clicked object name it sends
 * OpenWindowCommand for the join window or the create window, and ignores any other name.
 */
using UnityEngine;
using teltabex.mvc;
using game.modules.sociaty;
using teltabex.display;
using teltabex.vo;
using teltabex.commands;

namespace game.modules.sociaty.views.comps
{
    public class SociatyMainInfoOut : WComponent
    {
        public override void onTargetClick(teltabex.display.DisplayObject objTarget)
        {
            base.onTargetClick(objTarget);
            switch (objTarget.name)
            {
                case "bnJoinSocity":
                    sendCommand<OpenWindowCommand>(new WindowVO("SociatyJoinWindow"));
                    break;
                case "bnCreateSocity":
                    sendCommand<OpenWindowCommand>(new WindowVO("CreateSociatyWindow"));
                    break;
            }
        }
    }
}
