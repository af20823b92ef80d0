/*
 * A pop-up panel layer with one lazily created instance. The constructor only succeeds while
 * Instance has m_bBuildabled set, and throws otherwise. It uses the base WLayer container
 * unchanged.
 */
using System;
using teltabex.mvc;


namespace teltabex.assistants.ui.layers
{
	/// <summary>
	/// 弹出式面板层
	/// </summary>
    public class PopLayer : WLayer
    {
        private static PopLayer m_instance;
        private static Boolean m_bBuildabled;
		
        public PopLayer():base("PopLayer")
        {        	
            if (m_bBuildabled)
            {
				m_instance = this;
            }
            else
            {
                throw new Exception("PopLayer是单例模式，请使用PopLayer.Instance获取该实例！");
            }
        }
        public static PopLayer Instance 
		{
			get
			{
				if (m_instance == null) 
				{
					m_bBuildabled = true;
					m_instance = new PopLayer ();
					m_bBuildabled = false;
				}
				return m_instance;
			}
		}

    }
}
