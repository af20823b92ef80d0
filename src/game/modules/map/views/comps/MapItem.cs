/*
 * Renders one map row in the campaign list. _updateUI fills the icon, title, monster level and
 * drop list from a BattleMapVO. Open maps lose their lock child; closed maps are greyed and lose
 * the level label and boss button. The "currentFlag" child shows only on the map whose id equals
 * the battle model's current PvE map. A click on the row tries a normal fight; "bnFightBoss" tries
 * a boss fight.
 */
using UnityEngine;

using teltabex;
using teltabex.display;
using teltabex.assistants.ui.comps;

using game.modules.battle.model;
using game.modules.battle.model.vo;
using game.modules.mainModule.model;
using game.modules.map.commands;
using game.common.utils;
using game.modules.config.models.dbvo;
using game.modules.config.models;

namespace game.modules.map.views.comps
{
	public class MapItem : WListItem
	{
		public static bool isNormal = true;
		
		public MapItem()
		{
		}
		protected override void Start()
		{
			base.Start();
			addClickListener(gameObject, _onClick);
		}
		protected override void _updateUI(object objParam)
		{
			base._updateUI(objParam);
			UISprite lockIcon = getChildComponentByName<UISprite>("frame");
			BattleMapVO battleMap = objParam as BattleMapVO;
			UISprite icon = this.GetComponent<UISprite>();
			icon.spriteName = battleMap.mapVO.iconName;
			UILabel txtTitle = getChildComponentByName<UILabel>("txtTitle");
			txtTitle.text = battleMap.mapVO.name;
			UILabel valueTitle = getChildComponentByName<UILabel>("txtValue");
			UILabel txtDesc = getChildComponentByName<UILabel>("txtDesc");
			if (battleMap.isOpen)
			{
				MainModel main = mvcCharge.fetchModel<MainModel>();
				DisplayObject lockObj = getChildByName("lock");
				lockObj.dispose();
				string color = (main.power >= battleMap.mapVO.alertPower) ? "00FF00" : "FF0000";
				// The colour in the text depends on level: a player at level 30 against alertLevel
				// 35 gets "[FF0000]35[-]", in red.
				color = (main.level >= battleMap.mapVO.alertLevel) ? "00FF00" : "FF0000";
				string text = "怪物等级: [" + color + "]" + battleMap.mapVO.alertLevel + "[-]";
				valueTitle.text = text;
				text = string.Empty;
				// canDropItems holds entries split on '|', each a name and an integer quality
				// split on ':'. "A:3|B:2" gives two lines, each coloured by its quality. int.Parse
				// throws if the part after ':' is not a number.
				string[] items = battleMap.mapVO.canDropItems.Split('|');
				
				foreach(string item in items)
				{
					string[] pair = item.Split(':');
					if(pair.Length > 1)
					{
						// A newline goes only between entries, so the first line has none in front
						// of it.
						if(text != string.Empty)
						{
							text += "\n";
						}
						text += Utils.getRichColorTextByQuality(pair[0], int.Parse(pair[1]));
					}
					else
					{
						// An entry without ':' appends "无" in place of a coloured name.
						text += "无";
					}
				}
				txtDesc.text = text;
			}
			else
			{
				txtTitle.color = new Color(0.6f, 0.6f, 0.6f);
				icon.color = new Color(0.2f, 0.2f, 0.2f);
				txtDesc.text = string.Empty;
				// Removing the level label and the boss button means a closed map shows no level
				// and offers no boss fight.
				UnityEngine.Object.Destroy(valueTitle.gameObject);
				this.getChildByName("bnFightBoss").dispose();
			}
			BattleModel battleModel = mvcCharge.fetchModel<BattleModel>();
			DisplayObject flag = getChildByName("currentFlag");
			flag.visible = (battleModel.pveMapVO.id == battleMap.mapVO.id);
		}
		private void _onClick(GameObject go)
		{
			BattleModel battle = mvcCharge.fetchModel<BattleModel>();
			// The row click passes false; the "bnFightBoss" click below passes true for the same
			// map data.
			battle.tryFightMap(data as BattleMapVO, false);
		}
		public override void onTargetClick(DisplayObject objTarget)
		{
			base.onTargetClick(objTarget);
			switch (objTarget.name)
			{
				case "bnFightBoss":
					BattleModel battle = mvcCharge.fetchModel<BattleModel>();
					battle.tryFightMap(data as BattleMapVO, true);
					break;
				default:
					break;
			}
		}
	}
}
