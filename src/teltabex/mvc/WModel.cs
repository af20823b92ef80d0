/*
 * A data model that registers itself in MVCCharge from its constructor, one instance per concrete
 * type, and pushes property values to bound callbacks. Callers subscribe by field or property name
 * with addDataBinding. updateBinding reads the current value by reflection and calls each callback
 * bound to that name. dispose clears the bindings and unregisters the model, so the type can be
 * constructed again.
 */
using System.Collections.Generic;
using System.Reflection;

namespace teltabex.mvc
{
    public class WModel
    {
		public delegate void BindingDataDelegate(System.Object objData);

        private System.Type m_thisType;

		private Dictionary<System.String, List<BindingDataDelegate>> m_dicDataBinding = new Dictionary<System.String, List<BindingDataDelegate>>();

        public WModel()
        {
            m_thisType = this.GetType();
            // Registration happens before _initModel and before the subclass constructor body, and
            // a duplicate type throws here. C# runs subclass field initializers before this base
            // constructor, so _initModel sees them but not assignments made in the constructor
            // body.
            MVCCharge.Instance.addModel(this);
            _initModel();
        }

        public MVCCharge mvcCharge
        {
            get
            {
                return MVCCharge.Instance;
            }
        }

        protected virtual void _initModel() { 
        }

        public void addDataBinding(BindingDataDelegate callBack, System.String propertyName)
        {
            List<BindingDataDelegate> list = null;
            if (m_dicDataBinding.ContainsKey(propertyName))
            {
                list = m_dicDataBinding[propertyName];
            }
            else
            {
                list = new List<BindingDataDelegate>();
                m_dicDataBinding.Add(propertyName,list);
            }
            // There is no duplicate check, so a callback added twice is called twice on each
            // update.
            list.Add(callBack);
        }
  
        internal void updateBinding(System.String propertyName)
        {
            // Names with no bindings skip reflection entirely. Otherwise the list is copied, so
            // callbacks may add or remove bindings while it is being walked.
            if (m_dicDataBinding.ContainsKey(propertyName)) {
                System.Object value = _getPropertyValue(propertyName);
				List<BindingDataDelegate> list = new List<BindingDataDelegate>(m_dicDataBinding[propertyName]);
				foreach (BindingDataDelegate bdd in list)
                {
                    bdd(value);
                }
            }
        }

        /**
         * 移除外部数据对本数据模型的绑定，移除后，数据模型属性改变时，外部数据将无法再得到自己作用于自身模型的通知。
         * 删除其中一个元素，不影响其他外部数据的绑定。
         * 本方法由外部数据主动调用，经常用于外部界面dispose时，其属性不需要再获得更新通知。
         * 为什么要提供剥离绑定的方法，因为WView是可以重用，而WView会根据情况绑定数据模型的内容，如果不剥离的话，数据模型还是会调用已经disposed的外部数据。
         * 为什么不考虑使用有弱引用的字典呢？代码关系复杂，使用容易内存泄漏。最好WView的生命周期更受控制。
         * */
		public void removeDataBinding(BindingDataDelegate callBack, System.String propertyName)
        {
            List<BindingDataDelegate> list = null;
            if (m_dicDataBinding.ContainsKey(propertyName))
            {
                list = m_dicDataBinding[propertyName];
                // List.Remove drops only the first occurrence of a callback that was added more
                // than once.
                if (list.Contains(callBack))
                    list.Remove(callBack);
            }
        }

        private System.Object _getPropertyValue(System.String strName)
        {
            System.Object value = null;
            // Looks up a public instance field first, then a public property with the same name.
            FieldInfo field = m_thisType.GetField(strName);
            if (field != null)
            {
                value = field.GetValue(this);
            }
            else
            {
                value = GetType().GetProperty(strName).GetValue(this, null);
            }
            return value;
        }

        public void sendCommand<T>(System.Object objParam) where T : WCommand, new()
        {
            MVCCharge.Instance.sendCommand<T>(objParam);
        }

        public virtual void dispose()
        {
            m_dicDataBinding.Clear();
            m_dicDataBinding = null;
            mvcCharge.removeModel(this);
        }
    }
}
