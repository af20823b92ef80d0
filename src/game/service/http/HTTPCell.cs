using UnityEngine;
using teltabex.assistants.manager;
using game.common.service.data;

namespace game.service.http
{
	public sealed class HTTPCell : ICommunicationCell
	{
		/** 回调 */
		private HTTPSevice.HTTPCallBackDelegate m_funCallBack;
		/** 请求地址 */
		private string m_url;
		/** 发送请求携带的信息包 */
		private WWWForm m_wwwForm;
		/** 加载类型 */
		private string m_loadingType;
		/** 返回数据类型 */
		private HTTPSevice.DataType m_dataType;
		
        public HTTPCell(string cmd, object param, HTTPSevice.DataType dataType, HTTPSevice.HTTPCallBackDelegate callBack, string url, string loading)
		{
            m_loadingType = loading;
            m_funCallBack = callBack;
            m_url = url;

			// 如果 cmd 不为空，则验证为 banngle 样式的请求；否则，应该是请求 globalData 的 json。
			if (cmd != null)
			{
                m_wwwForm = new WWWForm();
				HTTPRequestVO vo = new HTTPRequestVO();
				vo.command = cmd;
				vo.data = param;
				// The form carries one field named data, holding the JSON text of the command and
				// parameter.
				string strData = WJson.jsonEncode(vo);
                m_wwwForm.AddField("data", strData);
			}
			this.m_dataType = dataType;
			_request();
		}

        public string loadingType
        {
            get { return m_loadingType; }
        }
		private void _request()
		{
			WWW www;
            if (m_wwwForm == null)
            {
                // fetch global config.
                www = new WWW(m_url);
            }
            else
            {
			    www = new WWW(m_url, m_wwwForm);
            }
			// The WWW instance is the parameter passed to _checkLoading on each frame.
			EnterFrame.Instance.add(_checkLoading, www);
		}
		///loading http请求进度检查
		private void _checkLoading(object objParam)
		{
			WWW www = objParam as WWW;
			if (www.isDone) 
			{
				// Deregistering before decoding means the reply is handled only once.
				EnterFrame.Instance.remove(_checkLoading);
				if (www.error == null) 
				{
					object data;
					switch (this.m_dataType)
					{
                        case HTTPSevice.DataType.JSON:
							data = WJson.jsonDecode(www.text);
							break;
						case HTTPSevice.DataType.BIN:
							// get raw web data.
							data = www.bytes;
							break;
						default:
							data = www.text;
							break;
					}
					if (m_funCallBack != null)
					{
						m_funCallBack(data);
					}
					// After the callback runs, the service removes and disposes this cell.
					HTTPSevice.Instance.onUrlCallBack(this);
				}else{
                    // On an error the cell stays registered with the service, so a later retry can
                    // reuse it.
                    HTTPSevice.Instance.onError(this);
				}
			}
            
		}

        public void retry()
        {
            _request();
        }
        public void dispose()
        {
            m_funCallBack = null;
            m_wwwForm = null;
        }
	}
}
