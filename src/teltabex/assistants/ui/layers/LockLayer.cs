/*
 * A single layer that blocks input with stacked trigger colliders. Each lockScreen adds one
 * screen-sized BoxCollider to the container, and unlockScreen removes the oldest. The screen
 * therefore stays covered until every lock has been undone or unlockAll destroys them all. _init
 * also adds the ModalBg prefab with mouse input disabled.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using teltabex.display;
using teltabex.mvc;


namespace teltabex.assistants.ui.layers
{
	/// <summary>
	/// 背景面板层
	/// </summary>
	public class LockLayer:WLayer
	{
		private static LockLayer m_instance;
		private static Boolean m_bBuildabled;
		private List<BoxCollider> m_listBoxC;
		public LockLayer():base("LockLayer",true)
		{
			if (m_bBuildabled) 
			{
				m_instance = this;
				_init ();
			} 
			else 
			{
				throw new Exception ("LockLayer是单例模式，请使用LockLayer.Instance获取该实例！");
			}
		}

		public static LockLayer Instance 
		{
			get
			{
				if (m_instance == null) 
				{
					m_bBuildabled = true;
					m_instance = new LockLayer ();
					m_bBuildabled = false;
				}
				return m_instance;
			}
		}
		private void _init()
		{
			//create bg
			m_listBoxC = new List<BoxCollider>();
			
			GameObject goldAward = Resources.Load<GameObject>("ui/ModalBg");
			
			goldAward = (GameObject) MonoBehaviour.Instantiate(goldAward);
			
			DisplayObject bg = goldAward.AddComponent<DisplayObject>();
			bg.mouseEnabled = false;
			add(bg);
			bg.x=99999;
		}
		public void lockScreen()
		{
			BoxCollider boxC = container.gameObject.AddComponent<BoxCollider> ();
			boxC.isTrigger=true;
			// The size comes from the static WLayer.width and height, so those must be set before
			// locking.
			boxC.size= new Vector3(WLayer.width,WLayer.height,0);
			m_listBoxC.Add(boxC);
		}
		public void unlockScreen()
		{
			// With no locks outstanding this does nothing.
			if(m_listBoxC.Count>0)
			{
				BoxCollider boxC = m_listBoxC[0];
				m_listBoxC.RemoveAt(0);
				GameObject.Destroy(boxC);
			}
		}
		public void unlockAll()
		{
			if(m_listBoxC!=null && m_listBoxC.Count>0)
			{
				foreach(BoxCollider boxC in m_listBoxC)
				{
					GameObject.Destroy(boxC);
				}
				// The list is replaced so later unlocks start from zero locks; Unity destroys the
				// components at the end of the frame.
				m_listBoxC = new List<BoxCollider>();
			}
		}

	}
}
