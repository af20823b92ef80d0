/*
 * Command that forwards a LoadingVO to the loading layer; a null parameter means the loading
 * display should close.
 */
using teltabex.mvc;
using teltabex.vo;
using teltabex.assistants.ui.layers;

namespace game.common.commands
{
	public class ShowLoadingCommand : WCommand
	{
        public override void execute(object param)
        {
            if (param == null)
            {
                NGUIDebug.Log("关闭loading");
            }
            else
            {
                NGUIDebug.Log("显示loading:" + (((LoadingVO)param).url));
            }
            // Null is passed on as well, for the close case; a non-null parameter that isn't a
            // LoadingVO fails the cast.
            LoadingLayer.Instance.showLoading((LoadingVO)param);
            base.execute(param);
        }
    }
}
