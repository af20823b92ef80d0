/*
 * Client-side model for equipment operations such as wishing, strengthening, refining, fusing,
 * inheriting, god-item devouring and energy lottery. Each request method puts the role id from
 * MainModel into a protocol message and sends it over the socket. The reply goes to the handler
 * that _initModel registered for the same command id. A reply whose Result is "TRUE" stores data
 * in a public field and calls updateBinding with that field's name, or sends a view command, often
 * after asking BagModel to reload the bag. Other replies show a popup or alert. Helpers turn
 * attribute codes into display text, compute combat scores and read config tables.
 */
using game.common.model;
using game.modules.bag.model.vo;
using game.service.data;
using game.service.socket;
using teltabex.assistants.ui;

namespace game.modules.equip.model
{
    #region
    using game.modules.bag.model;
    using game.modules.config.models;
    using game.modules.config.models.dbvo;
    using game.modules.equip.commands;
    using game.modules.equip.model.vo;
    using game.modules.equip.view;
    using game.modules.mainModule.model;
    using game.service.protocols;
    using System;
    using System.Collections.Generic;
    /// <summary>
    /// Holds the last server replies for the equipment screens and acts as the single place that
    /// sends equipment requests. Views read its public fields through bindings keyed by field name.
    /// </summary>
    public class EquipModel : WGameModel
    {
        #region 战斗力评分参数
        /// <summary>
        /// Weights that CalcScore multiplies an attribute value by before truncating the product to
        /// int.
        /// </summary>
        public const float HP = 1f;
        public const float MP = 0.5f;
        public const float ATTACK = 8f;
        public const float DEFENCE = 4f;
        public const float DEFENCE_MAGIC = 4f;
        public const float MISS = 3.2f;
        public const float CRIT = 2.7f;
        public const float SPEED = 1.7f;
        #endregion

        #region 数据定义
        /// <summary>
        /// 强化继承
        /// </summary>
        public MsgStrengthenInheritResult strengInherit;

        /// <summary>
        /// 洗炼属性结果存储
        /// </summary>
        public Dictionary<int, int> xiLianProps;

        /// <summary>
        /// 许愿返回的数据
        /// </summary>
        public SturctItemInfo wishBackData = null;

        /// <summary>
        /// 存储物品洗炼回来的属性
        /// </summary>
        public MsgBaptizeItemResult XilianItemInfo;

        /// <summary>
        /// 存储物品洗炼替换回来的属性
        /// </summary>
        public MsgBaptizeItemChangeResult XilianReplaceInfo;

        /// <summary>
        /// 装备的熔铸值
        /// </summary>
        public int RongLianZhi;
        #endregion

        #region 初始化接口
        public EquipModel()
            : base()
        {

        }

        private MainModel _mainModel;

        protected override void _initModel()
        {
            base._initModel();
            // Every request method reads roleId from _mainModel, so _initModel must run before any
            // request is sent.
            _mainModel = this.mvcCharge.fetchModel<MainModel>();

            // Each registration pairs a command id with its reply handler, and the matching
            // request method sends on the same id, so the two must be changed together.
            this.addSocketCallBack(SocketCommands.STRENGTHEN_EQUIP, this._onStrengthenEquip);
            this.addSocketCallBack(SocketCommands.GET_XILIAN, this._onXiLianBack);

            this.addSocketCallBack(SocketCommands.GET_XILIANREPLACE, this._onXiLianOK);
            this.addSocketCallBack(SocketCommands.EQUIP_RONGHE, this._GetMsgCompoundItemResult);

            this.addSocketCallBack(SocketCommands.GET_RONGLIAN_VALUE, this._OnHandleRongLianZhiInfo);

            this.addSocketCallBack(SocketCommands.GOD_INHERIT_DATA, this._MsgGodInheritResult);

            this.addSocketCallBack(SocketCommands.EQUIP_QHCC_DATA, this._MsgQhccResult);

            this.addSocketCallBack(SocketCommands.GOD_EAT_DATA, this._MsgGodEatResult);

            // The literal 220 here must stay equal to the one rquest_MsgEnergyLotteryData sends
            // with, or lottery replies will not reach _MsgEnergyLotteryResult.
            this.addSocketCallBack(220, this._MsgEnergyLotteryResult);

            this.addSocketCallBack(SocketCommands.EQUIP_WISH, this._WishResult);
        }

        /// <summary>
        /// Asks the server to apply a wish to the given item at the given wish position; the reply
        /// is handled by _WishResult.
        /// </summary>
        public void requestEquipWish(int equipID, int position)
        {
            MsgEqiupWishData msgData = new MsgEqiupWishData();
            msgData.CharacterId = _mainModel.roleId;
            msgData.ItemId = equipID;
            msgData.WishPosition = position;

            this.sendSocket(SocketCommands.EQUIP_WISH, msgData);
        }

        private void _WishResult(SocketReceivedCommandCell cell)
        {
            var result = cell.getData<MsgEqiupWishResult>();
            // Success is the exact string "TRUE"; any other value, including a different casing,
            // is treated as failure.
            if (result.Result == "TRUE")
            {
                this.wishBackData = result.EquipmentInfo;
                // The binding name must match the field name, or bound views are not refreshed.
                this.updateBinding("wishBackData");
            }
            else
            {
                // The server's message is wrapped in the [FF2F2F]…[-] colour markup, so the popup
                // shows it as red text.
                PopUpTextManager.getInstance().add("[FF2F2F]" + result.ResultMsg + "[-]");
            }
        }
        /// <summary>
        /// 请求装备强化信息
        /// </summary>
        /// <param name="equipid"></param>
        public void requestStrengthenEquip(int equipid)
        {
            // The reply arrives in _onStrengthenEquip.
            MsgStrengthenItemData msgData = new MsgStrengthenItemData();
            msgData.CharacterId = _mainModel.roleId;
            msgData.ItemId = equipid;


            this.sendSocket(SocketCommands.STRENGTHEN_EQUIP, msgData);
        }



        /// <summary>
        /// The main item's id goes first and the other items follow in list order. list must not be
        /// null, because foreach over null throws.
        /// </summary>
        public void requestMsgCompoundItemData(BagItemVO mainIt, List<BagItemVO> list)
        {
            MsgCompoundItemData msgData = new MsgCompoundItemData();
            msgData.CharacterId = _mainModel.roleId;
            msgData.ItemIdList.Add(mainIt.info.ItemId);
            foreach (BagItemVO tmp in list)
            {
                msgData.ItemIdList.Add(tmp.info.ItemId);
            }
            this.sendSocket(SocketCommands.EQUIP_RONGHE, msgData);
        }

        /// <summary>
        /// 强化返回
        /// </summary>
        /// <param name="cell"></param>
        private void _onStrengthenEquip(SocketCommandCell cell)
        {
            // When Result is "TRUE", StrengResult tells success from failure. In both cases the
            // bag is reloaded so that consumed materials and the changed item show. The refresh
            // command gets the whole result on success and the boolean false on failure, so its
            // receiver has to handle both.
            var result = cell.getData<MsgStrengthenItemResult>();
            if (result.Result == "TRUE")
            {
                if (result.StrengResult == 1)
                {
                    BagModel _bagMd = this.mvcCharge.fetchModel<BagModel>();
                    _bagMd.requestBagInfo();
                    this.sendCommand<RefreshStrengthenWindowCommand>(result);
                    PopUpTextManager.getInstance().add("强化成功！");
                }
                else
                {
                    BagModel _bagMd = this.mvcCharge.fetchModel<BagModel>();
                    _bagMd.requestBagInfo();
                    this.sendCommand<RefreshStrengthenWindowCommand>(false);
                    PopUpTextManager.getInstance().add("强化失败！");
                }
            }
            else
            {
                PopUpTextManager.getInstance().add("[FF2F2F]" + result.ResultMsg + "[-]");
            }
        }

        /// <summary>
        /// 转换读取显示 装备强化的属性
        /// </summary>
        /// <param name="att"></param>
        /// <returns></returns>
        public string getEquipMainProp(StructAttribute att)
        {
            // The maximum value is passed on, but the text built below shows only the minimum
            // value.
            return _getEquipMainProp(att.Type, att.MinValue, att.MaxValue);
        }

        /// <summary>
        /// Maps main-attribute codes 1 to 12 to a label followed by minV. Codes outside that range
        /// return an empty string. The numbering differs from getEquipAddProp, so codes from one
        /// must not be passed to the other.
        /// </summary>
        private string _getEquipMainProp(int type, int minV, int maxV)
        {
            var propInfo = string.Empty;
            switch (type)
            {
                case 1:
                    propInfo = "生命：" + minV.ToString();
                    break;
                case 2:
                    propInfo = "魔法：" + minV.ToString();
                    break;
                case 3:
                    propInfo = "攻击：" + minV.ToString();
                    break;
                case 4:
                    propInfo = "物防：" + minV.ToString();
                    break;
                case 5:
                    propInfo = "攻击：" + minV.ToString();
                    break;
                case 6:
                    propInfo = "魔防：" + minV.ToString();
                    break;
                case 7:
                    propInfo = "攻击：" + minV.ToString();
                    break;

                case 8:
                    propInfo = "命中：" + minV.ToString();
                    break;
                case 9:
                    propInfo = "躲闪：" + minV.ToString();
                    break;
                case 10:
                    propInfo = "暴击：" + minV.ToString();
                    break;
                case 11:
                    propInfo = "韧性：" + minV.ToString();
                    break;
                case 12:
                    propInfo = "攻速：" + minV.ToString();
                    break;
            }
            return propInfo;
        }
        /// <summary>
        /// 转换读取显示 装备强化的属性
        /// </summary>
        /// <param name="att"></param>
        /// <returns></returns>
        public string getEquipAddProp(StructAttribute att)
        {
            // Shows only the attribute's MinValue.
            return getEquipAddProp(att.Type, att.MinValue);
        }
        /// <summary>
        /// 转换读取显示 装备强化的属性
        /// </summary>
        /// <param name="type"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        public string getEquipAddProp(int type, int value)
        {
            // Codes 1 to 11 map to a label plus the value, for example (8, 15) gives the crit
            // label followed by 15. Any other code returns an empty string.
            var _att = string.Empty;
            switch (type)
            {
                case 1:
                    _att = "生命：" + value;
                    break;
                case 2:
                    _att = "魔法：" + value;
                    break;
                case 3:
                    _att = "攻击：" + value;
                    break;
                case 4:
                    _att = "物防：" + value;
                    break;
                case 5:
                    _att = "魔防：" + value;
                    break;
                case 6:
                    _att = "命中：" + value;
                    break;
                case 7:
                    _att = "躲闪：" + value;
                    break;
                case 8:
                    _att = "暴击：" + value;
                    break;
                case 9:
                    _att = "韧性：" + value;
                    break;
                case 10:
                    _att = "攻速：" + value;
                    break;
                case 11:
                    _att = "幸运：" + value;
                    break;
            }
            return _att;
        }
        /// <summary>
        /// Builds a percentage bonus text, for example (3, 5) gives the crit label followed by
        /// "5%". Unlike the other mappers, an unknown type returns a label that includes the raw
        /// type code, not an empty string.
        /// </summary>
        public string getEquipGodProp(int type, int value)
        {
            var _att = string.Empty;
            switch (type)
            {
                case 1:
                    _att = "攻击增加:" + value + "%";
                    break;
                case 2:
                    _att = "魔防增加:" + value + "%";
                    break;
                case 3:
                    _att = "暴击增加:" + value + "%";
                    break;
                case 4:
                    _att = "物防增加:" + value + "%";
                    break;
                case 5:
                    _att = "生命吸取增加:" + value + "%";
                    break;
                case 6:
                    _att = "闪避增加:" + value + "%";
                    break;
                case 7:
                    _att = "每回合回血:" + value + "%";
                    break;
                case 8:
                    _att = "增加经验:" + value + "%";
                    break;
                default:
                    _att = "不明属性类型:" + type;
                    break;
            }
            return _att;
        }

        /// <summary>
        /// Adds up CalcScore over all attributes using only each MinValue. An empty array scores 0.
        /// The array must not be null.
        /// </summary>
        public int CalcScoreTotal(StructAttribute[] tmpAtt)
        {
            int temp = 0;
            foreach (var att in tmpAtt)
            {
                temp += CalcScore(att.Type, att.MinValue);
            }
            return temp;
        }

        /// <summary>
        /// 计算单项战斗力
        /// </summary>
        /// <param name="type"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        public int CalcScore(int type, int value)
        {
            // Multiplies the value by its weight and truncates toward zero: type 3 with 5 gives
            // 40, and type 2 with 3 gives 1.5, which becomes 1. Type 1 counts one to one. Types 4
            // and 5 share DEFENCE, and codes with no case, such as 6 or 9, score 0.
            var temp = 0;
            switch (type)
            {
                case 1:   //生命
                    temp = value;
                    break;
                case 2: //魔法
                    temp = (int)(value * MP);
                    break;
                case 3:
                    temp = (int)(value * ATTACK);
                    break;
                case 4:
                    temp = (int)(value * DEFENCE);
                    break;
                case 5:
                    temp = (int)(value * DEFENCE);
                    break;
                case 7:
                    temp = (int)(value * MISS);
                    break;
                case 8:
                    temp = (int)(value * CRIT);
                    break;
                case 10:
                    temp = (int)(value * SPEED);
                    break;
            }
            return temp;
        }

        /// <summary>
        /// 转换读取下一强化等级的属性
        /// </summary>
        /// <param name="att"></param>
        /// <param name="strengthLv"></param>
        /// <param name="lv"></param>
        /// <returns></returns>
        public string getEquipMainPropByNextStrongLevel(StructAttribute att, int strengthLv, int lv)
        {
            // Finds the strengthen row for the next level. The key is 10000000 plus (strengthLv +
            // 1) plus lv * 1000; for example strengthLv 4 and lv 2 give 10002005. A missing row
            // means there is no further level, and the max-level text is returned.
            CItemStrengthenDBModel cdb = this.mvcCharge.fetchModel<CItemStrengthenDBModel>();
            int s_id = 10000000;
            s_id += strengthLv + 1;
            s_id += lv * 1000;
            CItemStrengthenVO obj = cdb.getCItemStrengthenVO(s_id);
            if (obj == null)
            {
                return "已经最高";
            }

            int tmpBaseMin = att.MinTempletValue;
            int tmpBaseMax = att.MaxTempletValue;
            int tmpMin = att.MinValue;
            int tmpMax = att.MaxValue;

            // The row's percent becomes a fraction, and each bound grows by its template base
            // value times that fraction, truncated and raised to at least 1. With a base min of 30
            // and percent 10 the minimum grows by 3. With a base of 5 it grows by 1, because 0.5
            // truncates to 0.
            float tmpPer = (float)obj.percent / 100.0f;
            int addPropMin = (int)(tmpBaseMin * tmpPer);
            if (addPropMin < 1)
            {
                addPropMin = 1;
            }
            int _mn = tmpMin + addPropMin;

            int addPropMax = (int)(tmpBaseMax * tmpPer);
            if (addPropMax < 1)
            {
                addPropMax = 1;
            }
            int _mx = tmpMax + addPropMax;

            // The maximum is computed, but only _mn reaches the text, because _getEquipMainProp
            // shows minV alone.
            return _getEquipMainProp(att.Type, _mn, _mx);
        }


        /// <summary>
        /// 洗炼物品是否锁定哪个属性
        /// </summary>
        /// <param name="id"></param>
        /// <param name="typeIDs"></param>
        /// <param name="type"></param>
        public void requestXiLianResult(int id, List<int> typeIDs, int type)
        {
            // type is sent as LockAtt. typeIDs is optional: null leaves AttributeTypeId empty, and
            // otherwise every id is appended in order. The reply is handled by _onXiLianBack.
            MsgBaptizeItemData msgData = new MsgBaptizeItemData();
            msgData.CharacterId = _mainModel.roleId;
            msgData.ItemId = id;
            msgData.LockAtt = type;

            if (typeIDs != null) { msgData.AttributeTypeId.AddRange(typeIDs); }
            this.sendSocket(SocketCommands.GET_XILIAN, msgData);
        }

        private void _onXiLianBack(SocketReceivedCommandCell cell)
        {
            // The reply is stored before Result is checked, so XilianItemInfo also holds failed
            // replies. Only a success triggers the binding update.
            this.XilianItemInfo = cell.getData<MsgBaptizeItemResult>();
            if (this.XilianItemInfo.Result == "TRUE")
            {
                this.updateBinding("XilianItemInfo");
            }
            else
            {
                PopUpTextManager.getInstance().add("[FF2F2F]" + this.XilianItemInfo.ResultMsg + "[-]");
            }
        }

        /// <summary>
        /// Asks the server to apply the pending refine result to the item; the reply goes to
        /// _onXiLianOK.
        /// </summary>
        public void requestXiLianReplace(int id)
        {
            MsgBaptizeItemChangeData msgData = new MsgBaptizeItemChangeData();
            msgData.CharacterId = _mainModel.roleId;
            msgData.ItemId = id;
            this.sendSocket(SocketCommands.GET_XILIANREPLACE, msgData);
        }

        private void _onXiLianOK(SocketReceivedCommandCell cell)
        {
            // The reply is stored before the check, as in _onXiLianBack. On failure a fixed red
            // message is shown instead of the server's ResultMsg.
            this.XilianReplaceInfo = cell.getData<MsgBaptizeItemChangeResult>();
            if (this.XilianReplaceInfo.Result == "TRUE")
            {
                this.updateBinding("XilianReplaceInfo");
            }
            else
            {
                PopUpTextManager.getInstance().add("[FF2F2F]替换出错！ [-]");
            }
        }
        #endregion


        #region 装备熔铸（装备炼化）
        /// <summary>
        /// Fusion reply: on success it reloads the bag, replaces the energy value, shows popups
        /// only for gains above zero, and hands the resulting equipment to
        /// EquipCompoundResultCommand as a BagItemVO.
        /// </summary>
        private void _GetMsgCompoundItemResult(SocketReceivedCommandCell cell)
        {
            var msg = cell.getData<MsgCompoundItemResult>();
            if (msg.Result == "TRUE")
            {
                BagModel _bagMd = this.mvcCharge.fetchModel<BagModel>();
                _bagMd.requestBagInfo();

                // Energy is the new total, so it overwrites RongLianZhi; GetEnergy is only the
                // amount gained and is used for the popup.
                RongLianZhi = msg.Energy;
                this.updateBinding("RongLianZhi");


                if (msg.GetEnergy > 0)
                {
                    PopUpTextManager.getInstance().add("获得熔铸值:" + msg.GetEnergy);
                }
                if (msg.StrengthenItems > 0)
                {
                    PopUpTextManager.getInstance().add("获得强化石:" + msg.StrengthenItems);
                }
                BagItemVO _vo = _createBagItem(msg.EquipmentInfo);
                this.sendCommand<EquipCompoundResultCommand>(_vo);
            }
            else
            {
                PopUpTextManager.getInstance().add("[FF2F2F]装备熔铸失败！[-]");
            }
        }
        #endregion

        #region 请求——查询玩家当前的熔铸值
        /// <summary>
        /// 请求——查询玩家当前的熔铸值
        /// </summary>
        public void RequestRonglianZhiInfo()
        {
            // The reply is handled by _OnHandleRongLianZhiInfo, which also serves as the refresh
            // step after a lottery.
            MsgGetRoleEnergyData msgData = new MsgGetRoleEnergyData();
            msgData.CharacterId = _mainModel.roleId;
            this.sendSocket(SocketCommands.GET_RONGLIAN_VALUE, msgData);

        }
        /// <summary>
        /// A reply that is not "TRUE" is ignored silently, so RongLianZhi keeps its previous value.
        /// </summary>
        private void _OnHandleRongLianZhiInfo(SocketReceivedCommandCell cell)
        {
            MsgGetRoleEnergyResult msg = cell.getData<MsgGetRoleEnergyResult>();
            if (msg.Result == "TRUE")
            {
                RongLianZhi = msg.Energy;
                this.updateBinding("RongLianZhi");
            }
        }

        #endregion

        #region 装备继承 强化传承
        /// <summary>
        /// 请求继承
        /// </summary>
        /// <param name="FormId"></param>
        /// <param name="ToId"></param>
        public void request_MsgGodInheritData(int FormId, int ToId)
        {
            // Asks the server to move the god attributes from item FormId to item ToId; the reply
            // goes to _MsgGodInheritResult.
            MsgGodInheritData msgData = new MsgGodInheritData();
            msgData.CharacterId = _mainModel.roleId;
            msgData.InheritFromId = FormId;
            msgData.InheritToId = ToId;
            this.sendSocket(SocketCommands.GOD_INHERIT_DATA, msgData);
        }
        /// <summary>
        /// 接受 继承信息
        /// </summary>
        /// <param name="cell"></param>
        private void _MsgGodInheritResult(SocketCommandCell cell)
        {
            // Success passes the whole result to the inherit window's refresh command. Failure
            // shows a modal alert rather than a popup.
            var result = cell.getData<MsgGodInheritResult>();
            if (result.Result == "TRUE")
            {
                this.sendCommand<RefreshEquipGodinheritWindowCommand>(result);
            }
            else
            {
                MsgBox.alert(result.ResultMsg, "温馨提示", null, string.Empty, null);
            }
        }
        /// <summary>
        /// Strengthen-level inheritance from item FormId to item ToId; the reply is stored in
        /// strengInherit by _MsgQhccResult.
        /// </summary>
        public void request_MsgQhccData(int FormId, int ToId)
        {
            MsgStrengthenInheritData msgData = new MsgStrengthenInheritData();
            msgData.CharacterId = _mainModel.roleId;
            msgData.InheritFromId = FormId;
            msgData.InheritToId = ToId;
            this.sendSocket(SocketCommands.EQUIP_QHCC_DATA, msgData);
        }

        private void _MsgQhccResult(SocketCommandCell cell)
        {
            // Stored before the check, so strengInherit can hold a failed reply, but the binding
            // fires only on success.
            strengInherit = cell.getData<MsgStrengthenInheritResult>();
            if (strengInherit.Result == "TRUE")
            {
                this.updateBinding("strengInherit");
            }
            else
            {
                MsgBox.alert(strengInherit.ResultMsg, "温馨提示", null, string.Empty, null);
            }
        }

        #endregion

        #region 神装吞噬进化
        /// <summary>
        /// EquipIdList must not be null; its ids are appended in order after GodItemId is set.
        /// </summary>
        public void request_MsgGodEatData(int GodId, List<int> EquipIdList)
        {
            MsgGodEatData msgData = new MsgGodEatData();
            msgData.CharacterId = _mainModel.roleId;
            msgData.GodItemId = GodId;
            msgData.ItemIdList.AddRange(EquipIdList);
            this.sendSocket(SocketCommands.GOD_EAT_DATA, msgData);
        }
        /// <summary>
        /// 接受 吞噬结果
        /// </summary>
        /// <param name="cell"></param>
        private void _MsgGodEatResult(SocketCommandCell cell)
        {
            // On success it shows popups, reloads the bag to drop the devoured items, and then
            // hands the result to GodDevourResultCommand.
            var result = cell.getData<MsgGodEatResult>();
            if (result.Result == "TRUE")
            {
                PopUpTextManager.getInstance().add("吞噬成功！");
                if (result.StrengthenItems > 0)
                {
                    PopUpTextManager.getInstance().add("返回强化石:" + result.StrengthenItems);
                }

                BagModel _bagMd = this.mvcCharge.fetchModel<BagModel>();
                _bagMd.requestBagInfo();

                this.sendCommand<GodDevourResultCommand>(result);
            }
            else
            {
                PopUpTextManager.getInstance().add("[FF2F2F]" + result.ResultMsg + "[-]");
            }
        }
        #endregion

        /// <summary>
        /// 取得装备位置
        /// </summary>
        /// <returns></returns>
        public string GetEquipPositionStr(int Position)
        {
            // Slots 0 to 9 map to slot names. 6 and 7 both name the ring slot, and 8 and 9 both
            // name the bracelet slot. Any other value falls back to the weapon text, so the result
            // is never null.
            string str = null;
            switch (Position)
            {
                case 0:
                    str = "武器";
                    break;
                case 1:
                    str = "防具";
                    break;
                case 2:
                    str = "头盔";
                    break;
                case 3:
                    str = "腰带";
                    break;
                case 4:
                    str = "靴子";
                    break;
                case 5:
                    str = "项链";
                    break;
                case 6:
                    str = "戒指";
                    break;
                case 7:
                    str = "戒指";
                    break;
                case 8:
                    str = "手镯";
                    break;
                case 9:
                    str = "手镯";
                    break;
                default:
                    str = "武器";
                    break;
            }
            return str;


        }


        /// <summary>
        /// 取得职业限制
        /// </summary>
        /// <returns></returns>
        public string JudgeProfession(int i)
        {
            // 1 to 3 name a class, and every other value, including 0 and negatives, gives the
            // all-class label.
            string s = string.Empty;

            switch (i)
            {
                case 1:
                    s = "战士";
                    break;
                case 2:
                    s = "道士";
                    break;
                case 3:
                    s = "法师";
                    break;
                default:
                    s = "通用";
                    break;
            }
            return s;

        }


        /// <summary>
        /// 获得装备物理属性
        /// </summary>
        /// <returns></returns>
        public string GetEquipMainAttByTabel(int id)
        {
            // The id must exist in the equipment table, because vo is used without a null check.
            CEquipmentDBModel model = this.mvcCharge.fetchModel<CEquipmentDBModel>();
            CEquipmentVO vo = model.getCEquipmentVO(id);
            string str = null;
            // The stats are checked in a fixed priority order. The first one whose min or max is
            // positive wins, and only its base minimum is shown. If none is positive the method
            // returns null.
            if (vo.basePhysicalAttack > 0 || vo.basePhysicalAttackMax > 0)
            {
                str = "物攻：" + vo.basePhysicalAttack;
            }
            else if (vo.baseMagicAttack > 0 || vo.baseMagicAttackMax > 0)
            {
                str = "魔攻：" + vo.baseMagicAttack;
            }
            else if (vo.baseScAttack > 0 || vo.baseScAttackMax > 0)
            {
                str = "道术：" + vo.baseScAttack;
            }
            else if (vo.basePhysicalDefense > 0 || vo.basePhysicalDefenseMax > 0)
            {
                str = "物防：" + vo.basePhysicalDefense;
            }
            else if (vo.baseMagicDefense > 0 || vo.baseMagicDefenseMax > 0)
            {
                str = "魔防：" + vo.baseMagicDefense;
            }
            else if (vo.baseHpAdditional > 0)
            {
                str = "HP:" + vo.baseHpAdditional;
            }
            else if (vo.baseMpAdditional > 0)
            {
                str = "MP:" + vo.baseMpAdditional;
            }
            else if (vo.baseHitAdditional > 0)
            {
                str = "命中：" + vo.baseHitAdditional;
            }
            else if (vo.baseCritAdditional > 0)
            {
                str = "暴击：" + vo.baseCritAdditional;
            }
            else if (vo.baseBlockAdditional > 0)
            {
                str = "抗暴：" + vo.baseBlockAdditional;
            }
            else if (vo.baseDodgeAdditional > 0)
            {
                str = "闪避：" + vo.baseDodgeAdditional;
            }
            else if (vo.baseFightSpeed > 0)
            {
                str = "攻速：" + vo.baseFightSpeed;
            }
            return str;
        }

        /// <summary>
        /// 获得神装属性
        /// </summary>
        /// <param name="EquipPosition"></param>
        /// <param name="GodAttLevel"></param>
        /// <returns></returns>
        public string GetGodAttByTabel(int EquipPosition, int GodAttLevel)
        {
            // The id is "1", then the position, then the level padded to two digits. Position 3
            // and level 7 give "1307"; level 15 gives "1315". A level of 100 or more leaves id at
            // -1. The row looked up must exist, because vo is used without a null check.
            int id = -1;
            if (GodAttLevel / 10 > 0 && GodAttLevel / 10 < 10)
            {
                string str = "1" + EquipPosition + GodAttLevel;
                int.TryParse(str, out id);
            }
            else if (GodAttLevel / 10 == 0)
            {
                string str = "1" + EquipPosition + "0" + GodAttLevel;
                int.TryParse(str, out id);
            }
            CGodPropertyDBModel model = this.mvcCharge.fetchModel<CGodPropertyDBModel>();
            CGodPropertyVO vo = model.getCGodPropertyVO(id);
            return getEquipGodProp(vo.godType, vo.godValue);
        }

        /// <summary>
        /// Builds a role-equipment BagItemVO from server item info. The slot comes from the item's
        /// Position, and the equipment config row is looked up by ItemTempletId.
        /// </summary>
        public BagItemVO _createBagItem(SturctItemInfo it)
        {
            BagItemVO _obj = new BagItemVO()
            {
                info = it,
                dataType = BagItemVO.EquipDataType.ROLE,
                position = it.Position,
                cdata = this.mvcCharge.fetchModel<CEquipmentDBModel>().getCEquipmentVO(it.ItemTempletId)
            };
            return _obj;
        }

        #region 装备抽奖
        /// <summary>
        /// 神炉兑换
        /// </summary>
        /// <param name="type"></param>
        public void rquest_MsgEnergyLotteryData(int type)
        {
            // Type 0 checks the bag with 0 and any other type checks it with 10. If the bag is
            // full the method returns before anything is sent, so no reply will follow.
            var bagModel = this.mvcCharge.fetchModel<BagModel>();
            int bagflag = type == 0 ? 0 : 10;
            if (bagModel.checkBagFull(bagflag))
            {
                PopUpTextManager.getInstance().add("背包没有足够的空间");
                return;
            }

            MsgEnergyLotteryData msgData = new MsgEnergyLotteryData();
            msgData.CharacterId = _mainModel.roleId;
            msgData.LotteryType = type;

            this.sendSocket(220, msgData);
        }


        /// <summary>
        /// On success it first refreshes energy and the bag, then passes LootInfo to the command
        /// that shows the awarded items.
        /// </summary>
        private void _MsgEnergyLotteryResult(SocketReceivedCommandCell cell)
        {
            var result = cell.getData<MsgEnergyLotteryResult>();
            if (result.Result == "TRUE")
            {
                this.RequestRonglianZhiInfo();

                BagModel _bagMd = this.mvcCharge.fetchModel<BagModel>();
                _bagMd.requestBagInfo();

                this.sendCommand<ShowGodConvertAwardItemsCommand>(result.LootInfo);
            }
            else
            {
                PopUpTextManager.getInstance().add("[FF2F2F]" + result.ResultMsg + "[-]");
            }
        }
        #endregion

        #endregion
    }
}
