/*
 * List cell with a lock sprite, an icon, a deployed mark, a selected mark and a text label. Awake
 * puts the cell in the locked state. Start fetches MainModel. _updateUI receives a CPetTemplateVO.
 */
using UnityEngine;

using teltabex.assistants.ui.comps;
using teltabex.mvc;

using game.common.components;
using game.common;
using game.modules;
using game.modules.mainModule.model;
using game.modules.config.models;
using game.service.data;
using game.modules.godMonster.model;
using game.modules.godMonster.views;
using game.modules.config.models.dbvo;

namespace game.modules.godMonster.views.comp
{
	public class yuanshenItem :WListItem
	{
		MainModel mMainModel;

		public yuanshenItem()
		{
		}

		private void SetIcon(string spriteName)
		{
			// A null sprite name means locked: the lock shows, the icon hides, and both the
			// deployed and selected marks are cleared. A non-null name only swaps lock and icon.
			if(spriteName == null)
			{
				getChildByName("Sprite_suo").gameObject.SetActive(true);
				getChildByName("Sprite_Icon").gameObject.SetActive(false);
				SetOrFight(false);
				SetOrXuanzhong(false);
			}
			else
			{
				getChildByName("Sprite_suo").gameObject.SetActive(false);
				getChildByName("Sprite_Icon").gameObject.SetActive(true);
			}
		}
		private void SetOrFight(bool fight)
		{
			if(fight)
			{
				getChildByName("Sprite_Chuzhan").visible = true;
			}
			else
			{
				getChildByName("Sprite_Chuzhan").visible = false;
			}
		}
		private void SetOrXuanzhong(bool Xuanzhong)
		{
			if(Xuanzhong)
			{
				getChildByName("Sprite_Xuanzhong").visible = true;
			}
			else
			{
				getChildByName("Sprite_Xuanzhong").visible = false;
			}
		}
		
		private void SetDes(string MInfo)
		{
			// A null text leaves the label unchanged rather than blanking it.
			if(MInfo != null)
			{
				getChildComponentByName<UILabel>("Label").text = MInfo;
			}
		}
		
		protected override void Awake ()
		{
			
			base.Awake ();
			// Every new cell starts locked until other code shows the icon.
			SetIcon(null);
		}
		
		protected override void Start ()
		{
			base.Start ();
			mMainModel = MVCCharge.Instance.fetchModel<MainModel>();
		}
		
		protected override void _updateUI (object objParam)
		{
			base._updateUI (objParam);
			CPetTemplateVO mCPetTemplateVO = objParam as CPetTemplateVO;
		}
	}
}
