/*
 * Puts the particle systems under this object on a fixed render queue and lets all WParticle
 * instances be hidden together. Start writes renderQueue into each child particle material and
 * adds the instance to a static list. A static hide counter decides whether every listed instance
 * is active, and OnDestroy removes the instance from the list.
 */
using UnityEngine;
using System.Collections.Generic;
/************************************************************************/
/* 由于Unity的对每个Particle的处理特点,Render深度很难调整到和2D在同一个层级  */
/* 因此,根据#解决方案,即让粒子先渲染,后被2D前景挡住                                                                     */
/************************************************************************/

namespace teltabex.display
{
    /// <summary>
    /// 目前Particle属于层级比较特殊的,始终最先被渲染的对象,无论这个Particle的粒子有多么大(2012-9-23)
    /// </summary>
    [ExecuteInEditMode]
    public class WParticle : DisplayObject
    {
        static private List<WParticle> _listParticles = new List<WParticle>();
        static private bool m_bVisible = true;
        public int renderQueue = 30000;
        protected override void Start()
        {
            base.Start();
            ParticleSystem[] array = gameObject.GetComponentsInChildren<ParticleSystem>();
            foreach (ParticleSystem particle in array)
            {
                if (particle.renderer != null && particle.renderer.sharedMaterial != null)
                {
                    // sharedMaterial is shared by every renderer that uses it, so the queue
                    // changes for all of those renderers, not only this object's.
                    particle.renderer.sharedMaterial.renderQueue = renderQueue;
                }
            }
            _addParticle(this);
            
        }
        static private int m_nHideCounts = 0;
        /// <summary>
        /// Counts nested hide requests. Particles stay hidden while the total is above zero, and
        /// only crossing zero changes visibility. Example: two calls hide them, one
        /// addHideCount(-1) keeps them hidden, and a second shows them again.
        /// </summary>
        static public void addHideCount(int n = 1)
        {
            int lastHideCount = m_nHideCounts;
            m_nHideCounts += n;
            if (m_nHideCounts <= 0)
            {
                if (lastHideCount > 0)
                {
                    _setAllVisible(true);
                }
                return;
            }
            if (lastHideCount <= 0)
            {
                _setAllVisible(false);
            }
        }

        static private void _setAllVisible(bool p)
        {
            m_bVisible = p;
            foreach (WParticle wp in _listParticles)
            {
                wp.visible = p;
            }
        }

        static private void _addParticle(WParticle pt)
        {
            _listParticles.Add(pt);
            // A new instance takes the current shared state, so one started during a hide begins
            // hidden.
            pt.visible = m_bVisible;
        }
        static private void _removeParticle(WParticle pt)
        {
            _listParticles.Remove(pt);
        }
        protected override void OnDestroy()
        {
            _removeParticle(this);
            base.OnDestroy();
        }
    }
}
