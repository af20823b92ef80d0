/*
 * A single loading overlay layer. showLoading instantiates the "ui/loading" prefab on first use
 * and adds it hidden to the layer. A null LoadingVO then hides the overlay. Any other VO shows it
 * and makes visible only the child whose GameObject name equals the VO's type.
 */
using System;
using UnityEngine;
using teltabex.display;
using teltabex.mvc;
using teltabex.vo;

namespace teltabex.assistants.ui.layers
{
	public class LoadingLayer:WLayer
	{
		private DisplayObject m_disObjLoaing;

		private static LoadingLayer m_instance;
		private static Boolean m_bBuildabled;

		public LoadingLayer():base("LoadingLayer")
		{
			// Only Instance can build it; any other construction throws.
			if (m_bBuildabled) 
			{
				m_instance = this;
				_init ();
			} 
			else 
			{
				throw new Exception ("LoadingLayer是单例模式，请使用LoadingLayer.Instance获取该实例！");
			}
		}

		public static LoadingLayer Instance 
		{
			get
			{
				if (m_instance == null) 
				{
					m_bBuildabled = true;
					m_instance = new LoadingLayer ();
					m_bBuildabled = false;
				}
				return m_instance;
			}
		}
		private void _init()
		{
		}
		public void showLoading(LoadingVO loadingVO)
		{
			if(m_disObjLoaing==null)
			{
				GameObject goldAward = Resources.Load<GameObject>("ui/loading");
				
				goldAward = (GameObject) MonoBehaviour.Instantiate(goldAward);
				
				m_disObjLoaing = goldAward.AddComponent<DisplayObject>();
				m_disObjLoaing.visible = false;
				
				add(m_disObjLoaing);
			}

			if(loadingVO==null)
				m_disObjLoaing.visible = false;
			else
			{
				m_disObjLoaing.visible = true;
				DisplayObject[] ar = m_disObjLoaing.children;
				foreach(DisplayObject d in ar)
				{
					// If no child name matches, the overlay shows with every child hidden.
					d.visible = d.gameObject.name == loadingVO.type;
				}
			}
		}
	}
}
