/*
 * Pools animated effects keyed by atlas URL. GetEffect hands out an idle pooled instance when one
 * exists, otherwise clones a template kept per URL; the first request for a URL builds that
 * template and returns it to the caller. playClip starts a named clip on the wrapped movie clip,
 * sizes and offsets it, and can make the effect hide, stop and return itself to the pool on the
 * clip's last frame; recycle does the same on demand. clearAll disposes templates and pooled
 * instances and starts with empty maps.
 */
using System.Collections.Generic;
using teltabex.display;
using UnityEngine;

namespace game.common.components
{
    //动态特效组件,可以动态添加到一个容器中,注意动态容器的depth只能手动设置,不能使用childAdd()设置
    public class DynamicEffect : DisplayObject
    {
        /// <summary>
        /// Supplies the clip definitions for a new movie clip; it is called only when a URL's
        /// template is first built.
        /// </summary>
        public delegate WClip[] SubmitWClips(object objPara);

        public string atlasUrl;
        /// <summary>
        /// Wrapped movie clip, attached as a child of this object; most members assume it is set.
        /// </summary>
        public WMovieClip m_mc;
        private bool m_bFlip;
        /// <summary>
        /// Set by playClip; when true, the clip's last frame sends the effect back to the pool.
        /// </summary>
        private bool m_isAutoRecycle;

        /// <summary>
        /// One template per URL, used as the source for clones once that URL's pool is empty.
        /// </summary>
        static private Dictionary<string, DynamicEffect> m_baseList = new Dictionary<string, DynamicEffect>();
        /// <summary>
        /// Idle instances per URL, taken from the front and appended at the back.
        /// </summary>
        static private Dictionary<string, List<DynamicEffect>> m_effectPool = new Dictionary<string, List<DynamicEffect>>();

        /// <summary>
        /// funGetClips and objParam matter only on the first call for a URL; later calls reuse the
        /// stored template.
        /// </summary>
        public static DynamicEffect GetEffect(string atlasUrl, DisplayObject parent, SubmitWClips funGetClips = null, object objParam = null)
        {
            List<DynamicEffect> pool = null;
            if (m_effectPool.ContainsKey(atlasUrl))
            {
                pool = m_effectPool[atlasUrl];
            }
            else
            {
                pool = new List<DynamicEffect>();
                m_effectPool.Add(atlasUrl, pool);
            }
            DynamicEffect effect;
            if (pool.Count > 0)
            {
                // Reuse the oldest idle instance.
                effect = pool[0];
                pool.RemoveAt(0);
            }
            else
            {
                // No idle instance: copy the template, or build one if this URL has none yet, in
                // which case the built template itself goes to the caller.
                if (m_baseList.ContainsKey(atlasUrl) == true)
                {
                    effect = m_baseList[atlasUrl].clone();
                }
                else
                {
                    effect = _createEffect(atlasUrl, funGetClips, objParam);
                    m_baseList.Add(atlasUrl, effect);
                }
            }
            // Each returned effect is re-parented, and its flip and rotation are reset from any
            // earlier use.
            parent.addChild(effect);
            effect.flip = false;
            effect.rotation = 0;
            return effect;
        }

        /// <summary>
        /// Builds a new GameObject carrying this component and a movie clip for the URL.
        /// </summary>
        private static DynamicEffect _createEffect(string atlasUrl, SubmitWClips funGetClips, object objParam=null)
        {
            WMovieClip effectMC = WMovieClip.CreateWMovieClip(atlasUrl, funGetClips != null ? funGetClips(objParam) : null, null);

            GameObject effectGO = new GameObject();
            DynamicEffect dynEffect = effectGO.AddComponent<DynamicEffect>();
            dynEffect.atlasUrl = atlasUrl;
            effectMC.standaloneDepth = 5;
            // setMovieClip assigns the clip's depth again, so 4 is the value it keeps.
            dynEffect.setMovieClip(effectMC);
            return dynEffect;
        }

        /// <summary>
        /// Only appends to the URL's pool; the effect stays under its current parent until
        /// GetEffect re-parents it.
        /// </summary>
        public static void RecycleEffect(DynamicEffect effect)
        {
            string atlasUrl = effect.atlasUrl;
            List<DynamicEffect> pool = null;
            if (m_effectPool.ContainsKey(atlasUrl))
            {
                pool = m_effectPool[atlasUrl];
            }
            else
            {
                pool = new List<DynamicEffect>();
                m_effectPool.Add(atlasUrl, pool);
            }
            pool.Add(effect);
        }

        /// <summary>
        /// Disposes templates and pooled instances that aren't already disposed; effects handed out
        /// and not recycled are not touched.
        /// </summary>
        public static void clearAll()
        {
            foreach (KeyValuePair<string, DynamicEffect> baseEffectPair in m_baseList)
            {
                if (baseEffectPair.Value.disposed == false)
                {
                    baseEffectPair.Value.dispose();
                }
            }
            foreach (KeyValuePair<string, List<DynamicEffect>> poolPair in m_effectPool)
            {
                foreach (DynamicEffect efxChild in poolPair.Value)
                {
                    if (efxChild.disposed == false)
                    {
                        efxChild.dispose();
                    }
                }
            }
            // New maps rather than clearing the old ones, so the next GetEffect builds fresh
            // templates.
            m_baseList = new Dictionary<string, DynamicEffect>();
            m_effectPool = new Dictionary<string, List<DynamicEffect>>();
        }

        /// <summary>
        /// If the clip is already created, the flip scale is applied now; otherwise it is applied
        /// once the clip reports creation.
        /// </summary>
        internal void setMovieClip(WMovieClip mc)
        {
            m_mc = mc;
            mc.standaloneDepth = 4;
            this.addChild(mc);
            if (mc.created == true)
            {
                _onEffectCreated(m_mc, true);
            }
            else
            {
                mc.addCreatedListener(_onEffectCreated);
            }
        }

        /// <summary>
        /// False until a movie clip is attached and has finished creating.
        /// </summary>
        public bool created
        {
            get
            {
                if (m_mc == null)
                {
                    return false;
                }
                return m_mc.created;
            }

        }

        /// <summary>
        /// Applies the stored flip as a mirrored or normal horizontal scale.
        /// </summary>
        private void _onEffectCreated(WMovieClip mc, object objParams = null)
        {
            mc.scaleX = m_bFlip ? -1 : 1;

        }

        /// <summary>
        /// Returns false when the clip is already created; the listener is then not registered and
        /// the caller should act at once.
        /// </summary>
        public bool addCreatedListener(WMovieClip.CreatedDelegate listener, object objParam = null)
        {
            if (created == true)
            {
                return false;
            }
            m_mc.addCreatedListener(listener, objParam);
            return true;
        }

        public WMovieClip getMC()
        {
            return m_mc;
        }

        /// <summary>
        /// endTopoo turns on auto-recycle at the clip's end; while creation is pending, the clip
        /// name travels as the listener parameter.
        /// </summary>
        public void playClip(string clip, bool endTopoo)
        {
            m_isAutoRecycle = endTopoo;
            if (m_mc.created == true)
            {
                _onMCCreated(m_mc, clip);
            }
            else
            {
                m_mc.addCreatedListener(_onMCCreated, clip);
            }
        }

        /// <summary>
        /// objParams carries the clip name given to playClip.
        /// </summary>
        private void _onMCCreated(WMovieClip mc, object objParams = null)
        {
            string strClip = (string)objParams;
            WClip theClip = m_mc.getClip(strClip);
            m_mc.playClip(strClip);

            //按照mc里面的实际情况定义好mc大小

            UIWidget widget = m_mc.GetComponent<UIWidget>();
            // Widget size follows the clip's adjusted size.
            widget.width = theClip.adjustWidth;
            widget.height = theClip.adjustHeight;

            // Flipped effects use the positive offset so the mirrored image lines up, and y is
            // always the negated offset: offsetX 12 gives x = 12 when flipped, -12 otherwise.
            if (flip == true)
            {
                m_mc.x = theClip.offsetX;
            }
            else
            {
                m_mc.x = -theClip.offsetX;
            }
            m_mc.y = -theClip.offsetY;

            if (m_isAutoRecycle == true)
            {
                // A frame action on the final frame returns the effect to the pool.
                m_mc.currentClip.addFrameAction(m_mc.currentClip.totalFrames, endRecycleTopool);
            }
        }

        /// <summary>
        /// Same steps as recycle, with the signature a frame action needs.
        /// </summary>
        private void endRecycleTopool(object objParam)
        {
            visible = false;
            m_mc.stop();
            DynamicEffect.RecycleEffect(this);
        }

        /// <summary>
        /// Hides and stops the effect, then pools it; it stays in the hierarchy until GetEffect
        /// hands it out again.
        /// </summary>
        public void recycle()
        {
            visible = false;
            m_mc.stop();
            DynamicEffect.RecycleEffect(this);
        }

        public void reset()
        { 

        }

        /// <summary>
        /// Instantiate copies the whole GameObject this component is on.
        /// </summary>
        internal DynamicEffect clone()
        {
            DynamicEffect clone = (DynamicEffect)UnityEngine.Object.Instantiate(this);
            return clone;
        }

        /// <summary>
        /// The setter mirrors the clip at once if it exists; otherwise the stored value is applied
        /// when setMovieClip sees the clip created.
        /// </summary>
        public bool flip
        {
            get
            {
                return m_bFlip;
            }
            set
            {
                m_bFlip = value;
                if (m_mc != null)
                {
                    m_mc.scaleX = value ? -1 : 1;
                }
            }
        }


    }
}
