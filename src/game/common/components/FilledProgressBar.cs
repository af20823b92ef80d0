/*
 * Drives a filled sprite as a progress bar: an integer percent, clamped to 0..100, is mapped
 * linearly onto the fill range from startFill to endFill, and an optional label shows the percent.
 */
using System;
using UnityEngine;

namespace game.common.components
{
    public class FilledProgressBar : teltabex.display.DisplayObject
    {
        [Range(0, 1)]
        public float startFill;
        [Range(0, 1)]
        public float endFill = 1;
        public UILabel txtPrg;
        private int m_nPrecent;
        private UISprite m_sprite;

        public int percent
        {
            get
            {
                return m_nPrecent;
            }
            set
            {
                m_nPrecent = Math.Min(100, Math.Max(0, value));
                if (m_sprite != null)
                {
                    // For example, startFill 0.2, endFill 0.8 and percent 50 give 0.5. Before
                    // Awake finds the sprite, only the number is stored and nothing is drawn.
                    m_sprite.fillAmount = startFill + (endFill - startFill) * percent / 100F;
                    if (txtPrg != null)
                    {
                        txtPrg.text = m_nPrecent + "%";
                    }
                }
            }
        }


        protected override void Awake()
        {
            base.Awake();
            m_sprite = GetComponent<UISprite>();
        }

        public override void dispose()
        {
            base.dispose();
        }


    }
}
