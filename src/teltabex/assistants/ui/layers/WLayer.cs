/*
 * Base for screen layers. The constructor creates a named container at depth 0 with either a
 * UIPanel or a UIWidget sized from the static width and height, so those must be set before any
 * layer is built. The first add of a child runs _doAdjustSize once, which scales the container by
 * the static scale.
 */
using UnityEngine;
using teltabex.display;


namespace teltabex.assistants.ui.layers
{
	public abstract class WLayer
	{
		private DisplayObject m_cnt;
		public static float scale;
		public static int width;
		public static int height;
		private bool m_bAdjustSize;

		public WLayer (string strName,bool needPanel=false)
		{
			m_cnt = DisplayObject.Create (strName);
			m_cnt.standaloneDepth = 0;
			if (needPanel) 
			{
				m_cnt.gameObject.AddComponent<UIPanel> ();
			} 
			else
			{
				UIWidget w = m_cnt.gameObject.AddComponent<UIWidget> ();
				w.width = width;
				w.height = height;
			}
			m_bAdjustSize = true;
		}
		public DisplayObject container
		{
			get{ return m_cnt;}
		}
		public void add(DisplayObject obj)
		{
			if (m_bAdjustSize)
			{
				m_bAdjustSize=false;
				_doAdjustSize ();
			}
			container.addChild (obj);
		}
		public void add(GameObject obj)
		{
			if (m_bAdjustSize)
			{
				m_bAdjustSize=false;
				_doAdjustSize ();
			}
			container.addChildGameObject (obj);
		}
		protected virtual void _doAdjustSize()
		{
			m_cnt.transform.localScale = new Vector3 (scale, scale,1);
		}
	}
}
