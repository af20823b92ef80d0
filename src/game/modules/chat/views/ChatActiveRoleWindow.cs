/*
 * Pop-up list on the top layer that fills itemList with ChatModel's active roles, either the world
 * or the sociaty list, chosen by the int passed to show.
 */
using System.Linq;

using UnityEngine;
using teltabex.mvc;
using teltabex.vo;
using teltabex.assistants.ui.comps;
using teltabex.assistants.ui.layers;
using game.modules.chat.models;
using game.service.data;

namespace game.modules.chat.views
{
    public class ChatActiveRoleWindow : WWindow
    {
        private ChatModel chatModel = null;
        public WList itemList = null;
        public ChatActiveRoleWindow():base()
        {
           
        }

        protected override void Awake()
        {
            base.Awake();
            chatModel = mvcCharge.fetchModel<ChatModel>();
        }

        protected override void _addToDisplay()
        {
            TopLayer.Instance.add(this);
        }

        public override void show(object param = null)
        {
            base.show(param);
            // param must be a boxed int: 0 selects activeRoleWorld and any other value selects
            // activeRoleSociaty, with the list turned into a fresh array on each show.
            if ((int)param == 0)
            {
                itemList.setDataSource(chatModel.activeRoleWorld.ToArray());
            }
            else
            {
                itemList.setDataSource(chatModel.activeRoleSociaty.ToArray());
            }
        }
    }
}
