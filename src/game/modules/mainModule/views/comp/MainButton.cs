/*
 * Button that, when given a MainView, forwards its press and release to MainView.onMousePress so
 * that drags starting on it still turn the city; dispose removes that listener.
 */
using UnityEngine;
using teltabex.components;
using teltabex.display;
using teltabex.assistants.ui;

namespace game.modules.mainModule.views.comp {
    public class MainButton : WButton {

		public MainView mainView;
		
        protected override void Start() {
			base.Start();
			if(mainView != null)
				addPressListener(gameObject, mainView.onMousePress);
        }

		public override void dispose () {
			if(mainView != null)
				removePressListener(gameObject, mainView.onMousePress);
			base.dispose();
		}
    }
}
