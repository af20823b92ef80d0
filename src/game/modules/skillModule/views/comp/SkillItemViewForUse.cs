/*
 * Shows one skill slot in the equipped-skill panel and lets the player move it up through
 * SkillWindow. _setView picks which children are visible from the skill type: type 1 shows the
 * icon and experience text, type 3 shows the unlocked text, and type 4 shows a locked-slot hint.
 * That hint's level comes from the slot's sort.
 */
using UnityEngine;
using game.modules.skillModule.model;

namespace game.modules.skillModule.views.comp
{
	public class SkillItemViewForUse : SkillItemBaseView
	{
		public SkillItemViewForUse():base()
		{

		}

		public SkillWindow useSkillView;
		protected override void Awake()
		{
			base.Awake();
			this.addClickListener(this.getChildObjectByName("iconBG/bnMoveUp"), _onMoveUp);
		}

		//按子类规则自己处理该方法
		protected override void _setView(SkillForPaneVO skillVO)
		{
			base._setView (skillVO);

			// Sort 1 is the top slot, so it has nothing above it and gets no move-up button.
			if (this.getData().sort == 1 ) 
			{
				this.getChildByName("iconBG/bnMoveUp").visible = false;
			}else
			{
				this.getChildByName("iconBG/bnMoveUp").visible = true;

			}
			
			switch(skillVO.type)
			{
			case 1://主动技能
				this.getChildByName("iconBG").visible = true;
				this.getChildByName("iconBG/expBar/txtExp").visible = true;
				this.getChildByName("txtUnlockLevel").visible = false;
				this.getChildByName("txtUnlocked").visible =false;
				break;
			case 3://被动技能
				this.getChildByName("iconBG").visible = false;
				this.getChildByName("txtUnlocked").visible =true;
				this.getChildByName("txtUnlockLevel").visible = false;
				//每个槽都有一个解锁等级，客户端换算，原本想服务器发下来但是太没必要了移动那边不发了
                return;
			case 4://锁定状态
				// Unlock levels are fixed on the client, one per slot: sorts 1 to 4 map to levels
				// 5, 10, 20 and 35. For example, sort 3 shows a hint for level 20. Any other sort
				// leaves the label text unchanged.
				switch (skillVO.sort)
				{
				case 1:
					this.getChildComponentByName<UILabel>("txtUnlockLevel").text =  "达到"+ 5 + "级时开启";
					break;
				case 2:
					this.getChildComponentByName<UILabel>("txtUnlockLevel").text =  "达到"+ 10 + "级时开启";
					break;
				case 3:
					this.getChildComponentByName<UILabel>("txtUnlockLevel").text =  "达到"+ 20 + "级时开启";
					break;
				case 4:
					this.getChildComponentByName<UILabel>("txtUnlockLevel").text =  "达到"+ 35 + "级时开启";
					break;
				default:
					break;
					
				}

				this.getChildByName("txtUnlockLevel").visible = true;
				this.getChildByName("iconBG").visible = false;
				this.getChildByName("txtUnlocked").visible =false;

                return;
			}
			
		}
		
		private void _onMoveUp(GameObject go)
		{
			if (useSkillView != null)
			{
				// Does nothing if no SkillWindow was assigned to useSkillView.
				useSkillView.moveUp(this);
			}
			
		}

	}


}
