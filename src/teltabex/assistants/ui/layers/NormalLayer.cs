/*
 * The layer for regular interface screens, built once on first access to Instance. The constructor
 * throws unless Instance has set m_bBuildabled. It has a plain WLayer container with a UIWidget
 * and no panel.
 */
using System;
using teltabex.mvc;


namespace teltabex.assistants.ui.layers
{
    /// <summary>
    /// 界面层（UI及游戏内界面）
	/// </summary>
    public class NormalLayer : WLayer
    {
        private static NormalLayer m_instance;
        private static Boolean m_bBuildabled;

        public NormalLayer():base("NormalLayer")
        {
            if (m_bBuildabled)
            {
				m_instance = this;
            }
            else
            {
                throw new Exception("NormalLayer是单例模式，请使用NormalLayer.Instance获取该实例！");
            }
        }
        public static NormalLayer Instance 
		{
			get
			{
				if (m_instance == null) 
				{
					m_bBuildabled = true;
					m_instance = new NormalLayer ();
					m_bBuildabled = false;
				}
				return m_instance;
			}
		}
    }
}
