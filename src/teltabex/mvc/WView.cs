/*
 * A UI container that MVCCharge.fetchView loads and caches under prefabName. Its dispose removes
 * that cache entry, so the next fetch instantiates the prefab again.
 */
using System;
using teltabex.display;

namespace teltabex.mvc
{
    /// <summary>
    /// 传统的AS3界面元件不容易控制，界面容器本身想添加什么物件，都很随意。如果将XXView直接继承SPRITE，反而会使代码很混乱。因此构造一个限制性更好的显示对象。
    /// 一般来说，界面元件的层次也就是UI层次。Scene层次是另一个层次。但UI层次也很多，所有都是WView，还是WWindow，也要细分。
    /// </summary>
    public class WView : WIndependentContainer
	{
		[UnityEngine.HideInInspector]
		public	String		prefabName;
		public	Boolean		needMatchScreen;
        public WView()
        {
			// Zero keeps adjustDepth from deferring a view into its parent's standalone buckets,
			// which require a positive value.
			standaloneDepth = 0;
        }

        protected override void Awake()
        {
            base.Awake();
			if (needMatchScreen) {
				_matchScreenSize();
			}
        }
		protected virtual void _matchScreenSize() {
			// Resizes the UIWidget on this GameObject to the WLayer size. If there is no UIWidget,
			// nothing changes.
			UIWidget bgWidget = gameObject.GetComponent<UIWidget>();
			if (bgWidget)	{
				bgWidget.width = assistants.ui.layers.WLayer.width;
				bgWidget.height = assistants.ui.layers.WLayer.height;
			}			
		}

		public override void dispose()
		{
			mvcCharge.removeView(this);
			base.dispose();
		}
    }
}
