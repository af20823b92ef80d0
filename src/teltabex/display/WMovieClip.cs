/*
 * Plays frame animations on an NGUI UISprite by swapping its spriteName through a list of numbered
 * sprite names. At Start each WClip is built from a start and an end sprite name into that list,
 * plus one callback table per frame. A repeating timer then calls _doPlay, which asks the current
 * clip for the next frame and shows it, and stops or hides at the end according to the play type.
 * Play calls made before Start are only recorded in a MovieClipInitPlayData and replayed once the
 * clips are built; after that the created listeners run once and are dropped.
 */
using UnityEngine;
using System;
using System.Collections.Generic;


namespace teltabex.display
{
    /// <summary>
    /// move clip
    /// </summary>
    public class WMovieClip : DisplayObject
    {
        /// <summary>
        /// 创建wMovieClip 
        /// </summary>
        /// <param name="atlasUrl"></param>
        /// <param name="clips"></param>
        /// <param name="strName"></param>
        /// <param name="disParent"></param>
        /// <returns></returns>
        public static WMovieClip CreateWMovieClip(string atlasUrl, WClip[] clips, string strName = null, DisplayObject disParent = null)
        {
            // Resources.Load gives null when nothing of that type is at the path, and the sprite
            // then starts with no atlas.
            UIAtlas atlas = Resources.Load<UIAtlas>(atlasUrl);
            return CreateWMovieClip(atlas, clips, strName, disParent);
        }

        /// <summary>
        /// 创建wMovieClip  
        /// </summary>
        /// <param name="atlas"></param>
        /// <param name="clips"></param>
        /// <param name="strName"></param>
        /// <param name="disParent"></param>
        /// <returns></returns>
        public static WMovieClip CreateWMovieClip(UIAtlas atlas, WClip[] clips, string strName = null, DisplayObject disParent = null)
        {
            GameObject go = new GameObject();
            if (!string.IsNullOrEmpty(strName))
            {
                go.name = strName;
            }
            // The UISprite is added before WMovieClip so that _createSprites finds it at Start;
            // without it no clip is built and the created listeners never fire.
            UISprite sprite = go.AddComponent<UISprite>();
            sprite.atlas = atlas;
            WMovieClip wmc = go.AddComponent<WMovieClip>();
            // AddComponent runs Awake at once but Start only later, so clips set here are in place
            // when Start builds them.
            wmc.clips = clips;
            if (disParent != null)
            {
                disParent.addChild(wmc);
            }
            return wmc;
        }

        /// <summary>
        /// playType 0 is ONCE. Width, height and offsets are only stored on the clip.
        /// </summary>
        public static WClip CreateWClip(string startSprite, string endSprite, string strName, WClip.PlayType playType = 0,
            int fps = 60, int width = 0, int height = 0, int offsetX = 0, int offsetY = 0)
        {
            WClip wclip = new WClip() { adjustWidth = width, adjustHeight = height, offsetX = offsetX, offsetY = offsetY,
                clipName = strName, startSprite = startSprite, endSprite = endSprite, playType = playType, fps = fps };
            return wclip;
        }


        public WClip[] clips = null;
        /// <summary>
        /// Non-null only when a play call arrived before Start. It holds the last requested action
        /// type plus the clip and frame to apply.
        /// </summary>
        private MovieClipInitPlayData m_initPlayData = null;
        private Dictionary<string, WClip> m_dicClips = null;
        /// <summary>
        /// Null until the first playClip after Start; currentFrame and totalFrames need it to be
        /// set.
        /// </summary>
        private WClip m_currentClip = null;
        private teltabex.assistant.manager.WTimer m_timerLoop = null;
        private bool m_bPlaying = false;

        /// <summary>
        /// 当前帧数
        /// </summary>
        public int currentFrame
        {
            get
            {
                return m_currentClip.currentFrame;
            }
        }
        /// <summary>
        /// 总帧数
        /// </summary>
        public int totalFrames
        {
            get { return m_currentClip.totalFrames; }
        }
        /// <summary>
        /// 当前clip对象
        /// </summary>
        public WClip currentClip
        {
            get { return m_currentClip; }
        }
        /// <summary>
        /// 当前clip名称
        /// </summary>
        public string currentClipName
        {
            get
            {
                if (m_currentClip == null) return null;
                return m_currentClip.clipName;
            }
        }

        public bool playing
        {
            get { return m_bPlaying; }
        }
        /// <summary>
        /// 控制clip的spriteName
        /// </summary>
        private UISprite sprite = null;

        /// <summary>
        /// base.Start must run first so that started is true. The timer must exist before
        /// _createSprites, whose playWithInit calls _startPlay, which uses it.
        /// </summary>
        protected override void Start()
        {
            base.Start();
            assistant.manager.WTimerCallBack wcb = new assistant.manager.WTimerCallBack();
            wcb.onRunning = _doPlay;
            // The callback only runs _doPlay; the actual interval is set per clip in _startPlay.
            m_timerLoop = new assistant.manager.WTimer(1000, 0, false, wcb);

            _createSprites();
        }
        /// <summary>
        /// 获得上层的Sprite
        /// </summary>
        /// <returns></returns>
        public UISprite getMCSprit()
        {
            UISprite sti = gameObject.GetComponent<UISprite>();
            return sti;
        }

        private bool m_bCreated = false;
        public bool created
        {
            get { return m_bCreated; }
        }
        /// <summary>
        /// Maps each listener to its parameter, so a delegate can be registered only once. Equal
        /// delegates (same method and target) count as the same key.
        /// </summary>
        private Dictionary<CreatedDelegate, object> m_dicOnCreated = new Dictionary<CreatedDelegate, object>();
        /// <summary>
        /// 创建完成监听
        /// </summary>
        public delegate void CreatedDelegate(WMovieClip mc, object objParams = null);
        /// <summary>
        /// 添加创建完成侦听
        /// </summary>
        /// <param name="listener"></param>
        public bool addCreatedListener(CreatedDelegate listener, object objParam = null)
        {
            // Gives false once the clip is created, because listeners are only called during
            // creation; callers that get false should check created and act at once.
            if (m_bCreated) return false;
            if (m_dicOnCreated.ContainsKey(listener)) return false;
            m_dicOnCreated.Add(listener, objParam);
            return true;
        }
        /// <summary>
        /// 移除创建完成侦听
        /// </summary>
        /// <param name="listener"></param>
        public void removeCreatedListener(CreatedDelegate listener)
        {
            // After creation the dictionary has already been cleared, or set to null by dispose,
            // so there is nothing to remove.
            if (m_bCreated || m_dicOnCreated == null) return;
            if (m_dicOnCreated.ContainsKey(listener))
            {
                m_dicOnCreated.Remove(listener);
            }
        }

        protected virtual void _createSprites()
        {
            sprite = gameObject.GetComponent<UISprite>();
            // Without a UISprite or clips, the clip stays uncreated: pending play requests are
            // never applied and listeners never run.
            if (sprite == null || clips == null) return;

            m_dicClips = new Dictionary<string, WClip>();
            foreach (WClip clip in clips)
            {
                // build throws when a sprite name has no trailing digits, and Add throws when two
                // clips share a clipName.
                clip.build();
                m_dicClips.Add(clip.clipName, clip);
            }
            m_bCreated = true;
            // Runs before the listeners, so they find the clip already in its initial play state.
            playWithInit();

            // Iterates over a copy so that a listener can change the live dictionary. The
            // dictionary is cleared afterwards, so each listener runs once.
            Dictionary<CreatedDelegate, object> dicCopied = new Dictionary<CreatedDelegate, object>(m_dicOnCreated);
            foreach (KeyValuePair<CreatedDelegate, object> kv in dicCopied)
            {
                kv.Key(this, kv.Value);
            }
            m_dicOnCreated.Clear();
        }


        private void playWithInit()
        {
            // With no early request, the first clip plays from its first frame.
            if (m_initPlayData == null)
            {
                playClip(0);
                return;
            }

            // ClipValue is null when only stop, play or a goto was requested before Start, and
            // clip 0 is used then.
            if (m_initPlayData.ClipValue != null)
            {
                if (m_initPlayData.ClipValue is string)
                {
                    playClip(m_initPlayData.ClipValue as string);
                }
                else
                {
                    // Any value that is not a string is taken as a boxed int index.
                    playClip((int)m_initPlayData.ClipValue);
                }
            }
            else
            {
                playClip(0);
            }
            // Only the last requested type survives, and PLAY needs nothing more. Example:
            // playClip("walk") then gotoAndStop(3) before Start plays walk, jumps to frame 3 and
            // stops there.
            switch (m_initPlayData.type)
            {
                case MovieClipInitPlayData.GOTO_AND_PALY:
                    gotoAndPlay(m_initPlayData.value);
                    break;
                case MovieClipInitPlayData.GOTO_AND_STOP:
                    gotoAndStop(m_initPlayData.value);
                    break;
                case MovieClipInitPlayData.STOP:
                    stop();
                    break;
            }
        }
        /// <summary>
        /// 获得Clip
        /// </summary>
        /// <param name="strName">名称</param>
        /// <returns></returns>
        public WClip getClip(string strName)
        {
            WClip clip = null;
            // m_dicClips exists only after _createSprites, and an unknown name gives null.
            m_dicClips.TryGetValue(strName, out clip);
            return clip;
        }
        /// <summary>
        /// 获得Clip
        /// </summary>
        /// <param name="idx">索引</param>
        /// <returns></returns>
        public WClip getClip(int idx)
        {
            // Indexes the raw clips array directly; an index outside it throws.
            return clips[idx];
        }
        /// <summary>
        /// 播放,如果没有指定nFrameId,则从头播放
        /// </summary>
        /// <param name="clipName"></param>
        public void playClip(string clipName)
        {
            // Before Start only the request is stored. The name is looked up later and must match
            // a clipName, because _startPlay uses the clip it finds.
            if (!started)
            {
                if (m_initPlayData == null)
                {
                    m_initPlayData = new MovieClipInitPlayData();
                }
                m_initPlayData.type = MovieClipInitPlayData.PLAY;
                m_initPlayData.ClipValue = clipName;
                return;
            }
            m_currentClip = getClip(clipName);
            _startPlay();
        }
        public void playClip(int idx)
        {
            if (!started)
            {
                if (m_initPlayData == null)
                {
                    m_initPlayData = new MovieClipInitPlayData();
                }
                m_initPlayData.type = MovieClipInitPlayData.PLAY;
                m_initPlayData.ClipValue = idx;
                return;
            }
            m_currentClip = clips[idx];
            _startPlay();
        }

        private void _startPlay()
        {
            // build left the index at -1, so the first play of a clip moves it to 0 and fires the
            // frame 1 actions. Replaying a clip that is already on its first frame fires none,
            // because the setter ignores unchanged values.
            m_currentClip.currentIndex = 0;
            _display();

            m_bPlaying = true;
            // Integer division: fps 60 gives 16 and fps 24 gives 41. fps must be above zero.
            m_timerLoop.delay = Convert.ToUInt32(1000 / m_currentClip.fps);
            m_timerLoop.start();
        }
        /// <summary>
        /// 停
        /// </summary>
        public void stop()
        {
            // Before Start this changes only the stored request type; any stored clip and frame
            // are kept.
            if (!started)
            {
                if (m_initPlayData == null)
                {
                    m_initPlayData = new MovieClipInitPlayData();
                }
                m_initPlayData.type = MovieClipInitPlayData.STOP;
                return;
            }
            m_bPlaying = false;
            m_timerLoop.stop();
        }
        /// <summary>
        /// 播
        /// </summary>
        public void play()
        {
            if (!started)
            {
                if (m_initPlayData == null)
                {
                    m_initPlayData = new MovieClipInitPlayData();
                }
                m_initPlayData.type = MovieClipInitPlayData.PLAY;
                return;
            }
            // Resumes from the current frame without rewinding, unlike playClip.
            m_bPlaying = true;
            m_timerLoop.start();
        }
        /// <summary>
        /// 跳转到某帧,并且start播放
        /// </summary>
        public void gotoAndPlay(int nFrame)
        {
            if (!started)
            {
                if (m_initPlayData == null)
                {
                    m_initPlayData = new MovieClipInitPlayData();
                }
                m_initPlayData.type = MovieClipInitPlayData.GOTO_AND_PALY;
                m_initPlayData.value = nFrame;
                return;
            }
            // nFrame is 1-based and clamped by currentIndex: in a 10-frame clip, gotoAndPlay(15)
            // shows frame 10 and gotoAndPlay(0) shows frame 1. Frame actions run only if the index
            // changes.
            m_currentClip.currentIndex = nFrame - 1;
            _display();
            if (!m_bPlaying)
            {
                m_bPlaying = true;
                m_timerLoop.start();
            }
        }
        /// <summary>
        /// 跳转到某帧,并且stop播放
        /// </summary>
        public void gotoAndStop(int nFrame)
        {
            if (!started)
            {
                if (m_initPlayData == null)
                {
                    m_initPlayData = new MovieClipInitPlayData();
                }
                m_initPlayData.type = MovieClipInitPlayData.GOTO_AND_STOP;
                m_initPlayData.value = nFrame;
                return;
            }
            m_currentClip.currentIndex = nFrame - 1;
            _display();
            if (m_bPlaying)
            {
                m_bPlaying = false;
                m_timerLoop.stop();
            }
        }

        private void _display()
        {
            // Needs both the sprite and a current clip; the sprite name shown is the one at the
            // current index.
            sprite.spriteName = m_currentClip.currentSprite;
        }

        private void _doPlay(object objParam)
        {
            // Handles a tick that arrives after stop, or before a clip or sprite exists, by
            // stopping the timer instead of leaving it running.
            if (!m_bPlaying || m_currentClip == null || sprite == null)
            {
                m_bPlaying = false;
                m_timerLoop.stop();
                return;
            }
            bool hasNext = m_currentClip.nextFrame();
            if (hasNext)
            {
                _display();
            }
            else
            {
                // ONCE and ONCE_AND_HIDE end here with the last frame still shown, since nextFrame
                // did not move the index. ONCE_AND_HIDE then deactivates the GameObject.
                stop();
                if (m_currentClip.playType == WClip.PlayType.ONCE_AND_HIDE)
                {
                    visible = false;
                }
            }
        }
        /// <summary>
        /// 强制渲染当前的一帧
        /// </summary>
        public void forceRenderCurrentFrame()
        {
            _display();
        }
        /// <summary>
        /// 克隆对象 
        /// </summary>
        /// <returns></returns>
        public WMovieClip clone()
        {
            // Instantiate copies the whole GameObject, and the copy goes through its own Awake and
            // Start, building its own timer and sprite list.
            WMovieClip wmc = (WMovieClip)UnityEngine.Object.Instantiate(this);
            return wmc;
        }

        public override void dispose()
        {
            // The timer is released here; base.dispose then sets the disposed flag and destroys
            // the GameObject.
            if (m_timerLoop != null)
            {
                m_timerLoop.dispose();
                m_timerLoop = null;
            }
            m_dicClips = null;
            m_currentClip = null;
            m_dicOnCreated = null;
            base.dispose();
        }
    }

    /// <summary>
    /// 片段
    /// </summary>
    [Serializable]
    [ExecuteInEditMode]
    public class WClip
    {
        /// <summary>
        /// Frames per second. Because the delay is the integer 1000 / fps, the real rate can come
        /// out slightly higher.
        /// </summary>
        public int fps = 60;
        /// <summary>
        /// Chooses what nextFrame does at the end: ONCE stops on the last frame, LOOP wraps to
        /// frame 1, and ONCE_AND_HIDE stops and hides.
        /// </summary>
        public enum PlayType { ONCE, LOOP, ONCE_AND_HIDE }
        public PlayType playType;
        /// <summary>
        /// 以下是为编辑器编辑用的
        /// </summary>
        public string startSprite;
        public string endSprite;
        public string clipName;

        /// <summary>
        /// Filled by build; totalFrames, currentIndex and currentSprite all need it.
        /// </summary>
        private string[] m_arSprites = null;
        private int m_nIndex = 0;
        /// <summary>
        /// Keyed by 1-based frame number, with one entry per frame made by build. Inner keys are
        /// the callbacks, so a callback can sit on a frame only once.
        /// </summary>
        private Dictionary<int, Dictionary<WClipDelegate, FrameFunCell>> m_dicCallBacks = null;
        public int adjustWidth = 0;
        public int adjustHeight = 0;
        public int offsetX = 0;
        public int offsetY = 0;

        public int currentFrame
        {
            // 1-based view of the 0-based index.
            get { return (m_nIndex + 1); }
        }
        public int totalFrames
        {
            get { return m_arSprites.Length; }
        }
        public int currentIndex
        {
            get
            {
                return m_nIndex;
            }
            set
            {
                // Clamped to the range 0 to the last frame. A value that lands on the current
                // index does nothing, frame actions included.
                int nNextIndex = Math.Max(0, Math.Min(value, m_arSprites.Length - 1));
                if (nNextIndex != m_nIndex)
                {
                    m_nIndex = nNextIndex;
                    _doActionsOnCurrentFrame();
                }
            }
        }
        public string currentSprite
        {
            get
            {
                return m_arSprites[m_nIndex];
            }
        }
        //以下为运行时自动生成的
        internal void build()
        {
            // Must run before any frame method. WMovieClip._createSprites calls it, and running it
            // again drops every registered action.
            m_dicCallBacks = new Dictionary<int, Dictionary<WClipDelegate, FrameFunCell>>();

            m_nIndex = -1;
            // The trailing digits of each name give the range. Example: startSprite run_03 and
            // endSprite run_12 give 3 and 12.
            string startNum = System.Text.RegularExpressions.Regex.Match(startSprite, "\\d+$").Value;
            int nStartNum = int.Parse(startNum);
            startNum = System.Text.RegularExpressions.Regex.Match(endSprite, "\\d+$").Value;
            int nEndNum = int.Parse(startNum);

            // The prefix and the pad width come from the end name, with its number printed again
            // without leading zeros: 12 leaves prefix run_ and width 2, which produces run_03 to
            // run_12. The start name's prefix is never read.
            startNum = nEndNum.ToString();
            int nLen1 = endSprite.Length - startNum.Length;
            string strPreSprite = endSprite.Substring(0, nLen1);
            nLen1 = startNum.Length;
            // Length is end minus start plus one, so the end number must not be below the start
            // number.
            m_arSprites = new string[nEndNum - nStartNum + 1];
            for (int i = nStartNum, j = 0; i <= nEndNum; i++, j++)
            {
                m_arSprites[j] = _getSpriteBy(strPreSprite, i, nLen1);
                // Frames 1..N each get an empty action table.
                m_dicCallBacks.Add(j + 1, new Dictionary<WClipDelegate, FrameFunCell>());
            }
        }

        private string _getSpriteBy(string preName, int i, int nLen)
        {
            // The D format pads with zeros to at least nLen digits, so 3 with width 2 gives 03.
            string strLeftZero = i.ToString("D" + nLen);
            strLeftZero = preName + strLeftZero;
            return strLeftZero;
        }

        /// <summary>
        /// Returns false only at the last frame of a clip that does not loop, and leaves the index
        /// there. Otherwise it advances or wraps, then runs the new frame's actions.
        /// </summary>
        internal bool nextFrame()
        {
            if (m_nIndex < (m_arSprites.Length - 1))
            {
                m_nIndex++;
            }
            else
            {
                if (playType == PlayType.LOOP)
                {
                    m_nIndex = 0;
                }
                else
                {
                    return false;
                }
            }
            _doActionsOnCurrentFrame();
            return true;
        }
        /// <summary>
        /// 注册在某帧上执行的动作
        /// </summary>
        private void _doActionsOnCurrentFrame()
        {
            int nFrame = m_nIndex + 1;
            // The copy lets actions add or remove actions on this frame while it is being
            // iterated. Disposable cells are removed from the live table after they run.
            Dictionary<WClipDelegate, FrameFunCell> copiedCallBacks = new Dictionary<WClipDelegate, FrameFunCell>(m_dicCallBacks[nFrame]);
            foreach (KeyValuePair<WClipDelegate, FrameFunCell> kvFFC in copiedCallBacks)
            {
                kvFFC.Value.doFun();
                if (kvFFC.Value.disposable)
                {
                    m_dicCallBacks[nFrame].Remove(kvFFC.Key);
                }
            }
        }

        /// <summary>
        /// 添加某帧上执行的动作
        /// </summary>
        public bool addFrameAction(int nFrame, WClipDelegate funCallBack, object objParam = null, bool bDisposable = false)
        {
            // Frames are 1-based. An out-of-range frame, or a callback already on that frame,
            // gives false. build must have run first.
            if (nFrame < 1 || nFrame > totalFrames) return false;

            if (m_dicCallBacks[nFrame].ContainsKey(funCallBack))
            {
                return false;
            }
            FrameFunCell ffc = new FrameFunCell(nFrame, funCallBack, objParam, bDisposable);
            m_dicCallBacks[nFrame].Add(funCallBack, ffc);
            return true;
        }
        /// <summary>
        /// 移除某帧上执行的动作
        /// </summary>
        /// <param name="funCallBack"></param>
        public void removeFrameAction(int nFrame, WClipDelegate funCallBack)
        {
            // Removing a callback that is not on that frame does nothing.
            if (nFrame < 1 || nFrame > totalFrames) return;

            m_dicCallBacks[nFrame].Remove(funCallBack);
        }
        /// <summary>
        /// 是否存在某帧上执行的动作
        /// </summary>
        public bool existsFrameAction(int nFrame, WClipDelegate funCallBack)
        {
            if (nFrame < 1 || nFrame > totalFrames) return false;

            if (m_dicCallBacks[nFrame].ContainsKey(funCallBack))
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// 行动
        /// </summary>
        /// <param name="objParam"></param>
        public delegate void WClipDelegate(object objParam);
    }
    /// <summary>
    /// One registered frame action: the callback, the parameter passed back to it, and whether it
    /// is removed after its first run.
    /// </summary>
    internal class FrameFunCell
    {
        internal int frameId;
        internal WClip.WClipDelegate fun;
        internal object param;
        internal bool disposable;
        public FrameFunCell(int _frameId, WClip.WClipDelegate _fun, object objParam, bool bDisposable = false)
        {
            frameId = _frameId;
            fun = _fun;
            param = objParam;
            disposable = bDisposable;
        }
        internal void doFun()
        {
            fun(param);
        }
    }
    /// <summary>
    /// 是定义动画clip初始化时的播放方式
    /// </summary>
    internal class MovieClipInitPlayData
    {
        /// <summary>
        /// Action kinds stored in type and replayed by WMovieClip.playWithInit.
        /// </summary>
        public const int PLAY = 0;
        public const int GOTO_AND_PALY = 1;
        public const int GOTO_AND_STOP = 2;
        public const int STOP = 3;

        /// <summary>
        /// One of the constants above; value holds the 1-based frame for the two goto kinds.
        /// </summary>
        public int type;
        /// <summary>
        /// 帧数
        /// </summary>
        public int value;
        /// <summary>
        /// clip的名称或索引
        /// </summary>
        public object ClipValue;
    }
}
