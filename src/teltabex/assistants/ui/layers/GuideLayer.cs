/*
 * A lazily created single guide layer whose container has a UIPanel and a trigger BoxCollider.
 * _doAdjustSize sizes the collider to cover the screen. lockScreen(true) turns on mouseEnabled so
 * the collider can take input, and _init leaves it off. A placeholder sprite child is added at
 * startup.
 */
using System;
using UnityEngine;
using teltabex.display;
using teltabex.mvc;

namespace teltabex.assistants.ui.layers
{
	public class GuideLayer:WLayer
	{
		private static GuideLayer m_instance;
		private static Boolean m_bBuildabled;

		public GuideLayer():base("GuideLayer",true)
		{
			// Only Instance sets m_bBuildabled, so constructing a GuideLayer anywhere else throws.
			if (m_bBuildabled) 
			{
				m_instance = this;
				_init ();
			} 
			else 
			{
				throw new Exception ("GuideLayer是单例模式，请使用GuideLayer.Instance获取该实例！");
			}
		}

		public static GuideLayer Instance 
		{
			get
			{
				if (m_instance == null) 
				{
					m_bBuildabled = true;
					m_instance = new GuideLayer ();
					m_bBuildabled = false;
				}
				return m_instance;
			}
		}

		private void _init ()
		{
			BoxCollider boxC = container.gameObject.AddComponent<BoxCollider> ();
			boxC.isTrigger = true;
			container.mouseEnabled = false;
			//UI使用placeholder来站位防止被清理掉
			DisplayObject placeholder = DisplayObject.Create ("我是新手引导层里面来占个位置的");
			placeholder.gameObject.AddComponent<UISprite>();
			container.addChild (placeholder);
		}
		protected override void _doAdjustSize ()
		{
			base._doAdjustSize ();
			BoxCollider boxC=container.gameObject.GetComponent<BoxCollider>();
			// Dividing by the container scale gives the screen size in local units: a
			// 1280-pixel-wide screen at scaleX 0.5 gives a 2560-wide box.
			boxC.size=new Vector3(Screen.width/container.scaleX,Screen.height/container.scaleY,0);
		}
		public void lockScreen(Boolean b)
		{
			container.mouseEnabled = b;
		}
	}
}
