/*
 * A button that scales itself on hover and press and plays a sound on press. Awake adds a trigger
 * collider sized to its UIWidget when none exists and registers the press and hover handlers.
 * Leaving resets the scale to 1.
 */
using UnityEngine;
using game.common.consts;
using teltabex.mvc;

namespace teltabex.components
{
	public class WButton:WComponent
	{
		public AudioClip clickSound;
		public float pressScale = 1.1f;
		public float hoverScale = 1.05f;
		public WButton ()
		{
		}

		protected override void Awake ()
		{
			base.Awake ();
			//防御式碰撞盒挂接
			BoxCollider bc=gameObject.GetComponent<BoxCollider>();
			if(bc==null)
			{
				bc=gameObject.AddComponent<BoxCollider>();
				bc.isTrigger=true;
				UIWidget wb=GetComponent<UIWidget>();
				Vector2 v2 = wb.localSize;
				bc.size=new Vector3(v2.x,v2.y,0);
			}
			addPressListener(gameObject,_onPress);
			addHoverListener (gameObject, _onHover);
		}

		private void _onHover (GameObject go, bool state)
		{
			if (state) 
			{
				float f = hoverScale;
				scaleY = f;
				scaleX = f;
			} 
			else
			{
				float f = 1;
				scaleY = f;
				scaleX = f;
			}
		}

		private void _onPress (GameObject go, bool state)
		{
			if (state) 
			{
				float f = pressScale;
				scaleY = f;
				scaleX = f;
				// Without an assigned clip, the sound named "snd/click" plays.
				if(clickSound==null) 	SE.playSE("snd/click");
				else 	SE.playSE (clickSound);
			}
			else 
			{
				// Release sets the scale to 1 even while the pointer is still hovering, so the
				// hover scale does not come back until the next hover event.
				float f = 1;
				scaleY = f;
				scaleX = f;
			}
		}
	}
}
