/*
 * Arena data model. _initModel registers the socket reply handlers, and the request methods send
 * queries keyed by the player's role id. On success a handler caches the result or passes it to
 * windows through refresh commands and bindings; on failure it pops up the server's message.
 * Another player's detail reply becomes a four-slot RoleListVO array for the role window. The
 * award helpers read the arena award table to describe the reward for a rank or for the tier above
 * it.
 */
using System.Collections.Generic;

using UnityEngine;

using game.common;
using game.common.vo;
using game.common.model;
using game.common.utils;

using game.modules.mainModule.model;
using game.modules.palaistra.commands;
using game.modules.config.models;
using game.modules.config.models.dbvo;
using game.modules.roleModule.model;
using game.modules.bag.model.vo;
using game.modules.config.models;
using game.modules.roleModule.model.vo;
using game.modules.config.models.dbvo;


using teltabex;
using teltabex.assistants.ui;
using teltabex.commands;
using teltabex.display;
using teltabex.mvc;

using game.service.socket;
using game.service.protocols;
using game.service.data;

namespace game.modules.palaistra.model
{
	public class PalaistraModel : WGameModel
	{
		private MainModel mMainModel;
		public MsgGetAthleticInfoResult mPlayerData;// 自己竞技场的信息
		public int surplusTimes;
		
		private CPetTemplateDBModel m_petDB;
		public int AthleticPoint; // 当前的竞技点
		
		public RoleListVO currentSelectedRole; //当前选中列表中的role
		public List<StructMatrix> currentRoleMatrix;
		public RoleListVO[] currentRoles;
		
		public PalaistraModel()
		{
		}
		protected override void _initModel()
		{
			base._initModel();
			m_petDB = mvcCharge.fetchModel<CPetTemplateDBModel>();
			mMainModel = mvcCharge.fetchModel<MainModel>();
			// 3703 is used both here and in requestAthleticInfo, which pairs that request with
			// _onOtherUserInfo.
			addSocketCallBack(SocketCommands.GET_ATHLETICINFO_DATA , _MsgGetAthleticInfoResult);
			addSocketCallBack(SocketCommands.GET_ATHLETICRANKINGINFO_DATA , _MsgGetAthleticRankingInfoResult);
			addSocketCallBack(SocketCommands.SYNC_ARENA_POINT , _onRoleArenaPoint);
			addSocketCallBack(3703 , _onOtherUserInfo);
			addSocketCallBack(SocketCommands.ARENA_BUY_TIMES , _onBuyTimes);
			
		}
		// 查看其他玩家的竞技场信息
		private void _onOtherUserInfo(SocketReceivedCommandCell cell)
		{
			// A "FALSE" result only shows the message, and the cached matrix and roles keep their
			// earlier values.
			MsgGetCharacterDetailedResult res = cell.getData<MsgGetCharacterDetailedResult>();
			if(res.Result == "FALSE")
			{
				PopUpTextManager.getInstance().add(res.ResultMsg);
				return;
			}
			currentRoleMatrix = res.Enemy.MatrixInfo;
			
			// Slot 0 holds the player and slots 1 to 3 hold the pets in reply order. With fewer
			// than three pets, the trailing slots stay null.
			int roleNum = 4;
			
			currentRoles = new RoleListVO[roleNum];
			currentRoles[0] = _convertToRoleListVO(res.Enemy.EnemyRole);
			
			int rolePosIndex = 0;
			
			foreach(StructAthleticPetInfo res1 in res.Enemy.EnemyPets)
			{
				rolePosIndex ++;
				currentRoles[rolePosIndex] = _convertToRoleListVO(res1);
			}
			
			// The command carries the same array that is kept in currentRoles, and passes it to
			// ArenaRoleWindow.showInfo.
			this.sendCommand<ShowTargetUserInfoCommand>(currentRoles);
		}
		
		/// <summary>
		/// Pet overload: type 2 with the stats copied field by field. Profession and quality come
		/// from the pet template looked up by PetTemletId.
		/// </summary>
		private RoleListVO _convertToRoleListVO(StructAthleticPetInfo res)
		{
			RoleListVO role = new RoleListVO();
			role.type = 2;//宠物
			role.petTemplateId = res.PetTemletId;
			CPetTemplateVO petVO =  m_petDB.getCPetTemplateVO(res.PetTemletId);
			role.RoleId = res.RoleID;
			role.cpet = petVO;
			role.isOtherUser = true;
			role.FightIndex = res.FightIndex;
			role.AtkLuck = 0;
			role.AttackDefMax = res.AttackDefMax;
			role.AttackDefMin = res.AttackDefMin;
			role.AttackMax=res.AttackMax;
			role.AttackMin=res.AttackMin;
			role.Cri=res.Cri;
			role.CyLevel = 0;
			role.Dodge = res.Dodge;
			role.FightPower = res.FightPower;
			role.FightSpeed = res.FightSpeed;
			role.Hit = res.Hit;
			role.Hp = res.Hp;
			role.Level = res.Level;
			role.McAttackDefMax=res.McAttackDefMax;
			role.McAttackDefMin =res.McAttackDefMin;
			role.McAttackMax=res.McAttackMax;
			role.McAttackMin=res.McAttackMin;
			role.Mp = res.Mp;
			// A positive CyLevel is added to the name, so "Name" with CyLevel 3 becomes
			// "Name(+3)". The role's own CyLevel is still set to 0.
			role.RoleName = res.CyLevel > 0?res.RoleName + "(+" + res.CyLevel+")" : res.RoleName;
			role.ScAttackMax=res.ScAttackMax;
			role.ScAttackMin=res.ScAttackMin;
			role.Toughness = res.Toughness;
			role.Profession = petVO.profession;
			role.quality = petVO.quality;
			List<SturctItemInfo> equip = res.EquipmentInfo;
			int itemNum = equip.Count;
			// Six slots are indexed by each item's Position, so an item at position 2 goes in
			// items[2]. Empty slots stay null, and Position must be 0 to 5.
			BagItemVO[] items = new BagItemVO[6] ;
			for(int i=0;i<itemNum;i++)
			{
				SturctItemInfo it = equip[i];
				BagItemVO item = _createBagItem(it);
				items[it.Position]=item;
			}
			role.roleEquips = items;
			return role;
		}
		
		/// <summary>
		/// Player overload: type 1, with no pet template and FightIndex 0. It also copies sex, the
		/// equipped skill, wing skin and god beast, and fixes quality at 5.
		/// </summary>
		private RoleListVO _convertToRoleListVO(StructAthleticRoleInfo res)
		{
			RoleListVO role = new RoleListVO();
			role.type = 1;
			role.RoleId = res.Id;
			role.petTemplateId = 0;
			role.godBeast = res.GodBeast;
			role.sex = res.Sex;
			role.isOtherUser = true;
			role.FightIndex = 0; 
			role.roleSkillId = res.RoleEquipSkill;
			role.AtkLuck = 0;
			role.AttackDefMax = res.AttackDefMax;
			role.AttackDefMin = res.AttackDefMin;
			role.AttackMax=res.AttackMax;
			role.AttackMin=res.AttackMin;
			role.Cri=res.Cri;
			role.CyLevel = 0;
			role.Dodge = res.Dodge;
			role.FightPower = res.FightPower;
			role.FightSpeed = res.FightSpeed;
			role.Hit = res.Hit;
			role.Hp = res.Hp;
			role.Level = res.Level;
			role.McAttackDefMax=res.McAttackDefMax;
			role.McAttackDefMin =res.McAttackDefMin;
			role.McAttackMax=res.McAttackMax;
			role.McAttackMin=res.McAttackMin;
			role.Mp = res.Mp;
			role.RoleName = res.CyLevel > 0?res.RoleName + "(+" + res.CyLevel+")" : res.RoleName;
			role.ScAttackMax=res.ScAttackMax;
			role.ScAttackMin=res.ScAttackMin;
			role.Toughness = res.Toughness;
			role.Profession = res.Profession;
			role.wing = res.WingSkin;
			role.quality = 5;
			List<SturctItemInfo> equip = res.EquipmentInfo;
			int itemNum = equip.Count;
			BagItemVO[] items = new BagItemVO[6] ;
			for(int i=0;i<itemNum;i++)
			{
				SturctItemInfo it = equip[i];
				BagItemVO item = _createBagItem(it);
				items[it.Position]=item;
			}
			role.roleEquips = items;
			return role;
		}
		
		public void request_MsgGetAthleticInfoData()
		{
			MsgGetAthleticInfoData vo = new MsgGetAthleticInfoData();
			vo.CharacterId = mMainModel.roleId;
			sendSocket(SocketCommands.GET_ATHLETICINFO_DATA,vo);
			
			// The send time kept here lets the reply handler print the round-trip time.
			m_debugSendTime = ServerTime.getServerTime();
		}
		
		private int m_debugSendTime;
		
		// 获取竞技场基本信息
		private void _MsgGetAthleticInfoResult(SocketCommandCell cell)
		{
			
			// The difference between these server times is printed for every info reply, whatever
			// its result.
			int recTime = ServerTime.getServerTime();
			
			MonoBehaviour.print("收竞技场信息发送到接收用的时间:"+(recTime-m_debugSendTime));
			
			MsgGetAthleticInfoResult resul = cell.getData<MsgGetAthleticInfoResult>(); 
			if(resul.Result == "TRUE")
			{
				// On success the reply goes to the arena window and is also cached as mPlayerData.
				sendCommand<RefreshPalaistraWindowCommand>(resul);
				mPlayerData = resul;
			}
			else
			{
				PopUpTextManager.getInstance().add( "[FF2F2F]"+ resul.ResultMsg+"[-]");
			}
		}
		
		// 购买挑战次数
		public void requestBuyTimes()
		{
			MsgBuyArenaSurplustimesData vo = new MsgBuyArenaSurplustimesData();
			vo.CharacterId = mMainModel.roleId;
			sendSocket(SocketCommands.ARENA_BUY_TIMES,vo);
		}
		/// <summary>
		/// The counter copy below uses mPlayerData, so an earlier successful info reply must have
		/// filled it.
		/// </summary>
		private void _onBuyTimes(SocketCommandCell cell)
		{
			MsgBuyArenaSurplustimesResult res = cell.getData<MsgBuyArenaSurplustimesResult>();
			if(res.Result=="TRUE")
			{
				sendCommand<RefreshPalaistraWindowCommand>(res);
				mPlayerData.BuySurplustimes = res.BuySurplustimes;
				mPlayerData.Totaltimes = res.Totaltimes;
				mPlayerData.Surplustimes = res.Surplustimes;
				// Listeners bound to "surplusTimes" are notified after the three counters are
				// copied.
				updateBinding("surplusTimes");
			}
			else
			{
				PopUpTextManager.getInstance().add( "[FF2F2F]"+ res.ResultMsg+"[-]");
			}
			
		}
		// 获取排行榜
		public void request_MsgGetAthleticRankingInfoData(int lowRank,int PowerRank)
		{
			// lowRank becomes RankingLow and PowerRank becomes RankingMax. The reply is routed to
			// the list window through RefreshPaihangbangCommand.
			MsgGetAthleticRankingInfoData vo = new MsgGetAthleticRankingInfoData();
			vo.RankingLow = lowRank;
			vo.RankingMax = PowerRank;
			vo.CharacterId =mMainModel.roleId;
			sendSocket(SocketCommands.GET_ATHLETICRANKINGINFO_DATA,vo);
		}
		private void _MsgGetAthleticRankingInfoResult(SocketCommandCell cell)
		{
			MsgGetAthleticRankingInfoResult res = cell.getData<MsgGetAthleticRankingInfoResult>();
			if(res.Result=="TRUE")
			{
				sendCommand<RefreshPaihangbangCommand>(res);
			}
			else
			{
				PopUpTextManager.getInstance().add( "[FF2F2F]"+ res.ResultMsg+"[-]");
			}
		}
		/// <summary>
		/// Compares by ascending AthleticRanking, so ranks 5, 1, 3 sort to 1, 3, 5.
		/// </summary>
		public int _sortOnRank(StrucRoleAthleticRankingInfo it1, StrucRoleAthleticRankingInfo it2)
		{
			if(it1.AthleticRanking > it2.AthleticRanking)
			{
				return 1;
			}
			else if(it1.AthleticRanking < it2.AthleticRanking)
			{
				return -1;
			}
			else
			{
				return 0;
			}
		}
		
		/// <summary>
		/// Wraps an equipment entry as an OTHER_ROLE BagItemVO. Its config is looked up by
		/// ItemTempletId and its position is copied from the entry.
		/// </summary>
		public BagItemVO _createBagItem(SturctItemInfo it)
		{
			BagItemVO itemTempVo = new BagItemVO
			{
				info = it,
				dataType = BagItemVO.EquipDataType.OTHER_ROLE,
				position = it.Position,
				cdata = mvcCharge.fetchModel<CEquipmentDBModel>().getCEquipmentVO(it.ItemTempletId)
			};
			
			return itemTempVo;
		}
		
		// 显示当前排名的奖励
		public string showMyRankAward(int mrank)
		{
			// Takes the first arenaType 1 row, in dictionary order, whose rankingLow..rankingMax
			// contains mrank. It then joins that row's non-zero money, gold, arena-point and item
			// parts. Rank 15 in 11..20 with money 500 and gold 10 gives "银币:500 元宝:10". The result
			// is null when no row matches or every amount is zero.
			CArenaAwardDBModel cardb = mvcCharge.fetchModel<CArenaAwardDBModel>();
			Dictionary<int,ObjectVO> dic =  cardb.getCollection();
			CArenaAwardVO awardvo = null;
			string str = null;
			foreach( KeyValuePair<int,ObjectVO> temp in dic)
			{
				CArenaAwardVO db = temp.Value as CArenaAwardVO;
				if(db.arenaType == 1)
				{
					if(mrank >= db.rankingLow && mrank <= db.rankingMax)
					{
						awardvo = db;
						break;
					}
				}
			}
			if(awardvo != null)
			{
				if(awardvo.money>0)
				{
					str += "银币:"+awardvo.money;
				}
				if(awardvo.gold > 0)
				{
					str += " 元宝:"+awardvo.gold;
				}
				if(awardvo.athleticPoint > 0)
				{
					str += " 竞技点:"+awardvo.athleticPoint;
				}
				if(awardvo.itemCounts>0)
				{
					// The item part is added only when itemTempletId resolves to an equipment
					// entry.
					CEquipmentVO equVO = mvcCharge.fetchModel<CEquipmentDBModel>().getCEquipmentVO(awardvo.itemTempletId);
					if(equVO != null)
					{
						str += " "+equVO.name + "：" + awardvo.itemCounts;
					}
				}
			}
			return str;
		}
		
		// 显示在前一名的奖励内容
		public string showLastMyRankAward(int mrank)
		{
			// Finds the tier that holds mrank, then describes the tier above it by asking for the
			// award at rankingLow - 1. Rank 15 in 11..20 gives "达到前10名奖励:" followed by the award
			// for rank 10. Rank 1 gets "已无更高奖励", and a rank in no tier gets null.
			CArenaAwardDBModel cardb = mvcCharge.fetchModel<CArenaAwardDBModel>();
			Dictionary<int,ObjectVO> dic =  cardb.getCollection();
			CArenaAwardVO awardvo = null;
			foreach( KeyValuePair<int,ObjectVO> temp in dic)
			{
				CArenaAwardVO db = temp.Value as CArenaAwardVO;
				if(db.arenaType == 1)
				{
					if(mrank >= db.rankingLow && mrank <= db.rankingMax)
					{
						awardvo = db;
						if(mrank>1)
						{
							return "达到前"+(db.rankingLow-1)+"名奖励:"+showMyRankAward(db.rankingLow-1);
						}
						return "已无更高奖励";
					}
				}
			}
			return null;
		}
		// 竞技点
		private void _onRoleArenaPoint(SocketReceivedCommandCell cell)
		{
			// A pushed point total is cached and "AthleticPoint" listeners are notified. A result
			// other than "TRUE" is ignored without a popup.
			MsgSyncAthleticPointResult res = cell.getData<MsgSyncAthleticPointResult>();
			if(res.Result == "TRUE")
			{
				AthleticPoint = res.AthleticPoint;
				updateBinding("AthleticPoint");
			}
		}
		
		public void requestAthleticInfo(int id)
		{
			// CharacterId is the asking player and QueryId is the player looked up.
			MsgGetCharacterDetailedData  vo = new MsgGetCharacterDetailedData();
			vo.CharacterId = mMainModel.roleId;
			vo.QueryId = id;
			sendSocket(3703 ,vo);
		}
	}
}
