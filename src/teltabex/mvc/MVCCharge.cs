/*
 * Holds the framework's shared registries: modules and models keyed by runtime type, views keyed
 * by prefab name, custom singletons keyed by type, and the list of running commands. Modules and
 * models add themselves from their own constructors, so the fetch methods only construct a missing
 * instance and let the new object register itself. Views are loaded and cached here by fetchView.
 * Each piece calls back into a remove method from its own dispose, which allows the same type or
 * prefab to be created again. Commands are tracked from sendCommand until their execute reaches
 * deleteCommand.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace teltabex.mvc
{
    /// <summary>
    /// WMVC游戏框架，整个框架的配置。使用UNITY和C#实现。
    /// </summary>
    public sealed class MVCCharge
    {
		/// <summary>
		/// Resource folder prefix that fetchView puts before a prefab name. For example, "ui/" plus
		/// "Bag" loads the Resources path "ui/Bag".
		/// </summary>
		public String uiDir = "ui/";
        private List<WCommand> m_listCmds;
        private Dictionary<Type, WModel> m_dicModel;
        private Dictionary<Type, WModule> m_dicModule;
        private Dictionary<Type, IWSingleton> m_dicCustomSingleton;
		private Dictionary<String,WView> m_dicView;
        
        private static MVCCharge m_instance;

        /// <summary>
        /// Set only while the Instance getter runs the constructor, so any other new MVCCharge()
        /// sees false and throws.
        /// </summary>
        private static Boolean m_bBuildabled = false;

        public MVCCharge()
        {
            if (m_bBuildabled)
            {
                m_instance = this;
                _init();
            }
            else {
                throw new Exception("MVCCharge是单例模式，请使用MVCCharge.Instance获取该实例！");
            }
        }

        public static MVCCharge Instance
        {
            get
            {
                // Builds the instance lazily on first access. It is built again after dispose has
                // cleared it, with empty registries.
                if (m_instance == null) {
                    m_bBuildabled = true;
                    m_instance = new MVCCharge();
                    m_bBuildabled = false;
                }
                return m_instance;
            }
        }

        private void _init() {
            m_listCmds = new List<WCommand>();
            m_dicView = new Dictionary<string, WView>();
            m_dicModel = new Dictionary<Type, WModel>();
            m_dicModule = new Dictionary<Type, WModule>();
            m_dicCustomSingleton = new Dictionary<Type, IWSingleton>();
        }

        #region 模块
        public TMD fetchModule<TMD>() where TMD : WModule, new() {
            Type type = typeof(TMD);
            WModule module = null;
            m_dicModule.TryGetValue(type, out module);
            // Nothing is registered for TMD, so new TMD() runs the WModule constructor, which adds
            // the module to m_dicModule. Later calls then return this same object.
            if (module == null) {
                module = new TMD();
            }
            return (TMD)module;
        }

        public WModule fetchModule(String className) {
            // The name is resolved with Type.GetType, so it must be namespace-qualified, or
            // assembly-qualified for another assembly. The created object registers itself through
            // its constructor, as in the generic overload.
            Type type = Type.GetType(className);
            WModule module ;
            m_dicModule.TryGetValue(type, out module);
            if (module == null)
            {
                System.Object obj = type.Assembly.CreateInstance(className);
                module = (WModule)obj;
            }
            return module;
        }

        internal void addModule(WModule wm)
        {
            Type type = wm.GetType();
            // Keeps one instance per runtime type. A second construction of the same module class
            // throws here, from inside that constructor.
            if (m_dicModule.ContainsKey(type))
            {
                throw new Exception("类型为" + type + "的模块已经存在，不可以重复构造！");
            }
            m_dicModule.Add(type, wm);
        }

        /// <summary>
        /// Only forwards to the module's dispose, whose base version calls removeModule.
        /// </summary>
        public void disposeModule(WModule md)
        {
            md.dispose();
        }

        internal void removeModule(WModule md)
        {
            Type type = md.GetType();
            m_dicModule.Remove(type);
        }
        #endregion

        #region 数据模型
        public T fetchModel<T>() where T : WModel, new()
        {
            Type type = typeof(T);
            WModel model;
            m_dicModel.TryGetValue(type, out model);
            // Works like fetchModule: constructing the model registers it through the WModel
            // constructor.
            if (model == null)
            {
                model = new T();
            }
            return (T)model;
        }

        public WModel fetchModel(String className)
        {
            Type type = Type.GetType(className);
            WModel model;
            m_dicModel.TryGetValue(type, out model);
            if (model == null)
            {
                System.Object obj = type.Assembly.CreateInstance(className);
                model = (WModel)obj;
            }
            return model;
        }

        internal void addModel(WModel wm)
        {
            Type type = wm.GetType();
            // Throws on a duplicate model type, so a model type has at most one live instance
            // until dispose removes it.
            if (m_dicModel.ContainsKey(type))
            {
                throw new Exception("类型为" + type + "的数据模型已经存在，不可以重复构造！");
            }
            m_dicModel.Add(type, wm);
        }

        /// <summary>
        /// Matches on the exact type T only. A registered subclass of T does not count.
        /// </summary>
        public Boolean hasModel<T>() {
            Type type = typeof(T);
            return m_dicModel.ContainsKey(type);
        }

        public void disposeModel(WModel md)
        {
            md.dispose();
        }

        internal void removeModel(WModel md)
        {
            Type type = md.GetType();
            m_dicModel.Remove(type);
        }
        #endregion

        #region 显示对象
		
        public Boolean hasView(String strPrefabName) {
			return m_dicView.ContainsKey(strPrefabName);
		}

        public WView fetchView(String strPrefabName)
        {
			DateTime timeBegin = DateTime.Now;
            WView view;
			m_dicView.TryGetValue(strPrefabName,out view);
			// On the first request for this prefab, loads it from Resources under uiDir,
			// instantiates it and caches the WView found on its root. Later calls return the
			// cached view until removeView drops it.
			if (view == null) {
				GameObject uiPrefab = (GameObject)Resources.Load(uiDir + strPrefabName);
                GameObject uiObj = (GameObject)MonoBehaviour.Instantiate(uiPrefab);
				view = uiObj.GetComponent<WView>();
				view.prefabName = strPrefabName;
				m_dicView.Add(strPrefabName,view);
			}
			DateTime timeEnd = DateTime.Now;
            return view;
        }

		internal void removeView(WView wView) {
			// Unloads unused assets only when a registered view was actually removed.
			if (m_dicView.ContainsKey(wView.prefabName)) {
				m_dicView.Remove(wView.prefabName);
				Resources.UnloadUnusedAssets();
			}
		}

		public void disposeView(String strPrefabName) {
			WView wView;
			m_dicView.TryGetValue(strPrefabName,out wView);
			// This is a Unity object truth test: a missing entry or a destroyed component both
			// skip dispose. WView.dispose then calls removeView itself.
			if (wView) {
				wView.dispose();
			}
		}

		#endregion

        #region 控制器
        public void sendCommand<T>(System.Object objParam) where T : WCommand, new()
        {
            // Each send creates a fresh command, which stays in m_listCmds until deleteCommand.
            // The base WCommand.execute calls deleteCommand, so an override that skips
            // base.execute leaves the command in the list.
            WCommand cmd = new T();
            m_listCmds.Add(cmd);
            cmd.execute(objParam);
        }

        public void deleteCommand(WCommand cmd) {
            m_listCmds.Remove(cmd);
        }
        #endregion

        #region 自定义单例
        public void registerCustomSingleton(IWSingleton sng) {
            // Views, models and modules have their own registries, so they are refused here.
            // Because WComponent implements IWSingleton, every WView subclass is stopped by the
            // first check.
            if (sng is WView) {
                throw new Exception("不可以注册WView类型的单例对象！");
            }
            if (sng is WModel) {
                throw new Exception("不可以注册WModel类型的单例对象！");
            }
            if (sng is WModule) {
                throw new Exception("不可以注册WModule类型的单例对象！");
            }
            Type type = sng.GetType();
            // Keyed by runtime type, so there is one custom singleton per concrete class.
            if (m_dicCustomSingleton.ContainsKey(type)) {
                throw new Exception("重复注册自定义单例对象，[" + type + "]类型的自定义单例已经存在！");
            }
            m_dicCustomSingleton.Add(type, sng);
        }

        public Boolean hasCustomSingleton<T>() where T : IWSingleton
        {
            // Uses an exact-type lookup: T must be the registered object's concrete class, not a
            // base class or the interface.
            return m_dicCustomSingleton.ContainsKey(typeof(T));
        }

        public Boolean isCustomSingleton(IWSingleton sng)
        {
            // Searches by value, so it is true only for this very object.
            return m_dicCustomSingleton.ContainsValue(sng);
        }

        public T fetchCustomSingleton<T>()  where T : IWSingleton
        {
            IWSingleton sgt = null;
            m_dicCustomSingleton.TryGetValue(typeof(T),out sgt);
            // If the type is missing, sgt stays null and the null is returned cast to T.
            return  (T)sgt;
        }

        public void removeCustomSingleton(IWSingleton sng)
        {
            // Removes by type, so it drops whatever object is registered for that class, even if
            // that object isn't sng.
            Type type = sng.GetType();
            if (m_dicCustomSingleton.ContainsKey(type))
            {
                m_dicCustomSingleton.Remove(type);
            }
        }
        #endregion
        /// <summary>
        /// Drops the registries and the static instance, so the next Instance access constructs a
        /// fresh MVCCharge. Objects already registered are not disposed here.
        /// </summary>
        public void dispose() {
            m_dicView = null;
            m_dicModel = null;
            m_dicModule = null;
            m_dicCustomSingleton = null;
            m_instance = null;
        }
    }
}
