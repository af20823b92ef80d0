/*
 * A list that takes its WListItem children once in Awake, numbers them in child order and keeps at
 * most one of them selected. Each item reports selection changes back through _onItemSelected,
 * which deselects the previous item, records the new one and calls the item-selected listeners.
 * selectedIndex drives the same path by setting an item's selected flag. The setDataSource
 * overloads hand out data by index to this fixed set of items. dispose unhooks and disposes them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using teltabex.mvc;

namespace teltabex.assistants.ui.comps
{
	/// <summary>
	/// 无虚拟机制的列表框，固定表示列表中所有元素
	/// </summary>
	public class WList:WComponent
	{
		public delegate void OnItemSelectedDelegate(WListItem it);

		protected List<WListItem> m_items;
		protected OnItemSelectedDelegate m_funItemSelected;
		protected WListItem m_itemSelected;

		public WList()
		{
		}

		/// <summary>
		/// 获取组成列表的项目组，组的顺序同列表真实表现顺序
		/// </summary>
		public List<WListItem> items
		{
			get{ return m_items;}
		}

		/// <summary>
		/// 组成列表的项目个数
		/// </summary>
		public int numItems
		{
			get{ return m_items==null?0:items.Count;}
		}

		/// <summary>
		/// 获取当前被选中的项目
		/// </summary>
		public WListItem selection
		{
			get{ return m_itemSelected;}
		}

		/// <summary>
		/// 获取当前被选中的项目的索引
		/// </summary>
		public int selectedIndex
		{
			get
			{
				return m_itemSelected==null?-1:m_itemSelected.index;
			}
			set
			{
				// A negative value clears the selection by deselecting the current item, which
				// resets m_itemSelected through _onItemSelected; a value at or above numItems
				// throws.
				if(value<0)
				{
					if(m_itemSelected) m_itemSelected.selected = false;
				}
				else
				{
					if(value>=numItems) 	throw new Exception("unaccepeted value of  selectedIndex !");
					WListItem it = m_items[value];
					it.selected = true;
				}
			}
		}
		protected override void Awake ()
		{
			base.Awake ();
			_createItems ();
		}
		protected virtual void _createItems()
		{
			m_items = new List<WListItem>();
			//根据子vo创建项目
			foreach (teltabex.display.DisplayObject vo in children) {
				WListItem it = vo as WListItem;
				if (it != null) {
					it.setIndexOfList (m_items.Count);
					m_items.Add (it);					
					it.addSelectedListener(_onItemSelected);
				}
			}
		}
		/*
		 * 子项选中
		 */
		protected void _onItemSelected(WListItem it,bool bSelected)
		{
			if(bSelected)
			{
				// Deselecting the previous item re-enters this method with bSelected false while
				// m_itemSelected still holds that item, so it is cleared and then overwritten with
				// the new item.
				if(m_itemSelected!=null)	m_itemSelected.selected = false;//restore
				m_itemSelected = it;
				if(m_funItemSelected!=null) 	m_funItemSelected(it);
			}
			else if(m_itemSelected==it) m_itemSelected = null;
		}
		/*
		 * 子项被选中后的处理函数
		 * 
		 * 传入参数即为被选中子项VO
		 */
		public void addItemSelectedListener(OnItemSelectedDelegate fun)
		{
			m_funItemSelected += fun;
		}
		/*
		 * 移除子项被选中后的处理函数
		 * 
		 * 传入参数即为被选中子项VO
		 */
		public void removeItemSelectedListener(OnItemSelectedDelegate fun)
		{
			m_funItemSelected -= fun;
		}
		/*
		 * 填充数据
		 */
		public virtual void setDataSource(Dictionary<int,object> ar)
		{
			// Item i gets the value under key i; a missing key gives null and keys at or beyond
			// numItems are ignored.
			for (int i=0,n=numItems;i<n;i++) 
			{
				object obj=null;
				ar.TryGetValue(i,out obj);
				WListItem it = m_items [i];
				it.data = obj;
			}
		}
		public void setDataSource(ArrayList ar)
		{
			setDataSource (ar.ToArray ());
		}
		public void setDataSource(List<object> ar)
		{
			setDataSource (ar.ToArray ());
		}
		public virtual void setDataSource(object[] ar)
		{
			for (int i=0,n=numItems;i<n;i++) 
			{
				// A shorter array leaves the remaining items with null data; extra entries are
				// dropped.
				object obj = i<ar.Length?ar [i]:null;
				WListItem it = m_items [i];
				it.data = obj;
			}
		}
		/*
		 * 填充数据
		 */
		public virtual void setDataSource(Array ar)
		{
			for (int i=0,n=numItems;i<n;i++) 
			{
				object obj = i<ar.Length?ar.GetValue(i):null;
				WListItem it = m_items [i];
				it.data = obj;
			}
		}
		/*
		 * 移除并销毁所有项目
		 */
		protected virtual void _clearAllItems()
		{
			if(m_items==null) return;
			//items clear
			WListItem[] ar = new WListItem[m_items.Count];
			m_items.CopyTo(ar);
			foreach (WListItem it in ar) 
			{
				it.removeSelectedListener(_onItemSelected);
				it.dispose();
			}
			m_items=null;
		}
		public override void dispose ()
		{
			_clearAllItems ();
			m_items = null;
			m_itemSelected = null;
			m_funItemSelected = null;
			base.dispose ();
		}
	}
}
