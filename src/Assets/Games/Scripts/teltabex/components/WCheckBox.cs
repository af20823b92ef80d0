/*
 * A check box toggled by clicks. Awake makes sure a trigger collider exists, registers the click
 * handler and hides the "selectedState" child. Each click flips Selected, which shows or hides
 * that child and passes the new state to every registered ClickEvent handler.
 */
using System;
using UnityEngine;
using teltabex.mvc;	

namespace Assets.Games.Scripts.teltabex.components
{
	public class WCheckBox:WComponent
	{
		public delegate  void ClickEvent (Boolean orSelect);
	
		private Boolean m_isSelected;
		private GameObject m_selectedState;
		private object m_objData;
		private ClickEvent mClickEvent;

		public WCheckBox (){}

		protected override void Awake ()
		{
			base.Awake ();		

			//防御式碰撞盒挂接
			BoxCollider bc=gameObject.GetComponent<BoxCollider>();
			// A collider is added and sized only when none exists, and this path needs a UIWidget
			// on the same object: a 120x40 widget gets a 120x40x0 box.
			if(bc==null)
			{
				bc=gameObject.AddComponent<BoxCollider>();
				bc.isTrigger=true;
				UIWidget wb=GetComponent<UIWidget>();
				Vector2 v2 = wb.localSize;
				bc.size=new Vector3(v2.x,v2.y,0);
			}

			addClickListener (gameObject, onClick);
			m_isSelected = false;
			m_selectedState = getChildObjectByName("selectedState");
			if(m_selectedState!=null){
				m_selectedState.SetActive(m_isSelected);
			}
		
		}

		private void onClick (GameObject go)
		{
			Selected = !Selected;
		}

		public Boolean Selected
		{
			get {
					return m_isSelected;
				}
			// Every set calls the handlers, even when the value is unchanged.
			set {
					m_isSelected = value;
					if(m_selectedState!=null){
					m_selectedState.SetActive(m_isSelected);
				}
				if(mClickEvent!=null){
					mClickEvent(m_isSelected);
				}
				}
		}
		
		public ClickEvent MClickEvent
		{
			get {return mClickEvent;}
			// Setting adds to the handler chain rather than replacing it, so assigning twice keeps
			// both handlers.
			set { mClickEvent += value;}
		}
				
		public object data
		{
			get{return m_objData;}
			set
			{
				if(m_objData!=value)
				{
					m_objData = value;
				}
			}
		}
	}
}
