/*
 * On Start, makes the object's scale uniform and stretches its UIPanel clip region to match. The
 * object detaches from its parent so localScale holds its world scale. It takes the y scale in
 * portrait and the x scale in landscape, applies it to all axes and then reattaches. The other
 * clip dimension is multiplied by the ratio of the two scales.
 */
using UnityEngine;

namespace teltabex.assistants.ui.utils
{
	public class WCorrectPanelOfScaleForClip : MonoBehaviour 
	{
		private void Start ()
		{
			SetPanel ();
		}

		private void SetPanel ()
		{
			Transform oldParent = this.transform.parent;
			UIPanel newPanel = transform.GetComponent<UIPanel>();
			transform.parent = null;
			float sc, scaleW, scaleH;
			if(UnityEngine.Screen.height > UnityEngine.Screen.width)
			{
				sc = this.transform.localScale.y;//width或height scale都是一样
				scaleW = sc / this.transform.localScale.x;
				scaleH = 1;
			}
			else
			{
				// In landscape with scale (2,1), sc is 2, scaleH is 2, and the clip height
				// doubles.
				sc = this.transform.localScale.x;//width或height scale都是一样
				scaleW = 1;
				scaleH = sc / this.transform.localScale.y;
			}
			this.transform.localScale = new Vector3(sc, sc, sc);
			transform.parent = oldParent;
			newPanel.baseClipRegion = new Vector4(newPanel.baseClipRegion.x, 
			                                    newPanel.baseClipRegion.y, 
			                                    newPanel.baseClipRegion.z * scaleW,
			                                    newPanel.baseClipRegion.w * scaleH);
		}
	}
}
