/*
 * Fills an item slot whose parts are found by child name: quality frame, icon, description,
 * strength badge and a change tip. Start also builds a looping highlight animation over the
 * quality frame, shown only for quality above 5. Setters may run before Start: the show flag and
 * base depth are stored and applied once the animation exists, and a per-frame check copies the
 * slot's depth onto the animation when it can. setBaseStandaloneDepth layers the parts at fixed
 * offsets above a base depth.
 */
using System;
using UnityEngine;
using teltabex.display;
using teltabex.assistants.manager;

namespace game.common.components
{
    public class ItemCell : MonoBehaviour
    {
        /// <summary>
        /// Highlight animation, null until Start.
        /// </summary>
        WMovieClip m_mcGodEffect;
        /// <summary>
        /// Wanted visibility, read whenever the animation is created or shown again.
        /// </summary>
        bool m_bShowGodEffect;
        /// <summary>
        /// -1 means no base depth has been set yet.
        /// </summary>
        int m_nBaseStandaloneDepth = -1;

        private void Awake()
        {
            // The change tip starts hidden.
            showTip(false);
        }

        // Use this for initialization
        private void Start()
        {
            // A single looping clip named "adv", drawn from the quality sprite's atlas.
            WClip[] clips = new WClip[1]{
                WMovieClip.CreateWClip("iconeff_001", "iconeff_010", "adv", WClip.PlayType.LOOP, 8,  250, 250 )
		    };

            Transform tQly = this.transform.FindChild("spriteQuality");
            UIAtlas atlas = tQly.GetComponent<UISprite>().atlas;
            m_mcGodEffect = WMovieClip.CreateWMovieClip(atlas, clips, "mcGodQuality");
            // Parented under this slot at index 1, then nudged by a fixed offset.
            m_mcGodEffect.parent = gameObject;
            m_mcGodEffect.index = 1;
            //直接adjust，可能会没有效果
            m_mcGodEffect.x -= 2;
            m_mcGodEffect.y += 9;
            // Whether the animation is created now or later, _onGodEffectCreated applies the
            // stored show flag.
            if (m_mcGodEffect.created == true)
            {
                _onGodEffectCreated(m_mcGodEffect);
            }
            else
            {
                m_mcGodEffect.addCreatedListener(_onGodEffectCreated, null);
            }

            // A depth set before Start found no animation to layer, so it is applied again now.
            if (m_nBaseStandaloneDepth > -1)
            {
                setBaseStandaloneDepth(m_nBaseStandaloneDepth);
            }
        }

        public void showTip(bool b)
        {
            Transform tQly = this.transform.FindChild("tipChange");
            tQly.gameObject.SetActive(b);
        }

        /// <summary>
        /// Values above 5 turn the highlight on and use the quality5 sprite; lower values leave the
        /// highlight flag as it was.
        /// </summary>
        public void setQuality(int n)
        {
            Transform tQly = this.transform.FindChild("spriteQuality");
            if (n > 5)
            {
                showGodEffect(true);
                n = 5;
            }
            tQly.GetComponent<UISprite>().spriteName = "quality" + n;
        }

        /// <summary>
        /// If the animation isn't created yet, only the flag is stored.
        /// </summary>
        public void showGodEffect(bool bShow)
        {
            m_bShowGodEffect = bShow;
            if (m_mcGodEffect == null || m_mcGodEffect.created == false)
            {
                return;
            }
            _onGodEffectCreated(m_mcGodEffect, null);
        }

        /// <summary>
        /// Either stops and hides the animation, or shows it, plays "adv", sizes its widget to the
        /// clip and registers the per-frame depth check.
        /// </summary>
        private void _onGodEffectCreated(WMovieClip mcQly, object objParams = null)
        {
            if (m_bShowGodEffect == false)
            {
                mcQly.stop();
                mcQly.visible = false;
                return;
            }
            mcQly.visible = true;
            mcQly.playClip("adv");
            UIWidget panel = mcQly.GetComponent<UIWidget>();
            panel.width = mcQly.currentClip.adjustWidth;
            panel.height = mcQly.currentClip.adjustHeight;

            EnterFrame.Instance.add(_checkGodEffectDepth);
        }

        /// <summary>
        /// Polled every frame until the animation has a positive depth or the slot's DisplayObject
        /// is found; that depth is then copied and polling stops. Any exception also stops polling.
        /// </summary>
        private void _checkGodEffectDepth(object objParam)
        {
            if (m_mcGodEffect.standaloneDepth > 0)
            {
                return;
            }
            try
            {
                DisplayObject disp = GetComponent<DisplayObject>();
                if (disp != null)
                {
                    m_mcGodEffect.standaloneDepth = disp.standaloneDepth;
                    // Reassigns the index to its own value so the index setter runs again after
                    // the depth change.
                    m_mcGodEffect.index = m_mcGodEffect.index;
                    EnterFrame.Instance.remove(_checkGodEffectDepth);
                }
            }
            catch (Exception)
            {
                EnterFrame.Instance.remove(_checkGodEffectDepth);
            }
        }

        public void setIcon(string strIcon)
        {
            Transform tIcon = this.transform.FindChild("spriteIcon");
            // Null hides the icon; the sprite name is assigned in both cases.
            if (strIcon == null)
            {
                tIcon.gameObject.SetActive(false);
            }
            else
            {
                tIcon.gameObject.SetActive(true);
            }
            tIcon.GetComponent<UISprite>().spriteName = strIcon;
        }

        public void setDescription(string strDesc)
        {
            Transform tDesc = this.transform.FindChild("txtDesc");
            tDesc.GetComponent<UILabel>().text = strDesc;
        }

        /// <summary>
        /// Removes every "+" before display, so "+0" becomes "0" and hides the badge.
        /// </summary>
        public void setStrong(string strDesc)
        {
            if (strDesc.IndexOf("+") > -1)
            {
                strDesc = strDesc.Replace("+", string.Empty);
            }
            Transform tStrg = this.transform.FindChild("spriteStrong/txtStrong");
            tStrg.GetComponent<UILabel>().text = strDesc;
            if (strDesc == "0")
            {
                this.setStrongVisible(false);
            }
            else
            {
                this.setStrongVisible(true);
            }
        }

        public void setStrongVisible(bool b)
        {
            Transform tSpriteStrong = this.transform.FindChild("spriteStrong");
            tSpriteStrong.gameObject.SetActive(b);
        }

        /// <summary>
        /// Stored first so Start can reapply it. For n = 10: quality frame and icon 12, highlight
        /// 13, tip and badge 14, description and badge text 15.
        /// </summary>
        public void setBaseStandaloneDepth(int n)
        {
            m_nBaseStandaloneDepth = n;
            DisplayObject disp = GetComponent<DisplayObject>(); //某些itemCell本身没有挂掉DisplayObjec
            // Slots without a DisplayObject keep only the stored value.
            if (disp == null)
            {
                return;
            }
            disp.standaloneDepth = n;
            DisplayObject dChild = disp.getChildByName("spriteQuality");
            dChild.standaloneDepth = n + 2;
            dChild = disp.getChildByName("spriteIcon");
            dChild.standaloneDepth = n + 2;
            dChild = disp.getChildByName("tipChange");
            dChild.standaloneDepth = n + 4;
            // Before Start the animation is null; it gets its depth when Start reapplies this
            // method.
            if (m_mcGodEffect != null)
            {
                m_mcGodEffect.standaloneDepth = n + 3;
            }
            dChild = disp.getChildByName("spriteStrong");
            dChild.standaloneDepth = n + 4;
            dChild = disp.getChildByName("txtDesc");
            dChild.standaloneDepth = n + 5;
            dChild = disp.getChildByName("spriteStrong/txtStrong");
            dChild.standaloneDepth = n + 5;

            DisplayObject.indexIsChanged = true;
        }
    }
}
