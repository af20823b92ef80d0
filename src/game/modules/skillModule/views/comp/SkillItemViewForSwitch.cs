/*
 * Shows one skill in the skill selection list, with its sort number and a detail button that
 * appears only when the skill has a current level. Clicking selectComp flips the selection
 * property. That shows or hides the selected mark, then asks SkillSelectWindow to refresh the item
 * states. The disable flag hides the selection box and blocks clicks on it.
 */
using UnityEngine;
using game.modules.skillModule.model;

namespace game.modules.skillModule.views.comp
{
	public class SkillItemViewForSwitch : SkillItemBaseView
	{
		public SkillItemViewForSwitch():base()
		{
		}
		
		public bool m_selected;
		public SkillSelectWindow selectSkillView;
		private bool m_disable;
		protected override void Awake()
		{
			base.Awake();
			// Starts enabled, so selectComp is visible and clickable before any data is set.
			this.disable = false;
			this.addClickListener(this.getChildObjectByName("selectComp"), _onSelectedSkill);
		}

		protected override void _setView(SkillForPaneVO skillVO)
		{
			base._setView (skillVO);
			UILabel label =  this.getChildComponentByName<UILabel>("txtSort");
			label.text = skillVO.sort+"";
			this.getChildByName("iconBG/bnDetail").visible = skillVO.cCurrentLevelVO != null;//控制详情按钮是否显示
		}
		
		public bool disable
		{
			get
			{
				return m_disable;
			}
			set
			{
				m_disable = value;
				//当技能灰阶的时候 选择框也要被灰阶掉
				if (value)
				{
					this.getChildByName("selectComp").visible = false;
					this.getChildByName("selectComp").mouseEnabled = false;
				}
				else
				{
					this.getChildByName("selectComp").visible = true;
					this.getChildByName("selectComp").mouseEnabled = true;
				}
			}
		}

		private void _onSelectedSkill(GameObject go)
		{
			if (m_selected == true)
			{
				this.selection = false;
			}else
			{
				this.selection = true;
			}
		}
		
		public bool selection
		{
			get{
				return m_selected;
			}
			set{
				if (value == true)
				{
					m_selected = true;
				}else
				{
					m_selected = false;
				}
				this.getChildByName("selectComp/selected").visible = m_selected;

				//更新选择层中所有技能的状态
				if (selectSkillView != null)
				{
					// Passes this item so the window can react to its new state; nothing is
					// refreshed when no window was assigned.
					selectSkillView.updateItemState( this );
				}

			}
		}
		/// <summary>
		/// Sets the same mark as selection but never calls back into selectSkillView, so initial
		/// values don't trigger item-state updates.
		/// </summary>
		public void setInitValue(bool b)
		{
			if (b == true)
			{
				m_selected = true;
			}else
			{
				m_selected = false;
			}
			this.getChildByName("selectComp/selected").visible = m_selected;
		}
		
	}
}
