/*
 * Chat panel that shows either world (chatType 0) or sociaty (chatType 1) messages in chatList.
 * The worldType toggle switches between them. New messages arrive through a binding on ChatModel's
 * currentMessage, and typed text is sent through ChatModel. Start fetches the model and registers
 * that binding, and dispose later removes it.
 */
using UnityEngine;

using teltabex.mvc;
using teltabex.display;
using teltabex.vo;
using teltabex.commands;
using teltabex.assistants.ui;
using teltabex.assistants.ui.layers;
using game.modules.chat.models;
using game.service.data;
using Games.Scripts.game.modules.chat.commands;


namespace game.modules.chat.views
{
    public class ChatWindow : WWindow
    {
        public UITextList chatList;
		public UIInput txtInput;
        public UIToggle worldType;
        /// <summary>
        /// 0 while the worldType toggle is on and 1 otherwise; this is also the TalkType filter in
        /// _onSyncMessage and the parameter sent with messages and with the role window.
        /// </summary>
        private int chatType = 0;
        private ChatModel chatModel = null;
        public ChatWindow():base()
        {
           
        }

        protected override void _addToDisplay()
        {
            TopLayer.Instance.add(this);
        }

        protected override void Start()
        {
            base.Start();
            chatModel = mvcCharge.fetchModel<ChatModel>();
            chatModel.addDataBinding(_onSyncMessage, "currentMessage");
            EventDelegate.Add(worldType.onChange, onTypeChange);
        }

        public void onTypeChange()
        {
            if (worldType.value == true)
            {
                chatType = 0;
            }
            else
            {
                chatType = 1;
            }
            // Replaces the visible lines with the stored history of the newly chosen channel.
            FullMessage();
        }

        public override void show(object param = null)
        {
            base.show(param);
            this.sendCommand<ChatNewMessageCommand>(false);
        }

        public override void onTargetClick(DisplayObject objTarget)
        {
            base.onTargetClick(objTarget);
            // Clicks are routed by the clicked object's name, so renaming bnSend or spListBG in
            // the UI silently drops these cases.
            switch (objTarget.name)
            {
                case "bnSend":
                    sendMessage();
                    break;
                case "spListBG":
                    showActiveRoleWindow();
                    break;
            }
        }

        private void showActiveRoleWindow()
        {
            // chatType becomes the window parameter, matching the 0/1 switch in
            // ChatActiveRoleWindow.show.
            this.sendCommand<OpenWindowCommand>(new WindowVO("ChatRoleWindow", chatType));
        }

		public void sendMessage(){
            // Empty input is refused with a popup prompt, and nothing is sent.
            if (txtInput.value == string.Empty)
            {
				PopUpTextManager.getInstance().add("请输入内容");
                 
                return;
            }
			chatModel.requestSendMessage(txtInput.value,chatType);
			txtInput.value = string.Empty;
        }

        private void _onSyncMessage(object objData)
        {
            // Messages for the other channel are skipped here and only appear later if FullMessage
            // replays them from the model's lists.
            if(chatModel.currentMessage.TalkType == chatType)
            {
                _addMessage(chatModel.currentMessage);
            }     
        }

        private void _addMessage(MsgWorldTalkMsgResult message)
        {
            // CharacterId 0 gets the FF0000 NGUI color tag on the nickname and any other id gets
            // 66FFFF; [-] closes the tag before the message text.
            if (message.CharacterId == 0)
            {
                chatList.Add(string.Format("[FF0000]{0}[-]：{1}", message.NickName,message.TalkMsg));
            }
            else
            {
                chatList.Add(string.Format("[66FFFF]{0}[-]：{1}", message.NickName, message.TalkMsg));
            }

        }

        private void FullMessage()
        {
            // A null list for the chosen channel leaves the current lines in place instead of
            // clearing them.
            if (chatType == 0)
            {
                if (chatModel.worldMsgList != null)
                {
                    chatList.Clear();
                    foreach (MsgWorldTalkMsgResult item in chatModel.worldMsgList)
                    {
                        _addMessage(item);
                    }
                }
            }
            else
            {
                if (chatModel.sociatyMsgList != null)
                {
                    chatList.Clear();
                    foreach (MsgWorldTalkMsgResult item in chatModel.sociatyMsgList)
                    {
                        _addMessage(item);
                    }
                }
            }
        }

        public override void dispose()
        {
            // The binding is removed before chatModel is nulled, because removal goes through the
            // model.
            chatModel.removeDataBinding(_onSyncMessage, "currentMessage");
            chatModel = null;
            base.dispose();
        }
    }
}
