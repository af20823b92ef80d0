/*
 * alert and ask both go through _show and differ only in the bAsk flag. Each call instantiates a
 * new MsgBoxUI from the ui/MsgBoxUI resource, places it on MsgBoxLayer, fills it and returns it so
 * callers can change it further.
 */
using UnityEngine;
using teltabex.assistants.ui.comps;
using teltabex.assistants.ui.layers;

namespace teltabex.assistants.ui
{
	/// <summary>
	/// 消息框：alert只有确定按钮，ask有确定和取消。回调的button为下列常量之一。
	/// </summary>
	public class MsgBox
	{
		/// <summary>取消</summary>
		public const int CANCEL = 1;
		/// <summary>ask的确定</summary>
		public const int YES = 2;
		/// <summary>alert的确定</summary>
		public const int OK = 4;

		public delegate void MsgBoxDelegate(int button, object objParams);

		/// <summary>
		/// onSure receives OK from an alert box; an ask box reports YES or CANCEL.
		/// </summary>
		public static MsgBoxUI alert(object content, string title = "", MsgBoxDelegate onSure = null, string okLabel = "", object param = null)
		{
			return _show(false, content, title, onSure, okLabel, param);
		}

		public static MsgBoxUI ask(object content, string title = "", MsgBoxDelegate onSure = null, string okLabel = "", object param = null)
		{
			return _show(true, content, title, onSure, okLabel, param);
		}

		private static MsgBoxUI _show(bool bAsk, object content, string title, MsgBoxDelegate callBack, string okLabel, object param)
		{
			GameObject go = (GameObject)Object.Instantiate(Resources.Load<GameObject>("ui/MsgBoxUI"));
			MsgBoxUI box = go.GetComponent<MsgBoxUI>();
			MsgBoxLayer.Instance.add(box);
			// Null content is shown as an empty string. An empty okLabel leaves the prefab's own
			// button text unchanged.
			box.setData(bAsk, content == null ? string.Empty : content.ToString(), title, callBack, param);
			if (!string.IsNullOrEmpty(okLabel))
			{
				box.setOKLabel(okLabel);
			}
			return box;
		}
	}
}
