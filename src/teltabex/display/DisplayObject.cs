/*
 * Wraps a GameObject as a display node with accessors for position, scale, rotation, visibility
 * and parent, and keeps its NGUI widget or panel depths in step with a sorted child order.
 * Children are found through the transform and get a DisplayObject added on demand, so any
 * GameObject can join the tree. adjustDepth walks the tree depth first: it sorts each node's
 * children by index and hands out consecutive depth numbers. Nodes with a positive standaloneDepth
 * are collected into a dictionary instead of being numbered. Click, press and hover listeners go
 * through UIEventListener, and Start forwards clicks to clickNotifyTarget when one is set.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
namespace teltabex.display
{
    /// <summary>
    /// 显示对象
    /// 如果出现在stardalone应该加Standalone_depth组件
    /// </summary>
    public class DisplayObject : MonoBehaviour, IComparable
    {
        /// <summary>
        /// Set only in Start, so it stays false between AddComponent and the first frame;
        /// WMovieClip tests it through started to put off play calls until then.
        /// </summary>
        private bool m_bStarted = false;


        public bool started
        {
            get { return m_bStarted; }
        }
        
        /// <summary>
        /// Makes a new GameObject at the scene root holding a single DisplayObject; a null or empty
        /// name keeps the default GameObject name. Call addChild afterwards to place it in a tree.
        /// </summary>
        public static DisplayObject Create(string strName = null)
        {
            GameObject go = new GameObject();
            if (!string.IsNullOrEmpty(strName))
            {
                go.name = strName;
            }
            DisplayObject dp = go.AddComponent<DisplayObject>();
            return dp;
        }


        /// <summary>
        /// When positive, adjustDepth leaves this node's own depth unset and files the node under
        /// this key in the standalones dictionary; zero or negative keeps it in the normal
        /// numbering.
        /// </summary>
        public int standaloneDepth = 0;

        /// <summary>
        /// 如果为可操作状态,当前显示对象被点击时,能触发该显示对象
        /// </summary>
        public bool mouseEnabled
        {
            // Clickability is the enabled flag of a BoxCollider on the same object. With no
            // collider the getter reports false and the setter does nothing, so a collider must be
            // added before this has any effect.
            get
            {
                BoxCollider bc = GetComponent<BoxCollider>();
                if (bc != null) return bc.enabled;
                return false;
            }
            set
            {
                BoxCollider bc = GetComponent<BoxCollider>();
                if (bc != null)
                {
                    bc.enabled = value;
                }
            }
        }

        public float x
        {
            get { return gameObject.transform.localPosition.x; }
            set
            {
                Vector3 vecPosition = gameObject.transform.localPosition;
                vecPosition.x = value;
                gameObject.transform.localPosition = vecPosition;
            }
        }

        public float y
        {
            get { return gameObject.transform.localPosition.y; }
            set
            {
                Vector3 vecPosition = gameObject.transform.localPosition;
                vecPosition.y = value;
                gameObject.transform.localPosition = vecPosition;
            }
        }

        public float scaleX
        {
            get { return gameObject.transform.localScale.x; }
            set
            {
                Vector3 vecScale = gameObject.transform.localScale;
                vecScale.x = value;
                gameObject.transform.localScale = vecScale;
            }
        }

        public float scaleY
        {
            get { return gameObject.transform.localScale.y; }
            set
            {
                Vector3 vecScale = gameObject.transform.localScale;
                vecScale.y = value;
                gameObject.transform.localScale = vecScale;
            }
        }

        public float rotation
        {
            get { return gameObject.transform.localEulerAngles.z; }
            set
            {
                Vector3 vecAngle = gameObject.transform.localEulerAngles;
                vecAngle.z = value;
                gameObject.transform.localEulerAngles = vecAngle;
            }
        }

        /// <summary>
        /// On first read the array is built from the transform in hierarchy order: a DisplayObject
        /// is added to any child that lacks one, and a child with an unset index (-1) is given its
        /// position. Later reads return the stored array, which _setChildrenDepth replaces with one
        /// sorted by index. Children added or removed afterwards show up here only after
        /// adjustDepth has run on this node again.
        /// </summary>
        public DisplayObject[] children
        {
            get {

                if (m_children == null)
                {
                    Transform tran = gameObject.transform;
                    int nNum = tran.childCount;
                    m_children = new DisplayObject[nNum];
                    for (int i = 0; i < nNum; i++)
                    {
                        GameObject goChild = tran.GetChild(i).gameObject;
                        DisplayObject child = goChild.GetComponent<DisplayObject>();
                        if (child == null)
                        {
                            child = goChild.AddComponent<DisplayObject>();
                        }
                        if (child.index < 0)
                        {
                            child.index = i;
                        }
                        m_children[i] = child;                        
                    }
                }
                return m_children;
            }
        }
        private bool m_bDisposed = false;
        public bool disposed
        {
            get { return m_bDisposed; }
        }
        /// <summary>
        /// 显示顺序
        /// </summary>
        protected int _index = -1;
        /// <summary>
        /// Sort key for this node among its siblings, lower first in adjustDepth. -1 means unset
        /// and is replaced by the hierarchy position when the parent lists its children. Writing
        /// through the property also raises the static indexIsChanged flag.
        /// </summary>
        public int index
        {
            get { return _index;}
            set 
            {
                _index = value;
                indexIsChanged = true;
            }
        }


        public virtual bool visible
        {
            get { return gameObject.activeSelf; }
            set { gameObject.SetActive(value); }
        }

        /// <summary>
        /// The setter resets local position, rotation and scale to identity and copies the new
        /// parent's layer. Setting the current parent again changes nothing. The value must be
        /// non-null, because its transform is read.
        /// </summary>
        public GameObject parent
        {
            get
            {
                if (gameObject.transform.parent == null) return null;

                return gameObject.transform.parent.gameObject;
            }
            set
            {
                Transform tran = gameObject.transform;
                if (tran.parent != value.transform)
                {
                    tran.parent = value.transform;
                    tran.localPosition = Vector3.zero;
                    tran.localRotation = Quaternion.identity;
                    tran.localScale = Vector3.one;
                    gameObject.layer = value.layer;
                }
            }
        }

        /// <summary>
        /// GetComponents also returns subclasses, so a WMovieClip and a plain DisplayObject on one
        /// GameObject trigger this too. The getters that add DisplayObject on demand do so only
        /// when none exists, which keeps to this rule.
        /// </summary>
        protected virtual void Awake()
        {
            if (gameObject.GetComponents<DisplayObject>().Length > 1)
            {
                throw new System.Exception(name + "[" + GetType() + "]" + "You should not place more than one [DisplayObject] on the same object!");
            }
        }
        /// <summary>
        /// Marks the node started and clears the disposed flag. Click forwarding is wired only
        /// here, so a clickNotifyTarget assigned after Start is not subscribed.
        /// </summary>
        protected virtual void Start()
        {
            m_bStarted = true;
            m_bDisposed = false;
            if (clickNotifyTarget != null)
            {
                addClickListener(gameObject, _clickNotifyTarget);
            }
        }

        /// <summary>
        /// The target is checked again at click time, so clearing clickNotifyTarget later silences
        /// forwarding without removing the listener.
        /// </summary>
        private void _clickNotifyTarget(GameObject go)
        {
            if (clickNotifyTarget != null)
            {
                clickNotifyTarget.onTargetClick(this);
            }
        }

        /// <summary>
        /// 点击对象所在事件
        /// </summary>
        public DisplayObject clickNotifyTarget;
        /// <summary>
        /// Empty hook; subclasses override it to receive clicks from nodes whose clickNotifyTarget
        /// points at them, with the clicked node as the argument.
        /// </summary>
        public virtual void onTargetClick(DisplayObject objTarget)
        {
        }

        /// <summary>
        /// 泛型获得子控件中的指定名称的控件
        /// </summary>
        /// <typeparam name="T">组件类型</typeparam>
        /// <param name="strName">子控件名称</param>
        /// <returns></returns>
        public T getChildComponentByName<T>(string strName) where T : Component
        {
            // Gives null, the default for a Component type, when no child has that name, and also
            // when the child has no T.
            GameObject goChild = getChildObjectByName(strName);
            if (goChild == null) return default(T);
            T t = goChild.GetComponent<T>();
            return t;
        }
        /// <summary>
        /// 根据索引获得子控件
        /// </summary>
        /// <param name="idx">索引</param>
        /// <returns></returns>
        public DisplayObject getChildAt(int idx)
        {
            // Reads the children array, so once adjustDepth has sorted it, idx is a position in
            // index order. Out-of-range values give null rather than throwing.
            if (idx < 0 || idx >= children.Length) return null;
            return children[idx];
        }
        /// <summary>
        /// 根据名称获得子控件
        /// </summary>
        /// <param name="strName">name</param>
        /// <returns></returns>
        public DisplayObject getChildByName(string strName)
        {
            // Unlike getChildComponentByName, this never returns null for an existing child: a
            // DisplayObject is attached if it is missing.
            GameObject goChild = getChildObjectByName(strName);
            if (goChild == null) return null;
            DisplayObject child = goChild.GetComponent<DisplayObject>();
            if (child == null)
            {
                child = goChild.AddComponent<DisplayObject>();
            }
            return child;
        }
        /// <summary>
        /// 获得子物体游戏对象
        /// </summary>
        /// <param name="strName"></param>
        /// <returns></returns>
        public GameObject getChildObjectByName(string strName)
        {
            // Looks the name up below this object's transform; a missing name gives null.
            Transform t = gameObject.transform.FindChild(strName);
            if (t)
            {
                return t.gameObject;
            }
            return null;
        }
        /// <summary>
        /// 将Unity游戏对象变为本封装的显示对象,最优层级为最上方
        /// </summary>
        /// <param name="goChild">需要被add的视图对象</param>
        /// <returns>被add的视图对象</returns>
        /// 
        public DisplayObject addChildGameObject(GameObject goChild)
        {
            // childCount + 1 is read before reparenting. With three children the new one gets
            // index 4 and sorts after every sibling whose index is 3 or less, so it ends up on top
            // once adjustDepth runs.
            return addChildGameObjectAt(goChild, gameObject.transform.childCount + 1);
        }
        /// <summary>
        /// 将Unity游戏对象变为本封装的显示对象,可指定层级
        /// </summary>
        /// <param name="goChild"> 需要被add的视图对象</param>
        /// <param name="idx">层级</param>
        /// <returns>被add的视图对象</returns>
        /// 
        public DisplayObject addChildGameObjectAt(GameObject goChild, int idx)
        {
            // An existing DisplayObject is reused, so Awake's one-per-object rule holds.
            DisplayObject dp = goChild.GetComponent<DisplayObject>();
            if (dp == null)
            {
                dp = goChild.AddComponent<DisplayObject>();
            }
            addChildAt(dp, idx);
            return dp;
        }

        /// <summary>
        /// 将本视图对象作为当前视图对象的子显示对象,顺序为最上方
        /// </summary>
        /// <param name="child"></param>
        public void addChild(DisplayObject child)
        {
            addChildAt(child, gameObject.transform.childCount + 1);
        }
        /// <summary>
        /// 将本视图对象作为当前视图对象的子显示对象,可以制定层级
        /// </summary>
        /// <param name="child"></param>
        /// <param name="idx"></param>
        public void addChildAt(DisplayObject child, int idx)
        {
            // Only the transform parent and the index change here; widget depths stay as they are
            // until adjustDepth is called on an ancestor.
            child.parent = gameObject;
            child.index = idx;
        }
        /// <summary>
        /// 模拟点击
        /// </summary>
        public void simulateClick()
        {
            // Invokes the onClick delegate directly, and UIEventListener.Get attaches the listener
            // component if it is absent. A click listener must already be registered, since the
            // delegate is invoked without a null check.
            UIEventListener.Get(gameObject).onClick(gameObject);
        }
        /// <summary>
        /// 添加点击侦听
        /// </summary>
        /// <param name="objTarget"></param>
        /// <param name="funCallBack"></param>
        public void addClickListener(GameObject objTarget, UIEventListener.VoidDelegate funCallBack)
        {
            // UIEventListener.Get adds the listener component when it is missing, so this works on
            // any GameObject. Adding the same delegate twice makes it fire twice.
            UIEventListener.Get(objTarget).onClick += funCallBack;
        }
        
        /// <summary>
        /// 移除点击侦听
        /// </summary>
        public void removeClickListener(GameObject objTarget, UIEventListener.VoidDelegate funCallBack)
        {
            // Uses GetComponent rather than Get, so removing from an object that never had
            // listeners attaches nothing; the press and hover removers do the same.
            UIEventListener listen = objTarget.GetComponent<UIEventListener>();
            if (listen != null)
            {
                listen.onClick -= funCallBack;
            }
        }
        /// <summary>
        /// 添加按下侦听
        /// </summary>
        /// <param name="objTarget"></param>
        /// <param name="funCallBack"></param>
        public void addPressListener(GameObject objTarget, UIEventListener.BoolDelegate funCallBack)
        {
            // NGUI passes true to onPress on press and false on release.
            UIEventListener.Get(objTarget).onPress += funCallBack;
        }
        /// <summary>
        /// 移除按下侦听
        /// </summary>
        public void removePressListener(GameObject objTarget, UIEventListener.BoolDelegate funCallBack)
        {
            UIEventListener listen = objTarget.GetComponent<UIEventListener>();
            if (listen != null)
            {
                listen.onPress -= funCallBack;
            }
        }
        /// <summary>
        /// 添加滑动侦听
        /// </summary>
        public void addHoverListener(GameObject objTarget, UIEventListener.BoolDelegate funCallBack)
        {
            // NGUI passes true to onHover when the pointer enters and false when it leaves.
            UIEventListener.Get(objTarget).onHover += funCallBack;
        }
        /// <summary>
        /// 移除滑动侦听
        /// </summary>
        /// <param name="objTarget"></param>
        /// <param name="funCallBack"></param>
        public void removeHoverListener(GameObject objTarget, UIEventListener.BoolDelegate funCallBack)
        {
            UIEventListener listen = objTarget.GetComponent<UIEventListener>();
            if (listen != null)
            {
                listen.onHover -= funCallBack;
            }
        }



        /// <summary>
        /// Shared by all instances: any write to the index property sets it true. adjustDepth
        /// writes _index directly and leaves it as it is.
        /// </summary>
        public static bool indexIsChanged = false;
        /// <summary>
        /// 这些子集必须保证是已经被排好顺序的
        /// </summary>
        private DisplayObject[] m_children = null;
        /// <summary>
        /// 调整自身和孩子的深度
        /// </summary>
        /// <returns></returns>
        public virtual int adjustDepth(int dp, int idx, Dictionary<int, List<DisplayObject>> standalones = null)
        {
            // Stores the sorted position the parent assigned (0..n-1) in place of the original
            // key, so later sorts work on consecutive values.
            _index = idx;

            // Standalone nodes get no depth here and use up no number. They are only appended to
            // the list under their standaloneDepth key, which is created on first use, and their
            // children are still numbered in the main sequence below.
            if (standalones != null && standaloneDepth > 0)
            {
                List<DisplayObject> standChildren = null;
                standalones.TryGetValue(standaloneDepth, out standChildren);
                if (standChildren == null)
                {
                    standChildren = new List<DisplayObject>();
                    standalones.Add(standaloneDepth, standChildren);
                }
                standChildren.Add(this);
            }
            else
            {
                _setDepth(dp);
                dp++;
            }

            // Example: root.adjustDepth(0, 0) with children A (holding two leaves) and B gives
            // root 0, A 1, A's leaves 2 and 3, and B 4. It returns 5 as the next free depth.
            return _setChildrenDepth(dp, standalones);
        }

        /// <summary>
        /// Numbers the children depth first. They are listed from the transform, sorted by index,
        /// and each recurses with the running counter, so every subtree takes a contiguous block of
        /// depths.
        /// </summary>
        protected int _setChildrenDepth(int dp, Dictionary<int, List<DisplayObject>> standalones)
        {
            Transform tran = gameObject.transform;
            int nNum = tran.childCount;
            if (nNum > 0)
            {
                DisplayObject[] arDp = new DisplayObject[nNum];
                for (int i = 0; i < nNum; i++)
                {
                    GameObject goChild = tran.GetChild(i).gameObject;
                    DisplayObject child = goChild.GetComponent<DisplayObject>();
                    if (child == null)
                    {
                        child = goChild.AddComponent<DisplayObject>();
                    }
                    // Children never given an index (-1) take their hierarchy position, so without
                    // explicit indices the sort keeps hierarchy order.
                    if (child.index < 0)
                    {
                        child.index = i;
                    }
                    arDp[i] = child;
                }
                if (nNum > 1)
                {
                    // CompareTo orders by ascending index. Array.Sort is not stable, so children
                    // with equal indices may come out in either order.
                    Array.Sort(arDp);
                }
                for (int i = 0; i < nNum; i++)
                {
                    DisplayObject child = arDp[i];
                    int idx = dp;
                    // Each child returns the next free depth, which is passed on to the next
                    // sibling.
                    dp = child.adjustDepth(dp, i, standalones);
                }
                // Replaces the cached array with the sorted one, so children and getChildAt follow
                // the new order.
                m_children = arDp;
            }
            return dp;
        }
        /// <summary>
        /// 调整自身和孩子的深度,有standalone
        /// </summary>
        /// <returns></returns>
        public virtual int adjustDepthWithStandalone(int dp)
        {
            // Sets only this object's depth, leaves its children untouched, and returns dp + 1.
            _setDepth(dp);
            dp++;
            return dp;
        }
        /// <summary>
        /// 只给本物体并没有考虑子物体
        /// </summary>
        /// <param name="dp"></param>
        protected void _setDepth(int dp)
        {
            // A widget takes precedence, and only an object without a UIWidget falls back to its
            // UIPanel. With neither, nothing is set, but adjustDepth still counts the number as
            // used.
            UIWidget widget = gameObject.GetComponent<UIWidget>();
            if (widget != null)
            {
                widget.depth = dp;
            }
            else
            {
                UIPanel panel = gameObject.GetComponent<UIPanel>();
                if (panel)
                {
                        panel.depth = dp;
                }
            }
        }
        /// <summary>
        /// 获得对象真实的深度(子物体必须跳过,由父物体设置)
        /// </summary>
        /// <returns></returns>
        private int _getRealDepth(GameObject go)
        {
            // Same order as _setDepth: the widget depth, else the panel depth, else 0. A result of
            // 0 can therefore also mean the object has neither.
            UIWidget widget = go.GetComponent<UIWidget>();
            if (widget != null)
            {
                return widget.depth;
            }
            UIPanel panel = go.GetComponent<UIPanel>();
            if (panel != null)
            {
                return panel.depth;
            }
            return 0;
        }
        /// <summary>
        /// 实时获得真实的深度
        /// </summary>
        public int getRealDepth()
        {
            return _getRealDepth(gameObject);
        }
        /// <summary>
        /// obj must be a DisplayObject, or the cast throws. The live index values are compared in
        /// ascending order, so the lower index sorts first.
        /// </summary>
        public int CompareTo(object obj)
        {
            DisplayObject dp = (DisplayObject)obj;
            if (dp.index > _index)
            {
                return -1;
            }
            else if (dp.index == _index)
            {
                return 0;
            }
            return 1;
        }
        protected virtual void OnDestroy()
        {
            // A Destroy from outside still runs dispose, so subclass cleanup runs whichever way
            // the object goes.
            if (!m_bDisposed) dispose();
        }

        /// <summary>
        /// Only local positions are summed, this object's own included; rotation and scale are
        /// ignored. Example: this object at (10, 5) under a parent at (100, 0) whose own parent
        /// holds UIRoot gives localToRoot(1, 1) = (111, 6).
        /// </summary>
        public Vector2 localToRoot(float tx, float ty)
        {
            Vector2 v2 = new Vector2(tx, ty);
            return _addParentPos(v2, this);
        }

        private Vector2 _addParentPos(Vector2 v2, DisplayObject dp)
        {
            // The walk stops at the UIRoot object without adding its position. It also stops at
            // the first ancestor with no DisplayObject, and that ancestor's position and those
            // above it are left out.
            if (dp == null
                || dp.GetComponent<UIRoot>() != null) return v2;
            v2.x += dp.x;
            v2.y += dp.y;
            if (dp.parent != null)
            {
                v2 = _addParentPos(v2, dp.parent.GetComponent<DisplayObject>());
            }
            return v2;
        }

        /// <summary>
        /// Exact inverse of localToRoot along the same chain: with the example above,
        /// rootToLocal(111, 6) gives (1, 1).
        /// </summary>
        public Vector2 rootToLocal(float tx, float ty)
        {
            Vector2 v2 = new Vector2(tx, ty);
            return _reduceParentPos(v2, this);
        }

        private Vector2 _reduceParentPos(Vector2 v2, DisplayObject dp)
        {
            if (dp == null
                || dp.GetComponent<UIRoot>() != null) return v2;
            v2.x -= dp.x;
            v2.y -= dp.y;
            if (dp.parent != null)
            {
                v2 = _reduceParentPos(v2, dp.parent.GetComponent<DisplayObject>());
            }
            return v2;
        }
        public virtual void dispose()
        {
            // The flag is set before the destroy request, so when Unity later calls OnDestroy on
            // this object, dispose is not run a second time.
            m_bDisposed = true;

            GameObject.DestroyObject(gameObject);
        }
    }
}
