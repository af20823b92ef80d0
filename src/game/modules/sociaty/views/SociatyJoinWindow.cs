/*
 * Lists guilds the player can join, page by page, and searches for one by id. show binds two model
 * keys and requests page 1. The GuildList reply fills the list, and the SearchGuildList reply
 * replaces it with search results, warning first when none came back. The refresh button jumps to
 * another random page, and the search button parses the input as an integer id; dispose removes
 * both bindings before releasing the model.
 */
using game.service.data;
using game.modules.sociaty.model;
using game.modules.sociaty.views.comps;

using teltabex.assistants.ui.comps;
using UnityEngine;
using teltabex.mvc;
using teltabex.display;
using teltabex.assistants.ui;
using teltabex.assistants.ui.layers;
using teltabex.components;



namespace game.modules.sociaty.views
{
	public class SociatyJoinWindow : WWindow
	{

        public WList guildList;
        public UIInput inputSearch;
        public WButton bnSearch;
        public WButton bnRefresh;

		SociatyModel socModel;
        int CurrentPage;

		protected override void _addToDisplay()
		{
			TopLayer.Instance.add(gameObject);//为了解决窗体被遮挡
		}
        public override void show(object param = null)
        {
            base.show(param);
			socModel = mvcCharge.fetchModel<SociatyModel>();
            socModel.addDataBinding(_onListGeted, "GuildList");
            socModel.addDataBinding(_onSearchListGeted, "SearchGuildList");

            CurrentPage = 1;
            socModel.requestGuildList(CurrentPage);

        }

        void _onListGeted(object objData)
        {
            guildList.setDataSource(socModel.GuildList.GuildInfo.ToArray());
        }

        void _onSearchListGeted(object objData)
        {
            if (socModel.SearchGuildList.GuildInfo.Count == 0)
			{
				PopUpTextManager.getInstance().add("找不到该血盟！",new Color(1, 0, 0));
			}
            guildList.setDataSource(socModel.SearchGuildList.GuildInfo.ToArray());
        }

        public override void onTargetClick(DisplayObject objTarget)
        {
            base.onTargetClick(objTarget);

            switch (objTarget.name)
            {
                case "bnRefresh":
                    // Picks a random page from 1 to GuildTotalPageIndex inclusive, since
                    // Random.Next excludes its upper bound. If the draw repeats the current page,
                    // it steps forward if possible, else back, else keeps it: with 3 pages and
                    // page 3 drawn again it moves to 2, and with 1 page it stays at 1.
                    int next = new System.Random().Next(1, socModel.GuildList.GuildTotalPageIndex + 1);
                    if (next == CurrentPage)
                    {
                        next = next + 1 <= socModel.GuildList.GuildTotalPageIndex ? next + 1 : next - 1 >= 1 ? next - 1 : next;
                    }
                    CurrentPage = next;
                    socModel.requestGuildList(CurrentPage);
                    break;
                case "bnSearch":
                	int result;
                	try{
                		// int.Parse throws on empty, non-numeric or out-of-range input; the catch
                		// shows a warning and leaves without sending anything.
                		result = int.Parse(inputSearch.value);
                	}catch{
                		PopUpTextManager.getInstance().add("请输入一个合法的ID", new Color(1, 0, 0));
                		return;
                	}
                    socModel.requestSearchGuild(result);
                    break;
            }


        }


        public override void dispose()
        {
            socModel.removeDataBinding(_onListGeted, "GuildList");
            socModel.removeDataBinding(_onSearchListGeted, "SearchGuildList");
            socModel = null;

            base.dispose();
        }
	}
}
