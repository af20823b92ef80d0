/*
 * Opens the window described by a WindowVO. An existing view is shown at once. Otherwise a
 * "waiting" loading overlay is requested, and showing happens after a timeout of 35. In both cases
 * the loading overlay is cleared with null before show, and base execute runs after the window is
 * shown.
 */
using System;
using game.common.commands;
using teltabex.assistant.manager;
using teltabex.vo;
using teltabex.mvc;

namespace teltabex.commands
{
	public class OpenWindowCommand:WCommand
	{
		public OpenWindowCommand ()
		{
		}
		public override void execute (object param)
		{
			WindowVO vo= (WindowVO)param;
			if (mvcCharge.hasView (vo.prefabName))
			{
				_showWind (vo);
				base.execute (param);
			} 
			else
			{
				//显示loading
				LoadingVO lvo=new LoadingVO(loadingRate:1,dataRate:100,type:vo.prefabName,sender:"OpenWindowCommand",typeShow:"waiting");
				sendCommand<ShowLoadingCommand> (lvo);
				WTimerManager.Instance.addTimeout(_exe,35,vo);
			}
		}
		private void _exe(Object para)
		{
			_showWind ((WindowVO)para);
			base.execute (para);
		}
		private void _showWind(WindowVO vo)
		{
			WWindow win=(WWindow)mvcCharge.fetchView (vo.prefabName);
			sendCommand<ShowLoadingCommand> (null);
			win.show (vo.param);
		}
	}
}
