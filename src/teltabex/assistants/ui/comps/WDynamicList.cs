/*
 * Builds list items from a hidden template. _createItems picks the first WListItem child, hides it
 * and records its position as the item offset. setDataSource then disposes all existing items and
 * clones one per element. Positions come from an arrange function of the index; by default gap 0
 * is used, which places every item at the template offset.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace teltabex.assistants.ui.comps
{
	/// <summary>
	/// 动态列表：第一个WListItem子对象为模板，每条数据克隆一个项目，按排列方法摆放。
	/// </summary>
	public class WDynamicList : WList
	{
		private WListItem m_template;
		private Func<int, Vector2> m_funArrange;
		private Vector3 m_vecStart;
		public int itemOffsetX;
		public int itemOffsetY;

		/// <summary>
		/// Must run before setDataSource, which returns early while m_items is null. An arrange
		/// method set earlier is kept.
		/// </summary>
		protected override void _createItems()
		{
			m_items = new List<WListItem>();
			m_vecStart = transform.localPosition;
			foreach (teltabex.display.DisplayObject vo in children)
			{
				m_template = vo as WListItem;
				if (m_template != null)
				{
					itemOffsetX = (int)m_template.x;
					itemOffsetY = (int)m_template.y;
					m_template.gameObject.SetActive(false);
					break;
				}
			}
			if (m_funArrange == null)
			{
				setArrangeMethod(0, true);
			}
		}

		/// <summary>
		/// 等间距排列，vertical为真时纵向排列
		/// </summary>
		public void setArrangeMethod(int gap, bool vertical)
		{
			// The lambda reads itemOffsetX and itemOffsetY when it is called, so later changes to
			// those offsets still apply. With gap 60, vertical, and offset (10,0), item 2 is
			// placed at (10,120).
			m_funArrange = (i) => vertical ? new Vector2(itemOffsetX, itemOffsetY + i * gap) : new Vector2(itemOffsetX + i * gap, itemOffsetY);
		}

		public void setArrangeMethod(Func<int, Vector2> funArrange)
		{
			m_funArrange = funArrange;
		}

		public override void setDataSource(object[] ar)
		{
			setDataSource((Array)ar);
		}

		public override void setDataSource(Array ar)
		{
			if (m_items == null)
				return;
			int n = ar == null ? 0 : ar.Length;
			// Every old item is disposed even when the count stays the same, so items are never
			// reused. The selection is cleared if it pointed at a removed item.
			while (m_items.Count > 0)
			{
				WListItem it = m_items[m_items.Count - 1];
				m_items.RemoveAt(m_items.Count - 1);
				if (m_itemSelected == it)
					m_itemSelected = null;
				it.removeSelectedListener(_onItemSelected);
				it.dispose();
			}
			while (m_items.Count < n)
			{
				// Clones keep the template's name and are switched on, since the template itself
				// was hidden.
				GameObject go = (GameObject)Instantiate(m_template.gameObject);
				go.name = m_template.name;
				go.transform.parent = transform;
				go.transform.localScale = Vector3.one;
				go.SetActive(true);
				WListItem it = go.GetComponent<WListItem>();
				// After the clearing loop, m_items.Count equals the data index of the item being
				// created.
				it.setIndexOfList(m_items.Count);
				it.index = m_items.Count;
				it.addSelectedListener(_onItemSelected);
				m_items.Add(it);
			}
			for (int i = 0; i < n; i++)
			{
				Vector2 pos = m_funArrange(i);
				m_items[i].x = pos.x;
				m_items[i].y = pos.y;
				// ar.GetValue works on any Array, including the object[] passed through the other
				// overload.
				m_items[i].data = ar.GetValue(i);
			}
		}

		public WListItem getItemAt(int idx)
		{
			// Returns null for a negative index or one at or beyond numItems instead of throwing.
			return idx >= 0 && idx < numItems ? m_items[idx] : null;
		}

		public void resetScrollPosition()
		{
			// Restores the localPosition recorded in _createItems, undoing any scrolling of this
			// transform.
			transform.localPosition = m_vecStart;
		}
	}
}
