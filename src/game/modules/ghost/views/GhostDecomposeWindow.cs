/*
 * Counts the owned pets that can be decomposed and sends them in one request. _onAllGhost is bound
 * to the role model's allGhost and also runs on show. Each time, it rebuilds m_petList and the
 * soul total from scratch. The decompose button sends that list, or shows a popup when the list is
 * empty.
 */
using System.Collections.Generic;
using teltabex.mvc;
using teltabex.display;
using teltabex.assistants.ui;
using game.service.data;
using game.modules.config.models;
using game.modules.config.models.dbvo;
using game.modules.roleModule.model;

namespace game.modules.ghost.views
{
	//------------------------------------------------------------
	//<T>批量分解：把未出战的三星及以下元神分解为魂玉。</T>
	//------------------------------------------------------------
	public class GhostDecomposeWindow : WWindow
	{
		public UILabel txtInfo;

		private RoleModel m_roleModel;
		private List<int> m_petList;

		protected override void Awake()
		{
			base.Awake();
			m_roleModel = mvcCharge.fetchModel<RoleModel>();
			m_roleModel.addDataBinding(_onAllGhost, "allGhost");
		}

		public override void show(object param = null)
		{
			base.show(param);
			// Computes the list on opening, so the button has current data before any allGhost
			// change arrives.
			_onAllGhost(null);
		}

		private void _onAllGhost(object objData)
		{
			CPetTemplateDBModel petDB = mvcCharge.fetchModel<CPetTemplateDBModel>();
			// A fresh list each time, so pets decomposed or put into battle since the last update
			// drop out.
			m_petList = new List<int>();
			int soul = 0;
			foreach (StructPetFightFlg pet in m_roleModel.allGhost)
			{
				CPetTemplateVO cpet = petDB.getCPetTemplateVO(pet.PetTemletId);
				// Skips pets in battle (flag 1) and templates above quality 3. For example, an
				// idle quality-3 pet with resolveGetPetSoul 50 adds its id and 50 soul.
				if (pet.FightFlg == 1 || cpet.quality > 3)
					continue;
				m_petList.Add(pet.PetId);
				soul += cpet.resolveGetPetSoul;
			}
			txtInfo.text = "可分解元神：" + m_petList.Count + "个\n可获得魂玉：" + soul;
		}

		public override void onTargetClick(DisplayObject objTarget)
		{
			base.onTargetClick(objTarget);
			if (objTarget.name == "bnDecompose")
			{
				// An empty list is answered locally and never sent to the server.
				if (m_petList.Count == 0)
				{
					PopUpTextManager.getInstance().add("没有可分解的元神");
					return;
				}
				m_roleModel.requestGhostsResolve(m_petList);
			}
		}

		public override void dispose()
		{
			// Removes the Awake binding before the model reference is cleared.
			m_roleModel.removeDataBinding(_onAllGhost, "allGhost");
			m_roleModel = null;
			base.dispose();
		}
	}
}
