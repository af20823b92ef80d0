/*
 * A popup view with a show/hide lifecycle. Input is locked from Awake until one frame after Start.
 * show adds the window to PopLayer, activates it and records it in a static list of shown windows;
 * each change to that list sends a CheckGuideCommand. hide reverses this and then either
 * deactivates the window or, with disposeOnHide, disposes it.
 */
using teltabex.assistants.ui.layers;
using System;
using System.Runtime.CompilerServices;
using System.Collections.Generic;
using UnityEngine;
using teltabex.display;
using game.modules.guide.commands;

namespace teltabex.mvc
{
    /// <summary>
    ///  窗口的消息机制、加入层级
    /// </summary>
    public class WWindow : WView
	{
		public Boolean hideAllParticlesWhenShow;
		public Boolean disposeOnHide;
		protected	Boolean		m_bShow;
		private		System.Object m_objDataFromShow;
		private		Boolean		m_bScreenLocked;
		private static List<WWindow> m_winsOnShow;
		public WWindow()
        {
			needMatchScreen = true;
		}

		public System.Object dataFromShow {
			get {
				return m_objDataFromShow;
			}
		}
		/// <summary>
		/// 窗口对象是否已经显示
		/// </summary>
		/// <value><c>true</c> if this instance is show; otherwise, <c>false</c>.</value>
		public Boolean isShow {
			get {
				return m_bShow;
			}
		}

        protected override void Awake()
        {
            base.Awake();
			// 锁定屏幕
			LockLayer.Instance.lockScreen();
			// Tracks the lock so that _unlockScreen, reached from both the deferred call and
			// dispose, unlocks at most once.
			m_bScreenLocked = true;
        }

		protected override void Start() {
			base.Start();
			_addListeners();
			// 延迟到下一帧后解锁
			_callLater(_unlockScreen);
		}

		private void _unlockScreen(System.Object objParam) {
			if (!m_bScreenLocked)
				return;
			m_bScreenLocked = false;
			LockLayer.Instance.unlockScreen();
		}

		private void _addListeners() {
			// A child with any of these names calls hide when clicked. Names that aren't found are
			// skipped.
			String[] arrListenNames = new string[] { "bnCloseWindow", "bnExitWindow", "bnQuitWindow" };
			foreach (String name in arrListenNames) {
				GameObject bnCloseWindow = getChildObjectByName(name);
				if (bnCloseWindow != null)
				{
					addClickListener(bnCloseWindow, _onCloseBtnClick);
				}
			}
		}

		private void _onCloseBtnClick(GameObject go) {
			hide();
		}

		public virtual void show(System.Object param = null) {
			_addWin(this);
			m_objDataFromShow = param;
			_addToDisplay();
			//不能用Visible，否则FindInResPanel会返回-1，因为触发Visible=true事件时，NGUI还没将自己加入到UIPANEL的子列表。
			gameObject.SetActive(true);
			m_bShow = true;
			// Raises a shared particle hide counter. It is lowered once, either in hide or in
			// dispose while still shown.
			if (hideAllParticlesWhenShow) {
				WParticle.addHideCount(1);
            }
		}

		protected virtual void _addToDisplay() {
			PopLayer.Instance.add(this);
		}

		public virtual void hide()
		{
			_removeWin(this);
			m_objDataFromShow = null;
			// List removal and data clearing happen even for a window that isn't shown. The rest
			// runs only on a real change from shown to hidden.
			if (!m_bShow)
				return;
			m_bShow = false;

			if (hideAllParticlesWhenShow) {
				WParticle.addHideCount(-1);
			}

			// m_bShow is already false here, so the dispose reached through disposeView does not
			// lower the particle counter a second time. disposeView finds the window only if it is
			// cached under prefabName.
			if (disposeOnHide == true)
			{
				mvcCharge.disposeView(prefabName);
				return;
			}
			//不能用Visible，否则FindInResPanel会返回-1，因为触发Visible=true事件时，NGUI还没将自己加入到UIPANEL的子列表。
			gameObject.SetActive(false);
		}

		public override void dispose()
        {
			_removeWin(this);
			base.dispose();
			_unlockScreen(null);
			m_objDataFromShow = null;
			if (m_bShow && hideAllParticlesWhenShow) {
				WParticle.addHideCount(-1);
			}
		}

		private static void _addWin(WWindow win) {
			if (m_winsOnShow == null) m_winsOnShow = new List<WWindow>();
			// CheckGuideCommand is sent only when the list actually changes, not on repeated show
			// calls.
			if(!m_winsOnShow.Contains(win)) {
				m_winsOnShow.Add(win);
				//检查需不需要启动引导
				MVCCharge.Instance.sendCommand<CheckGuideCommand>(null);
			}
		}

		private static void _removeWin(WWindow win) {
			if (m_winsOnShow != null && m_winsOnShow.Contains(win)) {
				m_winsOnShow.Remove(win);
				//检查需不需要启动引导
				MVCCharge.Instance.sendCommand<CheckGuideCommand>(null);
			}
		}

		public static List<WWindow> winsOnShow {
			get {
				return m_winsOnShow;
			}
		}
	}
}
