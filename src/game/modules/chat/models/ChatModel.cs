/*
 * Holds chat state driven by two socket commands. Command 3030 sends a player's message and shows
 * failures as pop-up text, and command 3031 delivers each incoming chat message. Incoming messages
 * are split by TalkType, 0 or otherwise, into a 20-message history and a queue of distinct recent
 * speakers. Messages with CharacterId 0 go to a separate notice queue instead of the speaker
 * queue. Every arrival updates the "currentMessage" binding and sends ChatNewMessageCommand with
 * true to light the top-bar indicator.
 */
using System.Collections.Generic;
using teltabex.mvc;
using teltabex.assistant.manager;
using game.service.data;
using game.service.socket;
using teltabex.assistants.ui;
using game.common.model;
using game.modules.mainModule.model;
using Games.Scripts.game.modules.chat.commands;

namespace game.modules.chat.models
{
    public class ChatModel : WGameModel
    {
        public MsgWorldTalkMsgResult currentMessage;
        public Queue<MsgWorldTalkMsgResult> worldMsgList;//世界消息
        public Queue<MsgWorldTalkMsgResult> sociatyMsgList;//工会消息
        public Queue<MsgWorldTalkMsgResult> activeRoleWorld;//角色世界消息
        public Queue<MsgWorldTalkMsgResult> activeRoleSociaty;//角色工会消息
        public Queue<MsgWorldTalkMsgResult> sysNotice;//系统公告
        //角色ID
        private int CharacterId;
        protected override void _initModel()
        {
            base._initModel();

            // Copied once at init and stamped on every outgoing message, so MainModel's role info
            // must already be loaded.
            CharacterId = mvcCharge.fetchModel<MainModel>().roleInfo.CharacterId;

            worldMsgList = new Queue<MsgWorldTalkMsgResult>();
            sociatyMsgList = new Queue<MsgWorldTalkMsgResult>();
            activeRoleWorld = new Queue<MsgWorldTalkMsgResult>();
            activeRoleSociaty = new Queue<MsgWorldTalkMsgResult>();
            sysNotice = new Queue<MsgWorldTalkMsgResult>();

            // The same command number is used for the outgoing send and its result callback.
            addSocketCallBack(3030, _onSendResult);
            addSocketCallBack(3031, _onChatSyncMessage);
        }

        public void requestSendMessage(string msg, int type)
        {
            MsgSendTalMsgData sendData = new MsgSendTalMsgData();
            sendData.CharacterId = CharacterId;
            sendData.TalkType = type;
            sendData.TalkMsg = msg;
            sendSocket(3030, sendData);
        }

        private void _onSendResult(SocketReceivedCommandCell cell)
        {
            MsgSendTalMsgResult result = cell.getData<MsgSendTalMsgResult>();
            // Only an exact "FALSE" result shows the server's message; any other result produces
            // no output.
            if (result.Result == "FALSE")
            {
                PopUpTextManager.getInstance().add("[FF2F2F]" + result.ResultMsg + "[-]");
            }
        }

        private void _onChatSyncMessage(SocketReceivedCommandCell cell)
        {
            currentMessage = cell.getData<MsgWorldTalkMsgResult>();
            Queue<MsgWorldTalkMsgResult> bigMsgQueue;
            Queue<MsgWorldTalkMsgResult> activeRoleQueue;

            //根据频道区分 保存至两条不同队列
            if (currentMessage.TalkType == 0)
            {
                bigMsgQueue = worldMsgList;
                activeRoleQueue = activeRoleWorld;
            }
            else
            {
                bigMsgQueue = sociatyMsgList;
                activeRoleQueue = activeRoleSociaty;
            }

            //将最近20条信息 保存至 信息队列一（一条信息就是一个频道） 
            bigMsgQueue.Enqueue(currentMessage);
            // Keeps at most 20 messages, so the 21st arrival drops the oldest.
            if (bigMsgQueue.Count > 20)
            {
                bigMsgQueue.Dequeue();
            }
            // The binding and the indicator command fire for every message, system notices
            // included.
            updateBinding("currentMessage");

            //消息通知
            this.sendCommand<ChatNewMessageCommand>(true);

            // Notices bypass the speaker queue, and the notice queue has no size limit.
            if (currentMessage.CharacterId == 0)
            {//系统公告
                sysNotice.Enqueue(currentMessage);
                updateBinding("sysNotice");
                return;
            }
            //玩家的最近消息
            foreach (MsgWorldTalkMsgResult item in activeRoleQueue)
            {
                // A speaker already queued is not added again, so the queue holds distinct
                // speakers in the order they first arrived.
                if (item.CharacterId == currentMessage.CharacterId)
                    return;
            }

            activeRoleQueue.Enqueue(currentMessage);
            // Holds at most 9 speakers, so a tenth new speaker evicts the oldest. No binding is
            // updated for this queue.
            if (activeRoleQueue.Count > 9)
            {
                activeRoleQueue.Dequeue();
            }
        }
    }
}
