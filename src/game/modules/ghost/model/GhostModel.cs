/*
 * Sends ghost upgrade, fragment exchange and summon requests over the socket, and handles each
 * reply with the handler registered in _initModel. A successful reply updates MainModel where it
 * applies, asks RoleModel for fresh data, then sends a command or opens the recruit result window.
 * A failed reply only pops up ResultMsg. The WTimer built in _initModel calls _checkExtract, which
 * sets canExtractGhost from server time, MainModel's last free summon time and bag counts.
 */
using System.Collections.Generic;
using game.common.model;
using game.common.utils;
using game.common.vo;
using game.modules.bag.model;
using game.modules.config.models;
using game.modules.config.models.dbvo;
using game.modules.ghost.commands;
using game.modules.ghost.model.vo;
using game.modules.mainModule.model;
using game.modules.roleModule.model;
using game.service.data;
using game.service.protocols;
using game.service.socket;
using teltabex.assistant.manager;
using teltabex.assistants.ui;
using teltabex.commands;
using teltabex.vo;

namespace game.modules.ghost.model
{
	//============================================================
	//<T>元神模型：升品、碎片兑换元神、召唤提示。</T>
	//============================================================
	public class GhostModel : WGameModel
	{
		//是否可以召唤（免费召唤的时间到了，或背包里的召唤道具够一次）
		public bool canExtractGhost;

		/// <summary>
		/// Cached once in _initModel. It supplies roleId for every request and stores cyLevel,
		/// petExtractTimes and lastFreeExtractGhostTime from replies.
		/// </summary>
		private MainModel m_mainModel;
		private WTimer m_timerCheckExtract;
		/// <summary>
		/// Template id of the most recent exchange request. The compose reply handler forwards this
		/// stored value, so only the latest request's id is kept.
		/// </summary>
		private int m_nExchangeTempletId;

		protected override void _initModel()
		{
			base._initModel();
			m_mainModel = mvcCharge.fetchModel<MainModel>();

			// Each reply is routed by the same command id its request was sent with. A new request
			// type needs both a sendSocket call and a matching handler here.
			addSocketCallBack(SocketCommands.ROLE_CYUP_DATA, _onRoleCyUp);
			addSocketCallBack(SocketCommands.GHOST_CYUP_DATA, _onPetCyUp);
			addSocketCallBack(SocketCommands.GHOST_COMPOSE_DATA, _onPetCompose);
			addSocketCallBack(SocketCommands.GHOST_EXTRACT, _onPetExtract);

			WTimerCallBack callback = new WTimerCallBack();
			callback.onRunning = _checkExtract;
			m_timerCheckExtract = new WTimer(1000, 0, true, callback);
		}

		//------------------------------------------------------------
		//<T>升品：petId为0时升主角，否则升该元神。</T>
		//------------------------------------------------------------
		public void requestUpgradeGhost(int petId)
		{
			// Role and ghost upgrades use different messages and command ids. Both carry roleId,
			// and only the ghost variant adds PetId.
			if (petId == 0)
			{
				MsgRoleCyUpData data = new MsgRoleCyUpData();
				data.CharacterId = m_mainModel.roleId;
				sendSocket(SocketCommands.ROLE_CYUP_DATA, data);
			}
			else
			{
				MsgPetCyUpData data = new MsgPetCyUpData();
				data.CharacterId = m_mainModel.roleId;
				data.PetId = petId;
				sendSocket(SocketCommands.GHOST_CYUP_DATA, data);
			}
		}

		private void _onRoleCyUp(SocketReceivedCommandCell cell)
		{
			MsgRoleCyUpResult data = cell.getData<MsgRoleCyUpResult>();
			// Success is the exact string TRUE. Any other value, including null, shows ResultMsg
			// instead.
			if (data.Result == "TRUE")
			{
				// The new level is stored before the equipment refresh and the command, so
				// GhostUpgradeBackCommand handlers already see it in MainModel.
				m_mainModel.cyLevel = data.CyLevel;
				mvcCharge.fetchModel<RoleModel>().requestRoleEquips();
				sendCommand<GhostUpgradeBackCommand>(data);
			}
			else PopUpTextManager.getInstance().add(data.ResultMsg);
		}

		private void _onPetCyUp(SocketReceivedCommandCell cell)
		{
			MsgPetCyUpResult data = cell.getData<MsgPetCyUpResult>();
			if (data.Result == "TRUE")
			{
				mvcCharge.fetchModel<RoleModel>().requestGhostsList();
				sendCommand<GhostUpgradeBackCommand>(data);
			}
			else PopUpTextManager.getInstance().add(data.ResultMsg);
		}

		//------------------------------------------------------------
		//<T>用碎片兑换（合成）元神。</T>
		//------------------------------------------------------------
		public void requestExchangeGhost(int templetId)
		{
			m_nExchangeTempletId = templetId;
			MsgPetComposeData data = new MsgPetComposeData();
			data.CharacterId = m_mainModel.roleId;
			data.PetTemletId = templetId;
			sendSocket(SocketCommands.GHOST_COMPOSE_DATA, data);
		}

		private void _onPetCompose(SocketReceivedCommandCell cell)
		{
			MsgPetComposeResult data = cell.getData<MsgPetComposeResult>();
			if (data.Result == "TRUE")
			{
				mvcCharge.fetchModel<RoleModel>().requestGhostsList();
				sendCommand<GhostExchangeResultCommand>(m_nExchangeTempletId);
			}
			else PopUpTextManager.getInstance().add(data.ResultMsg);
		}

		//------------------------------------------------------------
		//<T>祭坛召唤：times为1或10。</T>
		//------------------------------------------------------------
		public void requestExtractGhost(int times)
		{
			MsgPetExtractData data = new MsgPetExtractData();
			data.CharacterId = m_mainModel.roleId;
			data.ExtractTimes = times;
			sendSocket(SocketCommands.GHOST_EXTRACT, data);
		}

		private void _onPetExtract(SocketReceivedCommandCell cell)
		{
			MsgPetExtractResult data = cell.getData<MsgPetExtractResult>();
			// On failure nothing in MainModel changes, so canExtractGhost keeps its current value.
			if (data.Result != "TRUE")
			{
				PopUpTextManager.getInstance().add(data.ResultMsg);
				return;
			}
			// These two values feed _checkExtract. The next tick measures elapsed time from the
			// new free-summon timestamp.
			m_mainModel.petExtractTimes = data.PetExtractTimes;
			m_mainModel.lastFreeExtractGhostTime = data.PetFreeExtractTime;
			List<GhostRecruitResultVO> list = new List<GhostRecruitResultVO>();
			foreach (StructPetExtractInfo info in data.ExtractInfos)
			{
				GhostRecruitResultVO vo = new GhostRecruitResultVO();
				vo.counts = info.Counts;
				// A positive PetTemletId marks a ghost result, type 1, with art from its pet
				// template. Otherwise the entry is an item looked up by ItemTempletId, type 2, in
				// the fixed atlas items.
				if (info.PetTemletId > 0)
				{
					CPetTemplateVO cpet = mvcCharge.fetchModel<CPetTemplateDBModel>().getCPetTemplateVO(info.PetTemletId);
					vo.type = 1;
					vo.name = cpet.name;
					vo.quality = cpet.quality;
					vo.avatarSprite = cpet.avatar;
					vo.avatarAtlas = cpet.pkg;
				}
				else
				{
					CEquipmentVO cequip = mvcCharge.fetchModel<CEquipmentDBModel>().getCEquipmentVO(info.ItemTempletId);
					vo.type = 2;
					vo.name = cequip.name;
					vo.quality = cequip.baseQuality;
					vo.avatarSprite = cequip.icon;
					vo.avatarAtlas = "items";
				}
				list.Add(vo);
			}
			mvcCharge.fetchModel<RoleModel>().requestGhostsList();
			sendCommand<OpenWindowCommand>(new WindowVO("GhostRecruitResultWindow", list.ToArray()));
		}

		//------------------------------------------------------------
		//<T>每秒检查召唤状态（freeTimeInterval为秒）。</T>
		//------------------------------------------------------------
		private void _checkExtract(object para)
		{
			bool canExtract = false;
			BagModel bagModel = mvcCharge.fetchModel<BagModel>();
			// Seconds since the last free summon. For example, server time 10000 and last free
			// time 9400 give 600, which is enough for any config whose freeTimeInterval is 600 or
			// less.
			int passed = ServerTime.getServerTime() - m_mainModel.lastFreeExtractGhostTime;
			// A single config that meets either condition is enough, so the loop stops at the
			// first match.
			foreach (KeyValuePair<int, ObjectVO> kv in mvcCharge.fetchModel<CPetExtractDBModel>().getCollection())
			{
				CPetExtractVO vo = (CPetExtractVO)kv.Value;
				// A zero interval or a zero expendItem switches that branch off. For example,
				// expendItem 5 with oneTimeCounts 10 needs at least 10 of item 5 in the bag.
				if ((vo.freeTimeInterval > 0 && passed >= vo.freeTimeInterval)
					|| (vo.expendItem > 0 && bagModel.getItemCounts(vo.expendItem) >= vo.oneTimeCounts))
				{
					canExtract = true;
					break;
				}
			}
			// Bindings are notified only when the value changes, not on every tick.
			if (canExtract != canExtractGhost)
			{
				canExtractGhost = canExtract;
				updateBinding("canExtractGhost");
			}
		}
	}
}
