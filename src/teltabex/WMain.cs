/*
 * On Awake this Unity component adds a UIRoot, gives WLayer the screen size at scale 1, and adds
 * each layer's container under itself in array order. Each Update then pumps the shared EnterFrame
 * once.
 */
using UnityEngine;
using teltabex.mvc;
using teltabex.assistants.manager;
using teltabex.assistants.ui.layers;

namespace teltabex
{
	/// <summary>
	/// 游戏入口：设置界面根与各层的尺寸，按层次顺序建立各层，并驱动EnterFrame。
	/// </summary>
	public class WMain : WComponent
	{
		protected override void Awake()
		{
			base.Awake();
			gameObject.AddComponent<UIRoot>();
			WLayer.width = Screen.width;
			WLayer.height = Screen.height;
			WLayer.scale = 1f;
			WLayer[] layers = { NormalLayer.Instance, PopLayer.Instance, TopLayer.Instance, GuideLayer.Instance, MsgBoxLayer.Instance, TipLayer.Instance, LoadingLayer.Instance, LockLayer.Instance };
			foreach (WLayer layer in layers)
			{
				addChild(layer.container);
			}
		}

		protected virtual void Update()
		{
			// WTimer ticks and all other EnterFrame callbacks advance through this call.
			EnterFrame.Instance.onEnterFrame();
		}
	}
}
