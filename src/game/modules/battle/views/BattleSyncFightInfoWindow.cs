/*
 * Shows hourly battle statistics from BattleModel.SyncFightInfo and an estimate of the time left
 * to level up. Start binds showContent to the model's "SyncFightInfo" change notification, so the
 * text redraws whenever new data arrives while the window is open. dispose removes that binding.
 */
using game.modules.battle.model;
using game.modules.mainModule.model;
using game.service.data;
using UnityEngine;
using teltabex.assistants.ui.layers;
using teltabex.mvc;

namespace game.modules.battle.views
{
	/// <summary>
	/// 功能说明：战斗统计信息窗口
	/// </summary>
	public class BattleSyncFightInfoWindow : WWindow
	{
		
		/// 战斗系统数据模型
		private BattleModel bm;
		
		public BattleSyncFightInfoWindow()
		{
		}
		
		/// <summary>
		/// 添加到显示列表
		/// </summary>
		protected override void _addToDisplay()
		{
			TopLayer.Instance.add(this);
		}
		
		protected override void Start()
		{
			base.Start();
			
			this.bm=this.mvcCharge.fetchModel<BattleModel>();
			this.bm.addDataBinding(showContent, "SyncFightInfo");		
		}
		
		public override void show(object param=null)
		{
			base.show(param);
			this.showContent();
		}
		
		private void showContent(object param=null)
		{
			// Notifications also arrive while the window is hidden; they are ignored here, and
			// show redraws from the latest model data instead.
			if(!this.isShow)
			{
				return;
			}
			
			this.bm=this.mvcCharge.fetchModel<BattleModel>();
			
			MsgSyncFightInfoResult sifr=bm.SyncFightInfo;
			
			string fullData=string.Empty;
			fullData+=string.Format("每小时战斗{0}次\n", sifr.FightCounts);
			fullData+=string.Format("战斗平均时长({0}秒/场)\n", sifr.FightAverage);
			fullData+=string.Format("战斗胜率：{0}%\n", sifr.FightWinOdds);
			fullData+=string.Format("装备掉率：{0}%\n", sifr.FightDropOdds);
			fullData+=string.Format("获得经验({0}/小时)\n", sifr.FightDropExp);
			fullData+=string.Format("获得金币({0}/小时)\n", sifr.FightDropCoin);
			
			StructCharacterBase roleInfo= this.mvcCharge.fetchModel<MainModel>().roleInfo;
			// Hours to level = remaining exp / exp per hour. For example, 5000 remaining at
			// 2000/hour gives 2.5, and the fraction times 60 gives 30, so the label reads
			// "2小时30分钟".
			float timeCost=(float)(roleInfo.MaxExp-roleInfo.Exp)/(float)sifr.FightDropExp;
            float minutes=(timeCost%1)*60;
			fullData+=string.Format("升级约需要{0}小时{1}分钟",(int)timeCost,(int)minutes);
			
			UILabel txt=getChildComponentByName<UILabel>("txtInfo");
			txt.text=fullData;
		}
		
		
		public override void dispose()
		{
			// Removing the binding stops the model from calling back into a disposed window.
			this.bm.removeDataBinding(this.showContent, "SyncFightInfo");
			this.bm=null;

			base.dispose();
		}
	}
}
