/*
 * Pops a window open with two scale tweens: 0 to 1.1, linear over 0.2 s, then 1.1 to 1, easing out
 * over 0.2 s. The background stays transparent during the first stage, and the soft-clip content
 * panel stays transparent until the second stage ends, when a new WCorrectPanelOfScaleForClip is
 * attached to that panel. None of this starts unless the object has a DisplayObject.
 */
using game.common.components;
using UnityEngine;
using teltabex.assistants.ui.utils;
using teltabex.display;

namespace game.common.components
{
    /**
     *@brief 窗口从0到1.1，再到1后再出现内容
     */ 
    public class ScaleWindowComponent : MonoBehaviour
    {

        public UISprite bg;
        public UIPanel mSoftClipPanel;

        void Awake()
        {
            DisplayObject window = GetComponent<DisplayObject>();
            if (window != null)
            {
                if (mSoftClipPanel != null)
                {
                    mSoftClipPanel.alpha = 0F;
                }
                // An existing TweenScale is reused and reconfigured; a missing one is added.
                TweenScale tweenScale = GetComponent<TweenScale>();
                if (tweenScale == null)
                {
                    tweenScale = gameObject.AddComponent<TweenScale>();
                }
                tweenScale.from = new Vector3(0F, 0F, 1F);
                tweenScale.to = new Vector3(1.1F, 1.1F, 1.1F);
                tweenScale.duration = 0.2F;
                tweenScale.method = UITweener.Method.Linear;
                tweenScale.style = UITweener.Style.Once;
                EventDelegate.Add(tweenScale.onFinished, _onFinished0);

                if (bg != null)
                {
                    bg.alpha = 0;
                }
            }
        }

        private void _onFinished0()
        {
            if (bg != null)
            {
                bg.alpha = 1;
            }
            if (GetComponent<TweenScale>() != null)
            {
                // The first tween is removed before the second is added, so the object holds one
                // TweenScale at a time.
                DestroyImmediate(GetComponent<TweenScale>());
            }

            TweenScale tweenScale = gameObject.AddComponent<TweenScale>();
            tweenScale.from = new Vector3(1.1F, 1.1F, 1.1F);
            tweenScale.to = new Vector3(1F, 1F, 1F);
            tweenScale.duration = 0.2F;
            tweenScale.method = UITweener.Method.EaseOut;
            tweenScale.style = UITweener.Style.Once;
            // Without a content panel there is nothing to reveal, so no second callback is
            // registered.
            if(mSoftClipPanel != null){
                EventDelegate.Add(tweenScale.onFinished, _onFinished1);
            }
        }

        private void _onFinished1()
        {
            // Any existing corrector is destroyed so a new one is attached after the final scale.
            if (mSoftClipPanel.gameObject.GetComponent<WCorrectPanelOfScaleForClip>() != null)
            {
                DestroyImmediate(mSoftClipPanel.gameObject.GetComponent<WCorrectPanelOfScaleForClip>());
            }
            mSoftClipPanel.gameObject.AddComponent<WCorrectPanelOfScaleForClip>();
            mSoftClipPanel.alpha = 1;
        }
    }
}
