/*
 * Plays a fixed loot animation when shown. Five clones of the "equipment" sprite, named "310200"
 * to "310204", scatter to random spots, wait, fly to the bag corner and are destroyed. The chain
 * between tweens uses onFinished handlers that read UITweener.current to find which item finished.
 */
using UnityEngine;
using teltabex.assistants.ui.comps;
using teltabex.assistants.ui.layers;
using teltabex.display;
using teltabex.mvc;

namespace game.modules.battle.views.comps
{
	public class BattleEventWindow : WWindow
	{
		public BattleEventWindow()
		{
		}
		
		
		public override void show(object param=null)
		{
			base.show(param);
			
			this._showEquip();
		}
		
		private void _showEquip()
		{
			for(int i=0; i <5; i++)
			{
				// Targets are x in [-300, 299] and y in [0, 379], because integer Random.Range
				// excludes the upper bound.
				int x=Random.Range(-300, 300);
				int y=Random.Range(0, 380);
				
				UISprite item=this._createItem("31020"+i, i);
				
				TweenPosition tw=item.gameObject.AddComponent<TweenPosition>();
				tw.to=new Vector3(x, y, 0);
				tw.duration=0.1f;
				tw.method=UITweener.Method.EaseOut;
				tw.style=UITweener.Style.Once;
				EventDelegate.Add(tw.onFinished, this._flyToBag);
			}
		}
		
		private void _flyToBag()
		{
			GameObject go=UITweener.current.gameObject;
			UnityEngine.Object.Destroy(go.GetComponent<TweenPosition>());
			TweenPosition tw=go.AddComponent<TweenPosition>();
			tw.to=new Vector3(300, -600, 0);
			tw.duration=0.25f;
			// The 6–7 s wait keeps the items on screen before they leave, spread slightly so they
			// do not leave together.
			tw.delay=Random.Range(6f, 7f);
			tw.method=UITweener.Method.EaseOut;
			tw.style=UITweener.Style.Once;
			
			EventDelegate.Add(tw.onFinished, this._removeChild);
		}
		
		private void _removeChild()
		{
			UnityEngine.Object.Destroy(UITweener.current.gameObject);
		}
		
		private UISprite _createItem(object objData, int i)
		{
			// The template is looked up again for each item; the window keeps no cached reference
			// to it.
			UISprite template=this.getChildComponentByName<UISprite>("equipment");
			GameObject obj=(GameObject)UnityEngine.Object.Instantiate(template.gameObject);
			UISprite item=obj.GetComponent<UISprite>();
			
			item.spriteName=(string)objData;
			
			this.addChildGameObject(obj);
			
			return item;
		}
	}
}
