/*
 * A message box layer with a lazily created single instance. Instance sets m_bBuildabled around
 * its constructor call, so constructing one anywhere else throws. It adds no setup beyond WLayer's
 * default UIWidget container.
 */
using System;
using teltabex.mvc;


namespace teltabex.assistants.ui.layers
{
    /// <summary>
    /// 消息框层
	/// </summary>
    public class MsgBoxLayer : WLayer
    {
        private static MsgBoxLayer m_instance;
        private static Boolean m_bBuildabled;

        public MsgBoxLayer():base("MsgBoxLayer")
        {        	
            if (m_bBuildabled)
            {
				m_instance = this;
            }
            else
            {
                throw new Exception("MsgBoxLayer是单例模式，请使用MsgBoxLayer.Instance获取该实例！");
            }
        }
        public static MsgBoxLayer Instance 
		{
			get
			{
				if (m_instance == null) 
				{
					m_bBuildabled = true;
					m_instance = new MsgBoxLayer ();
					m_bBuildabled = false;
				}
				return m_instance;
			}
		}

    }
}
