/*
 * The top layer, built once on first access to Instance. Constructing it outside Instance throws
 * because m_bBuildabled is false there. It uses the base WLayer container unchanged.
 */
using System;
using teltabex.mvc;


namespace teltabex.assistants.ui.layers
{
	/// <summary>
	/// 顶层
	/// </summary>
    public class TopLayer : WLayer
    {
        private static TopLayer m_instance;
        private static Boolean m_bBuildabled;
		
        public TopLayer():base("TopLayer")
        {        	
            if (m_bBuildabled)
            {
				m_instance = this;
            }
            else
            {
                throw new Exception("TopLayer是单例模式，请使用TopLayer.Instance获取该实例！");
            }
        }
        public static TopLayer Instance 
		{
			get
			{
				if (m_instance == null) 
				{
					m_bBuildabled = true;
					m_instance = new TopLayer ();
					m_bBuildabled = false;
				}
				return m_instance;
			}
		}

    }
}
