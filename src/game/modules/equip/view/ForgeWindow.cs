/*
 * Shows a forge shop for the type passed to show, where 3 and 4 choose the title. Start requests
 * that shop's data, and Refresh, given the MsgGetShopResult, rebuilds the cost row and fills the
 * item cell and attribute labels from the first shop item. Cost widgets are clones of the hidden
 * xiaohao1 template, tracked so each Refresh destroys the previous set. The forge button buys
 * mItemId. The refresh button refreshes at once, or opens ExpendGoldTipWindow first when the cost
 * has key 0. A RongLianZhi binding added in Start keeps the rongzhuzhi label current until dispose
 * removes it.
 */
using game.modules.config.models.dbvo;
using game.modules.equip.model;
using System.Collections.Generic;
using game.common.components;
using game.common.utils;
using game.modules.config.models;
using game.modules.store.model;
using game.modules.store.views;
using game.service.data;
using UnityEngine;
using teltabex.commands;
using teltabex.mvc;
namespace game.modules.equip.view {
	public class ForgeWindow : WWindow {
		
		/// <summary>
		/// Every clone made through SetCopyObjState, destroyed at the start of the next Refresh.
		/// </summary>
		private List<GameObject> mDisposeObjList=new List<GameObject>();
		/// <summary>
		/// Cost of the next paid refresh, keyed by cost type or item id. It is replaced only when
		/// no free refresh is left and starts empty, so a refresh click before any paid cost is
		/// known goes straight to the request.
		/// </summary>
		private Dictionary<int,int> mRefreshExpendDic=new Dictionary<int, int>();
		
		private UILabel mrongzhuzhi;
		private UILabel mBasicAtt;
		private UILabel mMainAtt;
		private UILabel mAddAtt;
		private UILabel mxiaohaorongzhuDes;
		
		private UILabel mshuaxinDes;
		private ItemCell mItemCell;
		private UILabel mTitle;
		private FilledProgressBar mjindutiao;
		private GameObject xiaohao1;

		private StoreModel mStoreModel;
		private EquipModel mEquipModel;
		/// <summary>
		/// Shop type from show; it also serves as the shop id in the buy and direct refresh
		/// requests.
		/// </summary>
		private int type;
		private int mItemId;
		private MsgGetShopResult mWindowdata;
		public ForgeWindow() {
		}
		public override void show(object param=null) {
			base.show(param);
			// param must be a boxed int, because the cast throws on null or any other type.
			type =(int)param;
		}

		protected override void Start()
		{
			base.Start();
			mrongzhuzhi = getChildComponentByName<UILabel>("rongzhuzhi");
			mEquipModel = mvcCharge.fetchModel<EquipModel>();
			mrongzhuzhi.text = "[00baff]" + mEquipModel.RongLianZhi.ToString()+"[-]";
            // Keeps the label in step with later RongLianZhi changes; dispose removes this
            // binding.
            mEquipModel.addDataBinding(Updateronglianzhi, "RongLianZhi");
			mMainAtt = getChildComponentByName<UILabel>("MainProp");
			mBasicAtt=getChildComponentByName<UILabel>("basicProp");
			mjindutiao = getChildComponentByName<FilledProgressBar>("Empty_Qianghuaxing/Sprite_1");
			mAddAtt=getChildComponentByName<UILabel>("txtAddProp");
			mxiaohaorongzhuDes=getChildComponentByName<UILabel>("Des_0");
			mshuaxinDes=getChildComponentByName<UILabel>("Des_1");
			mTitle=getChildComponentByName<UILabel>("Title");

			// Any type other than 3 or 4 leaves the title text as it is.
			if (type==3) {
				mTitle.text="普通锻造";
			}else if(type==4)
				mTitle.text="高级锻造";
			mItemCell = getChildComponentByName<ItemCell>("ItemCell");
			xiaohao1 = getChildObjectByName("xiaohao1");
			
			// The template stays hidden; only its clones are shown.
			xiaohao1.SetActive(false);

			mStoreModel = mvcCharge.fetchModel<StoreModel>();

			mStoreModel.request_MsgGetShopData((int)type);
			
		}
		/// <summary>
		/// The binding passes the new value as a boxed int.
		/// </summary>
		private void Updateronglianzhi(object param)
		{
				
			mrongzhuzhi.text="[00baff]"+((int)param).ToString()+"[-]";
		}
		public void Refresh(object param)
		{

			// Old clones are destroyed first, so repeated Refresh calls do not stack cost widgets.
			foreach (var item in mDisposeObjList) {
				GameObject.DestroyImmediate(item);
			}
			mDisposeObjList.Clear();
			MsgGetShopResult result=param as MsgGetShopResult;
			
			mWindowdata=result;
			// While free refreshes remain, a single label clone shows their count, moved 70 left
			// of the default spot to (-70, -376).
			if(result.CanUseFreeRefesh>0)
			{
				GameObject copyobj=(GameObject)GameObject.Instantiate(xiaohao1);
				SetCopyObjState(copyobj);

				copyobj.transform.localPosition=new Vector3(copyobj.transform.localPosition.x-70,copyobj.transform.localPosition.y,0);
				copyobj.GetComponent<UISprite>().spriteName=string.Empty;
				copyobj.GetComponentInChildren<UILabel>().text="免费"+result.CanUseFreeRefesh+"次";
			}
			else
			{
				int expendid=mStoreModel.GetExpendIdByShopId(result.ShopId);
				
				// Looks up the cost of the refresh after the ones already made; with 2 made it
				// asks for the cost of the 3rd.
				Dictionary<int,int> mExpendDic=mStoreModel.GetExpendDic(expendid,result.RefreshCounts+1);
				mRefreshExpendDic=mExpendDic;
				if(mExpendDic.Count>0)
				{
					ShowExpendInfo(mExpendDic);
				}
				else
				{
					// An empty cost falls back to the same free-count label.
					GameObject copyobj=(GameObject)GameObject.Instantiate(xiaohao1);
					SetCopyObjState(copyobj);
					
					copyobj.transform.localPosition=new Vector3(copyobj.transform.localPosition.x-70,copyobj.transform.localPosition.y,0);
					copyobj.GetComponent<UISprite>().spriteName=string.Empty;
					copyobj.GetComponentInChildren<UILabel>().text="免费"+result.CanUseFreeRefesh+"次";
				}
			}
		
			if(result.ShopItems!=null)
			{
				// Only the first shop item is shown and bought; with ShopItems null the item area
				// keeps its previous content.
				StructShopItemInfo shopIteminfo=result.ShopItems.ShopItems[0];
				mItemId=shopIteminfo.Id;
				mxiaohaorongzhuDes.text="[ffd200]打造需消耗"+shopIteminfo.Price+"熔铸值[-]";
				CEquipmentDBModel equipModel=mvcCharge.fetchModel<CEquipmentDBModel>();
				
				CEquipmentVO equipvo=equipModel.getCEquipmentVO(shopIteminfo.ItemTempletId);
				mItemCell.setIcon(equipvo.icon);
				string str="LV."+shopIteminfo.Level+" "+equipvo.name;
				mItemCell.setDescription(Utils.getRichColorTextByQuality(str , shopIteminfo.ItemQuailty));
				mItemCell.setQuality(shopIteminfo.ItemQuailty);
				mItemCell.setStrongVisible(false);
				
				SturctItemInfo itemInfo=shopIteminfo.ItemInfo;
				StructEquipAttribute attribute=itemInfo.Attribute;

				// The profession comes from the equipment config row for the item's template id.
				mBasicAtt.text="职业："+mEquipModel.JudgeProfession(mvcCharge.fetchModel<CEquipmentDBModel>().getCEquipmentVO(itemInfo.ItemTempletId).professionRequire);
				mMainAtt.text="[ff0000]"+mEquipModel.getEquipMainProp(attribute.BaseAttribute[0])+"[-]";
				
				string strgod=null;
				if(itemInfo.ItemGodFlg==1)
				{
					mItemCell.showGodEffect(true);
					getChildByName("Empty_Qianghuaxing").visible=true;
					// Each god level adds 10 percent, so level 7 fills the bar to 70.
					mjindutiao.percent=10* attribute.GodProperty.Level;
                    strgod = mEquipModel.getEquipGodProp(attribute.GodProperty.Type, attribute.GodProperty.Value);
                    strgod = Utils.getRichColorTextByQuality(strgod, 5);
                    strgod = "神 属性\n" + strgod + "\n";
				}
				else
				{
					mItemCell.showGodEffect(false);
					getChildByName("Empty_Qianghuaxing").visible=false;
				}
				// For non-god items strgod is still null, and concatenating null in C# yields just
				// the appended text.
				string strAdd=string.Empty;
				if(attribute.AdditionAttribute.Count==0)
					strgod += "无附加属性";
				else
				{
					foreach (var item in attribute.AdditionAttribute) {
						strAdd+= mEquipModel.getEquipAddProp(item)+"\n";
					}
                    strgod += Utils.getRichColorTextByQuality(strAdd , 3);
				}
                mAddAtt.text = strgod;
			}

		}
		/// <summary>
		/// Parents the clone to the window with unit scale and the default spot (0, -376), and
		/// registers it for destruction. Callers set their own position afterwards, because this
		/// call overwrites it.
		/// </summary>
		private void SetCopyObjState(GameObject obj)
		{
			obj.SetActive(true);
			obj.transform.parent=transform;
			obj.transform.localScale=new Vector3(1,1,1);
			obj.transform.localPosition=new Vector3(0,-376,0);
			mDisposeObjList.Add(obj);
		}
		public override void onTargetClick (teltabex.display.DisplayObject objTarget)
		{
			base.onTargetClick(objTarget);
			switch (objTarget.name) {
			case "dazao":
				// Buys the item id recorded by the last Refresh.
				mStoreModel.requset_MsgShopBuyData(type,mItemId);
				break;
			case "shuaxin":
				
				// Key 0 in the cost triggers the confirmation window, whose remember key depends
				// on whether type is 3.
				if(mRefreshExpendDic.ContainsKey(0))
				{
					int isFundType=(int)dataFromShow;
					ExpendGoldTipWindow.Data datamask=new ExpendGoldTipWindow.Data();
					datamask.mSureFunl=SureDelegate;
					
					if(type==3)
					{
						datamask.rememberkey=ExpendGoldTipWindow.DataType.Store_CommonForge_Refresh;
					}
					else
					{
						datamask.rememberkey=ExpendGoldTipWindow.DataType.Store_GaojiForge_Refresh;
					}
					datamask.mContentFun=GetRefreshShopTipInfo;
					
					sendCommand<OpenWindowCommand>(new teltabex.vo.WindowVO("ExpendGoldTipWindow",datamask));
				}
				else
				{
					mStoreModel.request_MsgShopRefreshData(type);
				}
				break;
			}
		}
		/// <summary>
		/// Runs when the cost confirmation is accepted, and refreshes by the shop id from the last
		/// result.
		/// </summary>
		private void SureDelegate()
		{
			mStoreModel.request_MsgShopRefreshData(mWindowdata.ShopId);
		}
		/// <summary>
		/// Builds the confirmation text from each cost amount and its money type description, in
		/// dictionary order.
		/// </summary>
		private string GetRefreshShopTipInfo()
		{
			string str="你确定要消耗";
			foreach (KeyValuePair<int, int> item in mRefreshExpendDic) {
				str+=item.Value+mStoreModel.GetMoneyTypeDes(item.Key);
				
			}
			str+="刷新锻造商店吗?";
			return str;
		}
		public override void dispose ()
		{
			// Removes the binding so the model stops calling into this disposed window.
			mEquipModel.removeDataBinding(Updateronglianzhi,"RongLianZhi");
			base.dispose ();
		}
		private void SetPosition(int cout,Vector3[] mArray)
		{
			// Only counts 1 and 2 get positions; for any other count the slots keep their default
			// zero vectors.
			switch (cout) {
			case 1:
				mArray[0]=new Vector3(0,-376,0);
				break;
			case 2:
				mArray[0]=new Vector3(-75,-376,0);
				mArray[1]=new Vector3(120,-376,0);
				break;
			}
		}
		
		
		private void ShowExpendInfo(Dictionary<int,int> mExpendDic)
		{
			// A caption clone placed at (-290, -376) comes first, then one clone per cost entry,
			// placed by slot in dictionary order.
			GameObject tempobj=GameObject.Instantiate(xiaohao1) as GameObject;
			SetCopyObjState(tempobj);
			tempobj.GetComponent<UISprite>().spriteName=" ";
			tempobj.GetComponentInChildren<UILabel>().text="刷新消耗：";
			tempobj.transform.localPosition=new Vector3(-290,-376,0);
			int cout=mExpendDic.Count;
			Vector3[] mArray=new Vector3[cout];
			SetPosition(cout,mArray);
			int count=0;
			foreach (KeyValuePair<int, int> item in mExpendDic) {
				// Keys 0 and 1 show an icon and the amount. Keys 2 to 4 show a text label shifted
				// 50 left of their slot. Any other key is read as an equipment template id whose
				// config icon is used.
				switch (item.Key) {
				case 0:
					GameObject copyobj=GameObject.Instantiate(xiaohao1) as GameObject;
					
					SetCopyObjState(copyobj);
					copyobj.GetComponent<UISprite>().spriteName="com_YuanBao";
					
					if(copyobj.GetComponentInChildren<UILabel>()!=null)
					{
						copyobj.GetComponentInChildren<UILabel>().text=item.Value.ToString();
					}
					else
					{
						MonoBehaviour.print(copyobj.transform.childCount);
					}
					copyobj.transform.localPosition=mArray[count];
					count++;
					break;
				case 1:
					GameObject copyobj1=GameObject.Instantiate(xiaohao1) as GameObject;
					SetCopyObjState(copyobj1);
					copyobj1.GetComponent<UISprite>().spriteName="com_JinBi";
					copyobj1.GetComponentInChildren<UILabel>().text=item.Value.ToString();
					copyobj1.transform.localPosition=mArray[count];
					count++;
					
					break;
				case 2:
					GameObject copyobj2=GameObject.Instantiate(xiaohao1) as GameObject;
					 SetCopyObjState(copyobj2);
					copyobj2.GetComponent<UISprite>().spriteName=" ";
					copyobj2.GetComponentInChildren<UILabel>().text="竞技点："+item.Value;
					copyobj2.transform.localPosition=new Vector3(mArray[count].x-50,mArray[count].y,0);

					count++;
					break;
				case 3:
					GameObject copyobj3=GameObject.Instantiate(xiaohao1) as GameObject;
					SetCopyObjState(copyobj3);
					copyobj3.GetComponent<UISprite>().spriteName=" ";
					copyobj3.GetComponentInChildren<UILabel>().text="熔铸值："+item.Value;
					copyobj3.transform.localPosition=new Vector3(mArray[count].x-50,mArray[count].y,0);
					
					count++;
					break;
				case 4:
					GameObject copyobj4=GameObject.Instantiate(xiaohao1) as GameObject;
					SetCopyObjState(copyobj4);
					copyobj4.GetComponent<UISprite>().spriteName=" ";
					copyobj4.GetComponentInChildren<UILabel>().text="贡献值："+item.Value;
					copyobj4.transform.localPosition=new Vector3(mArray[count].x-50,mArray[count].y,0);
					count++;
					break;
				default:
					GameObject copyobje = GameObject.Instantiate(xiaohao1) as GameObject;
					SetCopyObjState(copyobje);
					copyobje.transform.localPosition=mArray[count];
					CEquipmentDBModel mEquipConfig = mvcCharge.fetchModel<CEquipmentDBModel>();
					CEquipmentVO vo = mEquipConfig.getCEquipmentVO(item.Key);
					copyobje.GetComponent<UISprite>().spriteName=vo.icon;
					copyobje.GetComponentInChildren<UILabel>().text=item.Value.ToString();
					count++;
					break;
				}
			}
			
		}
	}
}
