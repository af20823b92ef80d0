/*
 * A tip layer with one lazily created instance. Instance flips m_bBuildabled around the
 * constructor call, so any other construction throws. It uses the base WLayer container unchanged.
 */
using System;
using teltabex.mvc;


namespace teltabex.assistants.ui.layers
{
    /// <summary>
    /// 提示层
	/// </summary>
    public class TipLayer : WLayer
    {
        private static TipLayer m_instance;
        private static Boolean m_bBuildabled;

        public TipLayer():base("TipLayer")
        {        	
            if (m_bBuildabled)
            {
				m_instance = this;
            }
            else
            {
                throw new Exception("TipLayer是单例模式，请使用TipLayer.Instance获取该实例！");
            }
        }
        public static TipLayer Instance 
		{
			get
			{
				if (m_instance == null) 
				{
					m_bBuildabled = true;
					m_instance = new TipLayer ();
					m_bBuildabled = false;
				}
				return m_instance;
			}
		}

    }
}
