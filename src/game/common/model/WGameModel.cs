/*
 * Base model that gives game models the shared socket service, for sending messages and for adding
 * or removing per-message callbacks.
 */
using game.service.socket;
using teltabex.mvc;

namespace game.common.model
{
	//GameModel，应该加入游戏相关的接口
	public class WGameModel : WModel
	{
		public WGameModel ()
		{

		}

		protected SocketSevice _socketSevice;

		protected override void _initModel ()
		{
			// Cached before base initialisation; every socket method below relies on this having
			// run.
			_socketSevice = SocketSevice.Instance;
			base._initModel ();
		}

		/**
		 * 游戏发给服务器的消息
		 * @param cmd 消息号
		 * @param objData proto对象
		 * 
		 */		
		public void sendSocket(int cmd,object objData)
		{
			_socketSevice.send (cmd,objData);
		}

		/**
		 * 游戏接收服务器返回的消息
		 * @param cmd
		 * @param fun 消息到达时调用的回调方法
		 * 
		 */		
		public void addSocketCallBack(int cmd,SocketSevice.SocketCallBackDelegate fun)
		{
			_socketSevice.addCallBack (cmd,fun);
		}
		
		public void removeSocketCallBack(int cmd,SocketSevice.SocketCallBackDelegate fun)
		{
			_socketSevice.removeCallBack (cmd,fun);
		}
	}
}
