/*
 * MsgBox configures the box with setData and, optionally, setOKLabel after instantiating it, while
 * Awake wires the two buttons. Either button ends in _close, which hands a MsgBox button constant
 * to the stored callback.
 */
using UnityEngine;
using teltabex.mvc;

namespace teltabex.assistants.ui.comps
{
	/// <summary>
	/// 消息框界面（预制体ui/MsgBoxUI）
	/// </summary>
	public class MsgBoxUI : WView
	{
		public UILabel txtTitle;
		public UILabel txtContent;
		public UILabel lblOK;
		public GameObject bnOK;
		public GameObject bnCancel;
		private MsgBox.MsgBoxDelegate m_funCallBack;
		private object m_objParam;
		private bool m_bAsk;

		protected override void Awake()
		{
			base.Awake();
			prefabName = "MsgBoxUI";
			addClickListener(bnOK, _onOK);
			addClickListener(bnCancel, _onCancel);
		}

		public void setData(bool bAsk, string content, string title, MsgBox.MsgBoxDelegate callBack, object param)
		{
			txtTitle.text = title;
			txtContent.text = content;
			bnCancel.SetActive(bAsk);
			m_bAsk = bAsk;
			m_funCallBack = callBack;
			m_objParam = param;
		}

		public void setOKLabel(string label)
		{
			lblOK.text = label;
		}

		private void _onOK(GameObject go)
		{
			// Reports YES in an ask box and OK in an alert box, so one callback can tell which
			// kind was closed.
			_close(m_bAsk ? MsgBox.YES : MsgBox.OK);
		}

		private void _onCancel(GameObject go)
		{
			_close(MsgBox.CANCEL);
		}

		private void _close(int button)
		{
			// The callback is taken and cleared before dispose, so a second click cannot call it
			// again. It runs only after the view has been disposed.
			MsgBox.MsgBoxDelegate callBack = m_funCallBack;
			m_funCallBack = null;
			dispose();
			if (callBack != null)
			{
				callBack(button, m_objParam);
			}
		}
	}
}
