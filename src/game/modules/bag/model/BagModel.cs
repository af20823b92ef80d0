/*
 * Keeps the client's copy of the bag in step with the server over socket messages, with equipment
 * and other items held in two separate lists. requestInitBagInfo must run first, because it
 * creates the ItemId lookup that _addToBag and the sync handlers rely on. Its reply rebuilds both
 * lists. Later change messages remove, update and add entries through that lookup. After each
 * change the model re-runs the better-equipment check and the pet-compound check, then notifies
 * bindings. Other models and views query it for equipment per body slot, comparisons by fight
 * power, counts per template and whether the bag is full.
 */
using System;
using game.common.vo;
using game.common.model;
using game.modules.mainModule.model;
using game.service.socket;
using game.service.protocols;
using game.service.data;
using game.modules.bag.model.vo;
using game.modules.equip.model;
using System.Collections.Generic;
using game.modules.equip.commands;
using game.modules.config.models;
using game.modules.roleModule.model;
using game.modules.config.models.dbvo;
using teltabex.assistants.ui;


namespace game.modules.bag.model{
	public class BagModel : WGameModel
	{		
		/// <summary>
		/// Entries whose template type is 1. A new list replaces this one on each full bag reply.
		/// </summary>
		public List<BagItemVO> allEquips=new List<BagItemVO>();
		/// <summary>
		/// Entries whose template type is 2, sorted by _sortByQuality after loads and after
		/// additions.
		/// </summary>
		public List<BagItemVO> allItems=new List<BagItemVO>();
		private CEquipmentDBModel m_equipDB;
		public int postionForEquip; //脱下装备扔到背包时，装备不知道放在哪个位置，记下来！
		public int PackSize;//背包容量
		/// <summary>
		/// Set by _checkCanExchangeGhost when the bag holds enough of any pet template's compound
		/// item.
		/// </summary>
		public bool CanExchangeGhost = false;
		private EquipModel m_equipModel;
		private MainModel m_mainModel;
		/// <summary>
		/// Keyed by the server ItemId. It also holds entries whose template type puts them in
		/// neither list.
		/// </summary>
		private Dictionary<int, BagItemVO> m_dicItems; // 用于查找背包中的道具
		public BagModel ()
		{
		}


		protected override void _initModel() {
			base._initModel ();
			m_mainModel = mvcCharge.fetchModel<MainModel>();
			m_equipDB=this.mvcCharge.fetchModel<CEquipmentDBModel>();
			m_equipModel=this.mvcCharge.fetchModel<EquipModel>() as EquipModel;

			this.addSocketCallBack(SocketCommands.BAG_INFO, this._onBagDataReceived);//接收背包信息
			this.addSocketCallBack(SocketCommands.USE_ITEM, this._onItemUsed); 
			this.addSocketCallBack(SocketCommands.SELL_ITEM, this._onItemSelled);
			this.addSocketCallBack(504, this._MsgExtendPackageResult);			
			
			// Command 138 carries incremental bag changes, which _syncBagItem handles.
			this.addSocketCallBack(138, this._syncBagItem);

		}

		/*请求初始化背包信息*/
		public void	requestInitBagInfo(){
			// The lookup is created before the request is sent, because _addToBag and the sync
			// handlers use it without a null check.
			this.m_dicItems = new Dictionary<int, BagItemVO>();
			MsgPackItemInfoData  data= new MsgPackItemInfoData();
			data.CharacterId=this.m_mainModel.roleInfo.CharacterId;		
			this.sendSocket(SocketCommands.BAG_INFO, data);
		}

		public void	requestBagInfo(){}		

		/**
		 * 服务返回背包信息
		 */
		private void _onBagDataReceived(SocketReceivedCommandCell cell) {
			if(true){
				MsgPackItemInfoResult ret=cell.getData<MsgPackItemInfoResult>();	
				this.PackSize=ret.PackSize;
				// Both lists are rebuilt from the reply, so entries from earlier replies are
				// dropped from them.
				this.allEquips = new List<BagItemVO>();
				this.allItems = new List<BagItemVO>();;
				foreach(SturctItemInfo it  in ret.ItemInfo)
				{
					BagItemVO bvo=_addToBag(it);
				}
				// Only the item list is sorted here; equipment lists are sorted when they are
				// queried.
				this.allItems.Sort(this._sortByQuality);

				// This runs after both lists are complete, so the role model compares against the
				// current equipment.
				this.mvcCharge.fetchModel<RoleModel>().checkBetterEquips();

				this._checkCanExchangeGhost();
				updateBinding("allItems");
			}
		}

		private void _syncBagItem(SocketReceivedCommandCell cell)
		{
			MsgSysPackChangeResult retdata = cell.getData<MsgSysPackChangeResult>();
			// Removals run before updates and additions. An id that is removed and re-sent as new
			// in the same message therefore ends up as a freshly built entry.
			if(retdata.ItemIds.Count>0)
			{
				foreach (int itemId in retdata.ItemIds)
				{
					this._removeBagItem(itemId);
				}
			}
			if(retdata.ItemInfos.Count>0)
			{
				foreach (SturctItemInfo it in retdata.ItemInfos)
				{
					// Unknown ids are ignored, and for known ones only info is replaced.
					this._updateBagItem(it);
				}
			}

			if(retdata.NewItemInfos.Count>0)
			{
				foreach(SturctItemInfo it  in retdata.NewItemInfos)
				{
					this._addToBag(it);
				}	
				// The item list is re-sorted only when something was added.
				this.allItems.Sort(_sortByQuality);
			}
			this.mvcCharge.fetchModel<RoleModel>().checkBetterEquips();
			this._checkCanExchangeGhost();
			this.updateBinding("allItems");
		}

		/*检查是否可以合成精灵*/
		private void _checkCanExchangeGhost()
		{
			CPetTemplateDBModel m_gPetDB=this.mvcCharge.fetchModel<CPetTemplateDBModel>();
			Dictionary<int,ObjectVO> dictemplate=m_gPetDB.getCollection() as Dictionary<int,ObjectVO>;
			// The old value is kept so the binding fires only when the result changes.
			bool tempCanExGhost=this.CanExchangeGhost;
			this.CanExchangeGhost=false;
			foreach(KeyValuePair<int, ObjectVO> pair in dictemplate)
			{
				CPetTemplateVO temp=pair.Value as CPetTemplateVO;
				// Stack sizes of the compound item are summed across entries; for example, stacks
				// of 3 and 4 meet a need of 7.
				if(this.getItemCounts(temp.compoundNeedItem)>=temp.compoundNeedCounts)
				{
					this.CanExchangeGhost=true;
					break;
				}
			}
			if(tempCanExGhost!=this.CanExchangeGhost)this.updateBinding("CanExchangeGhost");
		}

		/*请求使用一个道具*/
		public void requestUseItem(BagItemVO bagItemVO)
		{
			MsgUseItemData useItemData=new MsgUseItemData();
			useItemData.CharacterId=this.m_mainModel.roleId;
			useItemData.ItemId=bagItemVO.info.ItemId; 
			// Always uses one unit, with EquipType 1 for the character; the pet overload sends 2
			// and the pet id. The slot comes from postionForEquip, which callers set beforehand.
			useItemData.ItemCount=1;
			useItemData.EquipPosition=this.postionForEquip;
			useItemData.EquipType=1;
			this.sendSocket(SocketCommands.USE_ITEM, useItemData);
		}
		
		/*请求使用一个道具给宠物用 */
		public void requestUseItem(BagItemVO bagItemVO,int PetId)
		{
			MsgUseItemData useItemData=new MsgUseItemData();
			useItemData.CharacterId=this.m_mainModel.roleId;
			useItemData.ItemId=bagItemVO.info.ItemId; 
			useItemData.ItemCount=1;
			useItemData.EquipPosition=this.postionForEquip;
			useItemData.EquipType=2;
			useItemData.PetId=PetId;
			this.sendSocket(SocketCommands.USE_ITEM, useItemData);
		}
		

		/*使用一个道具后的响应*/
		private void _onItemUsed(SocketReceivedCommandCell cell)
		{
			MsgUseItemResult ret=cell.getData<MsgUseItemResult>();
			// Result is compared as the text FALSE; on failure only the server's message is shown.
			if(ret.Result=="FALSE")
			{
				PopUpTextManager.getInstance().add(ret.ResultInfo);
				return;
			}
			else
			{
				if(ret.ItemType==1)
				{
					// Item type 1 triggers an equipment refresh command; type 2 has no extra step.
					this.sendCommand<RefreshEquipsInfoOnwareCommand>(null);
				}
				else if(ret.ItemType==2)
				{
					
				}
				this.requestBagInfo();    
			}
		}

		//消耗道具请求--出售物品
		public void requestSaleItem(BagItemVO bagItemVO)
		{						
			MsgSellItemData sellItemData=new MsgSellItemData();
			sellItemData.CharacterId=this.m_mainModel.roleId;
			StructSellItem  sitem=new StructSellItem();
			// Sells the whole stack, not a single unit.
			sitem.ItemCount=bagItemVO.info.ItemStack;
			sitem.ItemId=bagItemVO.info.ItemId; 
			sellItemData.SellItems.Add(sitem);
			this.sendSocket(SocketCommands.SELL_ITEM, sellItemData);
		}

		//消耗道具请求--批量出售
		public void requestSaleItems(List<BagItemVO> its)
		{						
			MsgSellItemData sellItemData=new MsgSellItemData();
			sellItemData.CharacterId=this.m_mainModel.roleId;
			// All chosen entries go into one message, each with its full stack.
			foreach(BagItemVO  bagItemVO  in its)
			{
				StructSellItem  sitem=new StructSellItem();
				sitem.ItemCount=bagItemVO.info.ItemStack;
				sitem.ItemId=bagItemVO.info.ItemId; 
				sellItemData.SellItems.Add(sitem);
			}
			this.sendSocket(SocketCommands.SELL_ITEM, sellItemData);
		}

		/*物品出售以后立马返回所有道具*/
		private void _onItemSelled(SocketReceivedCommandCell cell)
		{			
			MsgSellItemResult ret=cell.getData<MsgSellItemResult>();
			
			// Success is the text TRUE, and the popup shows the coins gained.
			if(ret.Result=="TRUE"){
				PopUpTextManager.getInstance().add("物品出售，获得银币:"+ret.Coin);
				requestBagInfo(); 
			}else{				
				PopUpTextManager.getInstance().add("[FF2F2F]物品出售失败！[-]");							
			}
		}
		/*为背包扩张请求数据*/
		public void request_MsgExtendPackageData()
		{
			MsgExtendPackageData data=new MsgExtendPackageData();
			data.CharacterId=this.m_mainModel.roleId;
			this.sendSocket(504, data);
		}
		/*接受背包扩张请求数据的回调*/
		private void _MsgExtendPackageResult(SocketCommandCell cell)
		{
			MsgExtendPackageResult ret=cell.getData<MsgExtendPackageResult>();
			if(ret.Result=="TRUE")
			{
				// Takes the server's new capacity as given rather than adding to the old value.
				this.PackSize=ret.PackageCount;
				this.updateBinding("PackSize");
				//为了更新背包格子状态，需要重新请求背包数据！
				this.requestBagInfo();
				PopUpTextManager.getInstance().add("背包扩展成功");
			}
			else
			{
				PopUpTextManager.getInstance().add("[FF2F2F]"+ret.ResultMsg+"[-]");
			}
		}

		/*把物品加入到背包中,不同型物品，放到不同容器里*/
		private BagItemVO _addToBag(SturctItemInfo it){
			// A duplicate ItemId returns null, as does an item whose template id has no equipment
			// config entry.
			if(this.m_dicItems.ContainsKey(it.ItemId))
			{
				return null;
			}
			BagItemVO itVO=new BagItemVO();
			itVO.cdata=this.m_equipDB.getCEquipmentVO(it.ItemTempletId);
			if(itVO.cdata==null)
			{
				return null;
			}
			itVO.info=it;
			if(itVO.cdata.type==1)
			{
				allEquips.Add(itVO);
				try{
					// The main property text comes from the first base attribute. If reading it
					// throws, the entry gets placeholder text and still stays in the bag.
					itVO.mainPropDesc=this.m_equipModel.getEquipMainProp(itVO.info.Attribute.BaseAttribute[0]);
				}catch(Exception er){
					UnityEngine.MonoBehaviour.print("装备无主属性:"+itVO.cdata.name+":"+itVO.cdata.id+er.Message);
					itVO.mainPropDesc="主属性丢失";
				}
				
			}
			else if (itVO.cdata.type==2)
			{
				allItems.Add(itVO);				
			}				
			// Types other than 1 and 2 are registered here but appear in neither list.
			this.m_dicItems.Add(itVO.info.ItemId,itVO);
			return itVO;
		}

		private void _updateBagItem(SturctItemInfo it)
		{
			BagItemVO itInBag=null;
			// Template data and main property text stay as they were first built.
			this.m_dicItems.TryGetValue(it.ItemId,out itInBag);
			if(itInBag==null)return;
			itInBag.info=it;
		}

		private void _removeBagItem(int itemId)
		{
			BagItemVO itInBag=null;
			this.m_dicItems.TryGetValue(itemId,out itInBag);
			if(itInBag==null)return;
			// The entry is dropped from the lookup and from whichever list holds it.
			this.m_dicItems.Remove(itemId);
			if(this.allEquips.IndexOf(itInBag)>-1)
			{
				this.allEquips.Remove(itInBag);
			}
			else if(this.allItems.IndexOf(itInBag)>-1)
			{
				this.allItems.Remove(itInBag);
			}
		}

		/**根据一个部位，找到该部位上的装备，规律是：一个部位上会有多个武器。根据职业，找出匹配的装备*/
		public List<BagItemVO> getEquipsByBodyType (int Profession,int EquipPosition,bool bSort=false)
		{
			// Slot 7 is searched as 6 and slot 9 as 8, so each pair shares one set of candidates.
			if (EquipPosition == 7) {
					EquipPosition = 6;
				} else if (EquipPosition == 9) {
				EquipPosition = 8;
			}
			int mpro=Profession;
			List<BagItemVO> theOnes=new List<BagItemVO> ();
			if (this.allEquips != null) {
				foreach (BagItemVO bvo in allEquips) {
					// A profession requirement of 0 matches any profession.
					if(bvo.cdata.professionRequire==0||bvo.cdata.professionRequire==mpro)
					{
						if (bvo.cdata.bodyType == EquipPosition) {
							theOnes.Add (bvo);
						}
					}
				}
			}
			// Sorted only when asked, by fight power and then quality, both descending.
			if(bSort)
				theOnes.Sort(_sortOnPower);
			
			return theOnes;
		}

		//查找该位置是不是还有比装备更好的装备

		public bool hasBetterEquipThan(BagItemVO bvo,int Profession, int pos)
		{
			List<BagItemVO> list=this.getEquipsByBodyType (Profession, pos);
			int power,quality,isgod;
			if(bvo==null)
			{
				// With no current piece, power -1 makes any candidate with non-negative fight
				// power count as better.
				power=-1;
				quality=-1;
				isgod=0;
			}
			else
			{
				// If the current piece needs another profession, any usable candidate in the slot
				// counts as better regardless of stats.
				if(bvo.cdata.professionRequire!=0&&bvo.cdata.professionRequire!=Profession)
				{
					//当前装备不适合这个角色

					if(list.Count>0)return true;  //有办法直接替换了

				}
				SturctItemInfo serEquipInfo=bvo.info;
				power=serEquipInfo.ItemFightPower;
				quality=serEquipInfo.ItemQulity;
				isgod=serEquipInfo.ItemGodFlg;
			}

			foreach(BagItemVO vitem in list)
			{
				if(this.isBetterThan(vitem.info,power,quality,isgod))
				{
					return true;
				}
			}
			return false;
		}
		/**装备a是否比装备b更好*/
		public bool isBetterThan(BagItemVO voa,BagItemVO vob)
		{
			return this.isBetterThan(voa.info,vob.info);
		}
		/**服务器装备数据a是否比b更好*/
		public bool isBetterThan(SturctItemInfo a,SturctItemInfo b)
		{
			return this.isBetterThan(a,b.ItemFightPower,b.ItemQulity,b.ItemGodFlg);
		}
		
		/**服务器装备数据a是否比给定的战力、神器标记和品质更好*/
		public bool isBetterThan(SturctItemInfo a,int nPower,int nQlt,int nGod)
		{
			// Fight power is compared first, then the god flag, then quality. For example, with
			// power 500 on both sides and flag 0 on both, quality 4 against 3 returns true, while
			// equal values on all three return false.
			if(a.ItemFightPower>nPower)
			{
				return true;
			}
			else if(a.ItemFightPower==nPower)
			{
				if(a.ItemGodFlg>nGod)
				{
					return true;
				}
				else if(a.ItemGodFlg<nGod)
				{
					return false;
				}
				else
				{
					if(a.ItemQulity>nQlt)return true;
				}
			}
			return false;
		}


		/// <summary>
		/// Orders by fight power descending, with quality descending breaking ties.
		/// </summary>
		private int _sortOnPower(BagItemVO it1,BagItemVO it2){
			if(it1.info.ItemFightPower>it2.info.ItemFightPower)return -1;
			if(it1.info.ItemFightPower<it2.info.ItemFightPower)return 1;
			if(it1.info.ItemQulity>it2.info.ItemQulity)return -1;
			if(it1.info.ItemQulity<it2.info.ItemQulity)return 1;
			return 0;
		}

		/*得到背包数量限制的装备*/
		public List<BagItemVO> getEquipsForBag(int nQ){

			List<BagItemVO> templist;
			// A quality above 0 filters matching equipment into a new list. Otherwise allEquips
			// itself is sorted and returned, so the bag's own order changes too.
			if(nQ>0)
			{
				templist=new List<BagItemVO>();
				foreach(BagItemVO  bagItemVO  in allEquips)
				{
					if(bagItemVO.info.ItemQulity==nQ)
					{
						templist.Add(bagItemVO);
					}
				}
			}
			else
			{
				templist=allEquips;
			}
			templist.Sort(_sortForBag);

			return templist;
		}

		private int _sortForBag(BagItemVO a,BagItemVO b){
			// God flag 1 sorts before 0, then quality descending, required level descending, body
			// slot ascending and strengthening descending.
			if(a.info.ItemGodFlg==1&&b.info.ItemGodFlg==0)return -1;
			if(a.info.ItemGodFlg==0&&b.info.ItemGodFlg==1)return 1;

			if(a.info.ItemQulity>b.info.ItemQulity)return -1;
			else if(a.info.ItemQulity<b.info.ItemQulity)return 1;

			if (a.cdata.levelRequire>b.cdata.levelRequire)return -1;
			else if(a.cdata.levelRequire<b.cdata.levelRequire)return 1;		

			if (a.cdata.bodyType<b.cdata.bodyType)return -1;
			else if(a.cdata.bodyType>b.cdata.bodyType)return 1;

			if(a.info.ItemStreng>b.info.ItemStreng)return -1;
			else if(a.info.ItemStreng<b.info.ItemStreng)return 1;
			
			return 0;
		}
		
		
		private int _sortByQuality(BagItemVO a, BagItemVO b){
			// Higher quality comes first, and ties are ordered by template id ascending.
			if(a.info.ItemQulity<b.info.ItemQulity)return 1;
			else 
			if(a.info.ItemQulity==b.info.ItemQulity)
			{
				if(a.cdata.id>b.cdata.id)return 1;
				if(a.cdata.id<b.cdata.id)return -1;
				return 0;
			}
			else
			{
				return -1;
			}			
		}

		/*检查背包是否已满*/
		public bool checkBagFull(int n=0)
		{
			// Counts only equipment entries plus n more. With PackSize 50, 48 equipment entries
			// and n of 2, it reports full.
			return this.PackSize<=this.allEquips.Count+n;
		}

		/*查找某种物品有几个*/
		public int getItemCounts(int id)
		{
			int i=0;
			foreach(BagItemVO  bagItemVO  in allItems)
			{
				if(bagItemVO.cdata.id == id)
				{
					// Sums stack sizes across every entry of that template.
					i+=bagItemVO.info.ItemStack;
				}
			}
			return i;
		}

		/*设置某种物品有几个*/
		public void setItemCounts(int id,int count)
		{
			foreach(BagItemVO  bagItemVO  in allItems)
			{
				if(bagItemVO.cdata.id == id)
				{
					// Writes count into every stack of that template rather than splitting it
					// between them.
					bagItemVO.info.ItemStack=count;
				}
			}			
		
		}


		
		public override void dispose()
		{
			// Drops model references before the base cleanup runs.
			this.m_equipDB=null;
			this.m_mainModel=null;
			base.dispose();
		}
	}
}
