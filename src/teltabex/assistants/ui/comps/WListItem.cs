/*
 * A list entry that tracks its own selected state and data. Changing selected toggles the
 * "selectedState" child and notifies the selected listeners, which is how WList hears about it. A
 * click only ever selects and never deselects. Setting data stores it and schedules _updateUI
 * through _callLater for subclasses to redraw.
 */
using UnityEngine;
using teltabex.display;
using teltabex.mvc;

namespace teltabex.assistants.ui.comps
{
	/// <summary>
	/// 列表项
	/// </summary>
	public class WListItem:WComponent
	{
		public delegate void OnSelectedDelegate(WListItem it,bool bSelected);

		private bool m_bSelected;
		private object m_objData;
		private int m_nIndexOfList;
		private OnSelectedDelegate m_funSelected;

		public WListItem ()
		{
		}

		/// <summary>
		/// 该项目在所属列表的顺序
		/// </summary>
		public int indexOfList
		{
			get{ return m_nIndexOfList;}
		}

		public virtual bool selected
		{
			get {return m_bSelected;}
			set
			{
				// Only a real change updates the child and notifies, so setting the same value
				// again does nothing.
				if (m_bSelected != value) 
				{
					m_bSelected = value;
					DisplayObject selectedVO=getChildByName("selectedState");
					if(selectedVO)
						selectedVO.visible =  value;
					if(m_funSelected!=null) m_funSelected (this,value);
				}
			}
		}

		public object data
		{
			get{return m_objData;}
			set
			{
				// Null always passes, so assigning null schedules an update even when data is
				// already null; any other value must differ by reference.
				if(value==null || m_objData!=value)
				{
					m_objData = value;
					_callLater(_updateUI,value);
				}
			}
		}
		protected override void Awake ()
		{
			base.Awake ();
			DisplayObject selectedVO=getChildByName("selectedState");
			if(selectedVO)
				selectedVO.visible = m_bSelected;
			addClickListener(gameObject,_onClick);
		}

		protected virtual void _updateUI (object objParam)
		{
		}

		/// <summary>
		/// Runs _updateUI at once with the current data, while the data setter defers it.
		/// </summary>
		public void forceUpdateUI()
		{
			_updateUI (data);
		}
		private void _onClick(GameObject go)
		{
			if(!m_bSelected)	selected = true;
		}
		/*
		 * 设置该项目在所属列表的索引
		 */
		internal void setIndexOfList(int i)
		{
			m_nIndexOfList = i;
		}
		/*
		 * 添加选中侦听器
		 */
		protected internal void addSelectedListener(OnSelectedDelegate fun)
		{
			m_funSelected += fun;
		}
		/*
		 * 移除选中侦听器
		 */
		protected internal void removeSelectedListener(OnSelectedDelegate fun)
		{
			m_funSelected -= fun;
		}
		public override void dispose ()
		{
			removeClickListener(gameObject,_onClick);
			m_objData = null;
			m_funSelected = null;
			base.dispose ();
		}
	}
}
