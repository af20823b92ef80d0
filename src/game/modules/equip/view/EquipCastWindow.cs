/*
 * Runs equipment casting. The player picks one main item, either through the type selection window
 * or through show's param, plus material items picked through ItemSelectWindow or auto-filled up
 * to five. An estimated success rate is computed from the level and quality differences between
 * them. Casting sends the main item and the materials to EquipModel, clears the materials, plays
 * the effect and disables the cast button until the BagModel "allItems" binding fires. Picking a
 * new main item always clears the materials. The casting value label follows EquipModel's
 * "RongLianZhi" binding, and both bindings are added in Awake and removed in dispose.
 */
using game.common.consts;
using game.modules.bag.model;
using game.modules.bag.model.vo;
using game.modules.equip.model;
using game.modules.equip.model.vo;
using game.modules.equip.view.comps;
using game.modules.loginModule.commands;
using game.modules.roleModule.model;
using game.service.data;
using System.Collections.Generic;
using UnityEngine;
using teltabex.assistants.ui;
using teltabex.assistants.ui.comps;
using teltabex.commands;
using teltabex.display;
using teltabex.mvc;
using teltabex.vo;

namespace game.modules.equip.view
{
    public class EquipCastWindow : WWindow
    {
        /// <summary>
        /// List view of the chosen materials; its data source is reset together with
        /// mShuiXuanCastEquipList.
        /// </summary>
        private WList Castlist;
        private EquipModel mEquipModel;
        /// <summary>
        /// 挑选出的品质低于底材品质的装备
        /// </summary>
        private List<BagItemVO> mShuiXuanCastEquipList = new List<BagItemVO>();

        /// <summary>
        /// Selection from the type window. Index 0 is the main item used by the cast request, the
        /// rate and refreshResult. It is kept separately from mainEquip.data, which is only set
        /// when the selection is non-empty.
        /// </summary>
        private List<BagItemVO> mainEquipListForChoose = new List<BagItemVO>();

        public WMovieClip castingEff;

        public UILabel txtRate;

        public CastEquipCell mainEquip;

        public EquipCastWindow()
        {

        }

        protected override void Awake()
        {
            base.Awake();
            this.Castlist = this.getChildComponentByName<WList>("EquipSlotList");
            this.mEquipModel = this.mvcCharge.fetchModel<EquipModel>();
            this.mEquipModel.addDataBinding(this._BindRongLianzhi, "RongLianZhi");
            // The value is requested once here; the binding fills the label when it arrives.
            this.mEquipModel.RequestRonglianZhiInfo();

            this.mvcCharge.fetchModel<BagModel>().addDataBinding(this._onBagUpdate, "allItems");

        }

        public override void show(object param = null)
        {
            base.show(param);

            // A param is wrapped as a one-item selection so it takes the same path as a pick from
            // the type window, which also clears the materials.
            if (param != null)
            {
                List<BagItemVO> list = new List<BagItemVO>();
                list.Add((BagItemVO)param);
                this._onMainEquipSelected(list);
            }

        }

        private void _BindRongLianzhi(object Mdate)
        {
            // The label is written only while the window is registered as a view. The bound value
            // must be a boxed int, or the cast throws.
            if (this.mvcCharge.hasView("EquipCastWindow"))
            {
                int temLianZhi = (int)Mdate;
                this.getChildComponentByName<UILabel>("CastValue").text = temLianZhi.ToString();
            }
        }

        private void Click_EquipSlot(DisplayObject it)
        {

            if (mainEquip.data == null)
            {
                PopUpTextManager.getInstance().add("请先选择需要熔铸的装备");
                return;
            }

            // Only clicks on a CastEquipCell open the material picker.
            if (it.GetComponent<CastEquipCell>() != null)
            {
                //去显示素材装备窗口
                this.sendCommand<OpenWindowCommand>(new WindowVO("ItemSelectWindow", null));
                // The view is fetched right after the open command, so the select window must
                // exist once the command returns.
                ItemSelectWindow Select = (ItemSelectWindow)mvcCharge.fetchView("ItemSelectWindow");

                BagModel bagModel = this.mvcCharge.fetchModel<BagModel>();
                List<BagItemVO> allEquips = bagModel.allEquips;

                List<BagItemVO> cds = new List<BagItemVO>();

                int bodyType = ((BagItemVO)mainEquip.data).cdata.bodyType;
                int mainEquipId = ((BagItemVO)mainEquip.data).info.ItemId;

                // Candidates leave out items with a nonzero ItemGodFlg and the main item itself,
                // matched by ItemId.
                foreach (BagItemVO cd in allEquips)
                {
                    //只显示没有洗练过的（ItemGodFlg==0)、且不是主装备的装备
                    if (cd.info.ItemGodFlg == 0 && cd.info.ItemId != mainEquipId)
                    {
                        cds.Add(cd);
                    }
                }
                //添加排序,品质排序，等级需求排序，战斗力排序
                cds.Sort(_Sort);

                // Passes the current materials as the earlier selection, along with 5, the same
                // count _autoFill stops at. The result comes back through onCallback.
                Select.setData(5, this.mShuiXuanCastEquipList, cds, onCallback);
            }
        }
        /// <summary>
        /// 装备熔铸排序，按照品质 等级需求 战斗力排序
        /// </summary>
        private int _Sort(BagItemVO v1, BagItemVO v2)
        {
            // Ascending order: lower quality first, then lower level requirement, then lower fight
            // power. It returns 0 only when all three are equal.
            if (v1.info.ItemQulity > v2.info.ItemQulity)
                return 1;
            else if (v1.info.ItemQulity == v2.info.ItemQulity)
            {
                if (v1.cdata.levelRequire > v2.cdata.levelRequire)
                {
                    return 1;
                }
                else if (v1.cdata.levelRequire == v2.cdata.levelRequire)
                {
                    if (v1.info.ItemFightPower > v2.info.ItemFightPower)
                    {
                        return 1;
                    }
                    else if (v1.info.ItemFightPower == v2.info.ItemFightPower)
                    {
                        return 0;
                    }
                    else
                    {
                        return -1;
                    }
                }
                else
                {
                    return -1;
                }
            }
            else
                return -1;
        }

        private void onCallback(List<BagItemVO> CastEquiplist)
        {
            // Keeps the returned list itself; it then drives the rate and the cast request.
            this.mShuiXuanCastEquipList = CastEquiplist;

            if (this.Castlist != null)
            {
                this.Castlist.setDataSource(CastEquiplist.ToArray());
            }

            this._showRate();
        }

        public override void onTargetClick(DisplayObject objTarget)
        {
            base.onTargetClick(objTarget);

            switch (objTarget.name)
            {
                //熔铸
                case "Sprite_RongZhu":
                    //请求熔铸
                    if (this.mainEquip.data == null)
                    {
                        PopUpTextManager.getInstance().add("请先选择需要熔铸的装备！");
                        return;
                    }
                    // Null covers the state right after doCasting, as well as an empty pick.
                    if (this.mShuiXuanCastEquipList == null || this.mShuiXuanCastEquipList.Count == 0)
                    {
                        PopUpTextManager.getInstance().add("请放入材料装备！");
                        return;
                    }
                    //璀璨等级的装备，不能再熔炼
                    SturctItemInfo mainEquip = this.mainEquipListForChoose[0].info;
                    // Blocks a main item of quality 5 or more that already has ItemGodFlg 1.
                    if (mainEquip.ItemQulity >= 5 && mainEquip.ItemGodFlg == 1)
                    {
                        PopUpTextManager.getInstance().add("此装备不可再熔铸！");
                        return;
                    }

                    string str = string.Empty;
                    // Materials of quality 4 or above are listed in their quality color. Any such
                    // item brings up a confirm box; otherwise casting starts at once.
                    foreach (BagItemVO item in this.mShuiXuanCastEquipList)
                    {
                        if (item.info.ItemQulity >= 4)
                        {
                            str = str + game.common.utils.Utils.getRichColorTextByQuality(item.cdata.name, item.info.ItemQulity) + "\n";
                        }
                    }

                    if (!string.IsNullOrEmpty(str))
                    {
                        //询问确认
                        MsgBox.ask("熔铸的装备含有\n" + str + "你确定要熔铸这些装备吗？", "温馨提示", SureDelegate, string.Empty, null);
                    }
                    else
                    {
                        //直接熔铸
                        this.doCasting();
                    }
                    break;
                //快速选择
                case "Sprite_ShuaiXuan":
                    //清空已选的列表，重新挑选
                    this._autoFill();
                    break;
                case "ItemCell":
                    this.Click_EquipSlot(objTarget);
                    break;
                case "mainEquip":
                    SelecteItemsParams param = new SelecteItemsParams();
                    param.oldSelection = this.mainEquipListForChoose;
                    param.onSelected = _onMainEquipSelected;
                    // needCounts 1 limits the pick to the single main item, and the current
                    // selection is passed as oldSelection.
                    param.needCounts = 1;
                    this.sendCommand<OpenWindowCommand>(new WindowVO("EquipTypeSelecteWindow", param));
                    break;
                // putongdazao has no action here.
                case "putongdazao":
                    break;
                case "gaojidazao":
                    PopUpTextManager.getInstance().add("此功能即将开放！");
                    break;
                //神器进化
                case "shenqiduihuan":
                    this.sendCommand<OpenWindowCommand>(new WindowVO("GodConvertWindow", null));
                    break;
                case "bnHelp":
                    this.sendCommand<ShowHelpWindowCommand>(10012);
                    break;
            }
        }

        /// <summary>
        /// 收到挑选装备选择的结果，需要进行的操作
        /// </summary>
        /// <param name="selectedList"></param>
        private void _onMainEquipSelected(List<BagItemVO> selectedList)
        {
            // An empty selection leaves mainEquip.data as it was while this list becomes empty, so
            // the rate drops to 0. The materials are cleared in every case.
            this.mainEquipListForChoose = selectedList;

            if (selectedList.Count > 0)
            {
                this.mainEquip.data = selectedList[0];
            }

            //清除消耗菜单
            this.mShuiXuanCastEquipList = new List<BagItemVO>();
            this.Castlist.setDataSource(this.mShuiXuanCastEquipList.ToArray());

            this._showRate();
        }

        /// <summary>
        /// 当玩家确认熔铸优质装备时的提示
        /// </summary>
        private void SureDelegate(int button, object objParams)
        {
            // Only button 2 goes on to doCasting; any other button returns without a request.
            if (button == 2)
            {
                //已确认熔铸
                this.doCasting();
            }
            else
            {
                //取消熔铸
                return;
            }
        }

        private void doCasting()
        {
            //请求合并装备的消息
            EquipModel emodel = this.mvcCharge.fetchModel<EquipModel>();
            // The request takes the main item at index 0 and the current material list. The list
            // field is then set to null, and the cast button stays disabled until _onBagUpdate
            // turns it back on.
            emodel.requestMsgCompoundItemData(this.mainEquipListForChoose[0], this.mShuiXuanCastEquipList);

            //更新主窗口的材料装备
            this.mShuiXuanCastEquipList = null;

            this.castingEff.visible = true;
            this.castingEff.playClip("effect");

            //删除材料格子的ID
            this.Castlist.setDataSource(new BagItemVO[] { });

            (getChildByName("Sprite_RongZhu")).enabled = false;

            this._showRate();

            //播放音效
            SE.playSE("snd/cast");
        }

        /// <summary>
        /// 显示成功率
        /// </summary>
        private void _showRate()
        {
            // Each material adds 20, minus 0.6 per level the main item is above it, plus 6 per
            // quality step beyond the main item's quality plus one; the sum is clamped to 0–100.
            // Example: main item level 60, quality 3; material level 50, quality 5. subValue is
            // (int)(10*0.6) = 6 and pinZhiSubLevel is 5-3-1 = 1, so the material adds 20-6+6 = 20,
            // and five such materials reach 100.
            int rate = 0;
            if (this.mainEquipListForChoose.Count == 0)
            {
                rate = 0;
            }
            else if (this.mShuiXuanCastEquipList == null || this.mShuiXuanCastEquipList.Count == 0)
            {
                rate = 0;
            }
            else
            {
                int mLevel = this.mainEquipListForChoose[0].cdata.levelRequire;
                int mQuality = this.mainEquipListForChoose[0].info.ItemQulity;
                foreach (BagItemVO item in this.mShuiXuanCastEquipList)
                {
                    // The cast truncates toward zero: a material 3 levels below gives (int)1.8 =
                    // 1, and one 3 levels above gives -1, which raises the rate.
                    int subValue = (int)((mLevel - item.cdata.levelRequire) * 0.6f);

                    //获取消耗的品质差等级
                    int pinZhiSubLevel = item.info.ItemQulity - mQuality - 1;
                    rate += 20 - subValue + pinZhiSubLevel * 6;
                }
            }

            //限制范围
            if (rate > 100)
            {
                rate = 100;
            }
            else if (rate < 0)
            {
                rate = 0;
            }

            this.txtRate.text = "成功率:" + rate + "%";

        }

        /// <summary>
        /// Any bag update turns the cast button back on after doCasting disabled it; the handler
        /// ignores its argument.
        /// </summary>
        private void _onBagUpdate(object objData)
        {
            (getChildByName("Sprite_RongZhu")).enabled = true;
        }

        /// <summary>
        /// 自动挑选符合熔炼条件的装备
        /// </summary>
        private void _autoFill()
        {
            if (this.mainEquip.data == null)
            {
                PopUpTextManager.getInstance().add("请先选择需要熔铸的装备");
                return;
            }

            BagModel bagModel = this.mvcCharge.fetchModel<BagModel>();
            // The list from getEquipsForBag(0) is reversed, so items are taken from its end first.
            List<BagItemVO> cds = bagModel.getEquipsForBag(0);
            if (cds.Count == 0)
            {
                PopUpTextManager.getInstance().add("没有可熔铸的装备！");
                return;
            }

            this.mShuiXuanCastEquipList = new List<BagItemVO>();
            //从后往前，循环遍历
            cds.Reverse();
            int size = cds.Count;

            int bodyType = ((BagItemVO)this.mainEquip.data).cdata.bodyType;
            int mainEquipId = ((BagItemVO)mainEquip.data).info.ItemId;
            for (int i = 0; i < size; i++)
            {
                // Skips items with ItemGodFlg 1 and the main item, and stops after five, so the
                // result holds 0 to 5 items.
                if (cds[i].info.ItemGodFlg == 1 || cds[i].info.ItemId == mainEquipId)
                {
                    //跳过洗练过的装备和主装备
                    continue;
                }
                else
                {
                    this.mShuiXuanCastEquipList.Add(cds[i]);
                    //每次填充只收集5件
                    if (this.mShuiXuanCastEquipList.Count == 5)
                        break;

                }
            }

            // If filtering leaves nothing, a message is shown and the list view is not reset.
            if (this.mShuiXuanCastEquipList.Count == 0)
            {
                PopUpTextManager.getInstance().add("没有可熔铸的装备！");
                return;
            }

            this.Castlist.setDataSource(this.mShuiXuanCastEquipList.ToArray());

            this._showRate();
        }

        /// <summary>
        /// 根据熔铸后的数据更新熔铸装备信息，不是基座的装备，直接更新数据
        /// </summary>
        /// <param name="temp"></param>
        public void refreshResult(BagItemVO temp)
        {
            // Updates the main item in place. ItemGodFlg is copied only while it is still 0, so a
            // set flag is never cleared, but quality always takes the result's value;
            // forceUpdateUI then redraws the cell. A non-empty main selection is required.
            BagItemVO needUpdateItem = this.mainEquipListForChoose[0];

            if (needUpdateItem.info.ItemGodFlg == 0)
            {
                needUpdateItem.info.ItemGodFlg = temp.info.ItemGodFlg;
            }

            needUpdateItem.info.ItemQulity = temp.info.ItemQulity;

            this.mainEquip.data = needUpdateItem;
            this.mainEquip.forceUpdateUI();
        }

        public override void hide()
        {
            //请求我的更新数据
            RoleModel roleModel = this.mvcCharge.fetchModel<RoleModel>();
            // Hiding asks the role model to reload all roles, so stat changes from casting show
            // elsewhere.
            roleModel.requestAllRolesInfo();

            base.hide();
        }

        public override void dispose()
        {
            // Removes both bindings from Awake. BagModel is fetched again here because no field
            // holds it.
            this.mShuiXuanCastEquipList = null;
            this.mvcCharge.fetchModel<BagModel>().removeDataBinding(this._onBagUpdate, "allItems");
            this.mEquipModel.removeDataBinding(this._BindRongLianzhi, "RongLianZhi");
            base.dispose();
        }

    }
}
