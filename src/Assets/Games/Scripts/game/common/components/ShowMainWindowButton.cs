/*
 * Button component whose click sends an OpenWindowCommand asking for the window identified as
 * "MainView", with no extra data.
 */
using UnityEngine;
using teltabex.commands;
using teltabex.components;
using teltabex.vo;

namespace Assets.Games.Scripts.game.common.components
{
    public class ShowMainWindowButton : WButton
    {
        protected override void Awake()
        {
            // Base setup runs first, and only then is the click listener attached to this same
            // object.
            base.Awake();
            this.addClickListener(this.gameObject, _onClick);
        }

        //клик
        private void _onClick(GameObject go)
        {
            sendCommand<OpenWindowCommand>(new WindowVO("MainView", null));
        }
    }
}
