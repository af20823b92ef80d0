/*
 * Shows progress as a count of tiles: the tiled sprite's width is set to size times the count,
 * clamped to 0..MaxCout, and an optional label shows that count as a percentage of MaxCout.
 */
using System;
using UnityEngine;
using teltabex.mvc;
using teltabex.display;

namespace game.common.components
{
    public class TiledProgressbar : WComponent
    {
        public int MaxCout = 10;
        private UISprite mSprite;
        private int mCout;//1，2...10
        public int size;
        public UILabel txtPrg;

        /// <summary>
        /// Throws if the object lacks a UISprite or its type isn't Tiled; a centre pivot or any
        /// flip only logs a warning.
        /// </summary>
        protected override void Awake()
        {
            base.Awake();

            if (this.transform.GetComponent<UISprite>() != null)
            {
                mSprite = this.transform.GetComponent<UISprite>();
                if (mSprite.type != UIBasicSprite.Type.Tiled)
                {
                    throw new Exception("TiledProgressbar组件中UISprite的Type不正确，应该为Tiled");
                }
                UIWidget widget = GetComponent<UIWidget>();
                if (widget.pivot == UIWidget.Pivot.Center)
                {
                    Debug.LogWarning("TiledProgressbar组件中Widget的Pivot是否设置正确？");
                }
                if (mSprite.flip != UIBasicSprite.Flip.Nothing)
                {
                    Debug.LogWarning("TiledProgressbar组件中UISprite的Flip是否设置正确？");
                }
            }
            else
            {
                throw new Exception("TiledProgressbar组件不正确，应该加上UISprite");
            }
        }

        public int Count
        {
            get
            {
                return mCout;
            }
            set
            {
                // size and MaxCout must both be positive, or setting throws and the count stays
                // unchanged. For example, size 20, MaxCout 10 and value 3 give width 60 with the
                // height kept and a label of about 30%; a value of 15 clamps to 10.
                if (size > 0 && MaxCout > 0)
                {
                    mCout = Math.Min(MaxCout, Math.Max(0, value));
                    int width = size * mCout;
                    mSprite.SetDimensions(width, (int)mSprite.localSize.y);
                    if (txtPrg != null)
                    {
                        txtPrg.text = ((float)mCout) / ((float)MaxCout) * 100 + "%";
                    }
                }
                else
                {
                    throw new Exception("TiledProgressbar组件设置不正确，请设定size与MaxCout的值");
                }

            }
        }
    }
}
