/*
 * Drives the new-chat indicator on the main top bar from a boolean command parameter. True lights
 * it only while no "ChatWindow" view is open, and false always clears it.
 */
using teltabex.mvc;

namespace Games.Scripts.game.modules.chat.commands
{
    public class ChatNewMessageCommand : WCommand
    {
        public ChatNewMessageCommand()
            : base() { }

        public override void execute(object param)
        {
            global::game.modules.mainModule.views.MainTopBarView topLayerView = mvcCharge.fetchCustomSingleton<global::game.modules.mainModule.views.MainTopBarView>();
            // The parameter must be a boxed bool, because the unboxing cast throws for null or any
            // other type.
            if ((bool)param)
            {
                if (!mvcCharge.hasView("ChatWindow")) //聊天框存在就不更改状态
                    topLayerView.showChatNew(true);
            }
            else
            {
                topLayerView.showChatNew(false);
            }
            base.execute(param);
        }
    }
}
