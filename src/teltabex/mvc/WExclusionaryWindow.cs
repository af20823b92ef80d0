/*
 * Allows only one window of this family to be shown at a time, through a static slot. Showing a
 * window hides the previously shown one, and hiding a window clears the slot.
 */
using UnityEngine;

namespace teltabex.mvc
{
    /// <summary>
    /// 互斥窗口，游戏中可能存在一种类型的窗口，同一时刻只能存在一个的类型
    /// </summary>
    public class WExclusionaryWindow : WWindow
    {
		static WExclusionaryWindow _currentWindow;

        public WExclusionaryWindow()
        {
        }

		public static void showMe(WExclusionaryWindow newWindow) {
			// The else belongs to the inner if. Re-showing the current window returns early, while
			// a null slot falls through to the assignment.
			if (_currentWindow != null)
			if (_currentWindow != newWindow) {
				if (_currentWindow.isShow) {
					_currentWindow.hide();
				}
			} else {
				return;
			}
			_currentWindow = newWindow;
		}

		public override void show(System.Object param = null) {
			base.show(param);
			showMe(this);
		}

		public override void hide() {
			if (_currentWindow == this) {
				_currentWindow = null;
			}
			base.hide();
		}		
    }
}
