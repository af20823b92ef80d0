/*
 * Shows the world boss damage ranking from BattleModel.WorldBossTopTen. The list is bound in Awake
 * and redrawn on show and on every "WorldBossTopTen" change. Each refresh fills the list with the
 * ranking rows and fills selfItem with the player's own rank and damage.
 */
using game.modules.battle.model;
using game.modules.mainModule.model;
using game.service.data;
using teltabex.assistants.ui;
using teltabex.assistants.ui.comps;
using teltabex.assistants.ui.layers;
using teltabex.mvc;

namespace game.modules.battle.views
{
	/// <summary>
	/// 世界BOSS排名窗口
	/// </summary>
	public class WorldBossRanklistWindow : WWindow
	{
		/// AI表格
		public WList mAIList;
		
		public game.modules.battle.views.comps.WorldBossRanklistItem selfItem;
		
		//战斗系统数据模型
		private BattleModel btModel;
		
		public WorldBossRanklistWindow()
		{
		}
		
		protected override void Awake()
		{
			base.Awake();
			
			this.mAIList=this.getChildComponentByName<WList>("AIList");
			this.btModel=this.mvcCharge.fetchModel<BattleModel>();
			// Binding in Awake rather than Start means updates are received even before the first
			// show.
			this.btModel.addDataBinding(this._onDataReceived, "WorldBossTopTen");
		}
		
		protected override void _addToDisplay()
		{
			TopLayer.Instance.add(this);
		}
		
		public override void show(object param=null)
		{
			base.show(param);
			
			this.Refresh();
		}
		
		private void _onDataReceived(object objData)
		{
			this.Refresh();
		}
		
		private void Refresh()
		{
			// With no data or an empty ranking, nothing changes, including selfItem.
			if(this.btModel.WorldBossTopTen==null || this.btModel.WorldBossTopTen.RankingInfo.Count == 0)
			{
				return;
			}
			
			this.mAIList.setDataSource(this.btModel.WorldBossTopTen.RankingInfo.ToArray());
			
			// The player's row is built locally from role info. Only Ranking and RankingValue come
			// from the server message, as RoleRanking and RoleHurt.
			StructRankingInfo self=new StructRankingInfo();
			MainModel mm=this.mvcCharge.fetchModel<MainModel>();
			self.CharacterName=mm.roleInfo.NickName;
			self.Profession=mm.roleInfo.Profession;
			self.Sex=mm.roleInfo.Sex;
			self.RoleLevel=mm.roleInfo.Level;
			self.Ranking=this.btModel.WorldBossTopTen.RoleRanking;
			self.RankingValue=this.btModel.WorldBossTopTen.RoleHurt;
			
			this.selfItem.data=self;
			this.selfItem.visible=true;
		}
		
		
		public override void dispose()
		{
			// Unbinding before base.dispose stops later model updates from calling Refresh on a
			// destroyed window.
			this.btModel.removeDataBinding(this._onDataReceived, "WorldBossTopTen");
			this.btModel=null;
			
			base.dispose();
		}
	}
}
