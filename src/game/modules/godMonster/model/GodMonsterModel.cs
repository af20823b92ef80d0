/*
 * Holds god-beast state and the lookup tables its screens need. `_initModel` registers two socket
 * replies and builds, from config tables, attribute groups by group id and devourable item ids by
 * beast type. A data request leads to `_MsgGetGodBeastResult`, which stores `myGodMonsterInfo` and
 * updates bindings. A devour request leads to `_MsgGetGodBeastEatResult`, which passes the new
 * beast to `RefreshGodMonsterDevourWindowCommand`. The list helpers read the tables built in
 * `_initModel`, so they must not be called before it runs.
 */
namespace game.modules.godMonster.model
{
    using game.common.model;
    using game.common.vo;
    using game.modules.bag.model;
    using game.modules.bag.model.vo;
    using game.modules.config.models;
    using game.modules.config.models.dbvo;
    using game.modules.godMonster.command;
    using game.modules.mainModule.model;
    using game.service.data;
    using game.service.protocols;
    using game.service.socket;
    using System;
    using System.Collections.Generic;
    using teltabex.assistants.ui;

    public class GodMonsterModel : WGameModel
    {
        /// <summary>
        /// Cached in `_initModel` and used by both request methods for the character id.
        /// </summary>
        private MainModel mMainModel;
        private Dictionary<int, List<CAddAttibuteGroupVO>> m_addAttrGroups;
        /// <summary>
        /// Maps beast type to devourable item ids. Every non-zero type's list also holds the ids of
        /// type 0.
        /// </summary>
        private Dictionary<int, List<int>> m_GodMonsterEatGroups;
        public StructRoleGodBeast infoForShow;
        public StructRoleGodBeast myGodMonsterInfo;

        private void _MsgGetGodBeastEatResult(SocketCommandCell cell)
        {
            MsgGetGodBeastEatResult result = cell.getData<MsgGetGodBeastEatResult>();
            // Success is signalled by the exact string "TRUE". Anything else shows the server's
            // `ResultMsg`.
            if (result.Result == "TRUE")
            {
                this.sendCommand<RefreshGodMonsterDevourWindowCommand>(result.GodBeast);
            }
            else
            {
                PopUpTextManager.getInstance().add(result.ResultMsg);
            }
        }

        private void _MsgGetGodBeastResult(SocketCommandCell cell)
        {
            MsgGetGodBeastResult result = cell.getData<MsgGetGodBeastResult>();
            if (result.Result == "TRUE")
            {
                this.myGodMonsterInfo = result.GodBeast;
                // Views bound to the "myGodMonsterInfo" name refresh only through this call, so
                // the field and the binding name must stay in step.
                base.updateBinding("myGodMonsterInfo");
            }
            else
            {
                PopUpTextManager.getInstance().add(result.ResultMsg);
            }
        }

        /// <summary>
        /// Sorts items from the shared type-0 group after all others. Ties are then ordered by
        /// ascending `levelRequire`, then by ascending `ItemQulity`.
        /// </summary>
        private int _SortDevourItemList(BagItemVO v1, BagItemVO v2)
        {
            bool flag = false;
            bool flag2 = false;
            using (List<int>.Enumerator enumerator = this.m_GodMonsterEatGroups[0].GetEnumerator())
            {
                while (enumerator.MoveNext())
                {
                    int current = enumerator.Current;
                    if (v1.cdata.id == current)
                    {
                        flag = true;
                    }
                    if (v2.cdata.id == current)
                    {
                        flag2 = true;
                    }
                }
            }
            // Only one item is shared here. The shared one sorts later: returning 1 puts v1 after
            // v2.
            if (flag && !flag2)
            {
                return 1;
            }
            if (!flag && flag2)
            {
                return -1;
            }
            // Both items fall in the same group here. For example, `levelRequire` 20 against 10
            // returns 1, so v1 goes after v2.
            if (v1.cdata.levelRequire > v2.cdata.levelRequire)
            {
                return 1;
            }
            if (v1.cdata.levelRequire == v2.cdata.levelRequire)
            {
                if (v1.info.ItemQulity > v2.info.ItemQulity)
                {
                    return 1;
                }
                if (v1.info.ItemQulity == v2.info.ItemQulity)
                {
                    return 0;
                }
                return -1;
            }
            return -1;
        }

        /// <summary>
        /// Formats one bonus as "name+value". `type` 1–11 picks the stat name, and any other type
        /// returns "无".
        /// </summary>
        public string _getGodSoulProp(int type, int orNumber, int haveTwoValue, int min, int max)
        {
            string name;
            switch (type)
            {
                case 1:
                    name = "生命";
                    break;

                case 2:
                    name = "魔法";
                    break;

                case 3:
                    name = "攻击";
                    break;

                case 4:
                    name = "物防";
                    break;

                case 5:
                    name = "魔防";
                    break;

                case 6:
                    name = "命中";
                    break;

                case 7:
                    name = "躲闪";
                    break;

                case 8:
                    name = "暴击";
                    break;

                case 9:
                    name = "韧性";
                    break;

                case 10:
                    name = "攻速";
                    break;

                case 11:
                    name = "幸运";
                    break;

                default:
                    return "无";
            }
            // A range wins over the other flags. For example, min 10 and max 20 give "name+10-20".
            if (haveTwoValue != 0)
            {
                return name + "+" + min + "-" + max;
            }
            if (orNumber != 0)
            {
                return name + "+" + min;
            }
            // With neither flag set, `min` is in hundredths and the result is shown as a percent.
            // Integer division drops the remainder, so 250 gives "name+2%".
            return name + "+" + (min / 100) + "%";
        }

        public List<CAddAttibuteGroupVO> GetAddAttibuteGroupList(int groupId)
        {
            List<CAddAttibuteGroupVO> list;
            // Returns null when the group id has no rows.
            this.m_addAttrGroups.TryGetValue(groupId, out list);
            return list;
        }

        /// <summary>
        /// A linear scan of every god-beast config row. It returns the first row, in dictionary
        /// order, that matches both type and level, or null.
        /// </summary>
        public CGodBeastVO GetMobanId(int type, int level)
        {
            CGodBeastDBModel model = mvcCharge.fetchModel<CGodBeastDBModel>();
            using (Dictionary<int, ObjectVO>.Enumerator enumerator = model.getCollection().GetEnumerator())
            {
                while (enumerator.MoveNext())
                {
                    KeyValuePair<int, ObjectVO> current = enumerator.Current;
                    CGodBeastVO rvo = current.Value as CGodBeastVO;
                    if ((rvo.type == type) && (rvo.level == level))
                    {
                        return rvo;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Returns the smallest config id in the group. The group must have at least one row.
        /// </summary>
        public int GetNextJieMinLevel(int groupId)
        {
            CShenHunDBModel model = mvcCharge.fetchModel<CShenHunDBModel>();
            Dictionary<int, ObjectVO> dictionary = model.getCollection();
            List<int> list = new List<int>();
            foreach (KeyValuePair<int, ObjectVO> pair in dictionary)
            {
                CShenHunVO rvo = pair.Value as CShenHunVO;
                if (rvo.groupId == groupId)
                {
                    list.Add(rvo.id);
                }
            }
            // A single backward bubble pass is enough to move the minimum to index 0. For example,
            // [5, 3, 4] becomes [3, 5, 4]. The rest of the list stays unsorted.
            for (int i = list.Count - 1; i > 0; i--)
            {
                if (list[i - 1] > list[i])
                {
                    int num2 = list[i];
                    list[i] = list[i - 1];
                    list[i - 1] = num2;
                }
            }
            return list[0];
        }

        public string getGodMonsterIconStr(int type)
        {
            string str = null;
            // Types 1–4 each map to a sprite name. Any other type returns null.
            switch (type)
            {
                case 1:
                    return "com_QingLongShenShou_294x270";

                case 2:
                    return "com_BaiHuShenShou_293x268";

                case 3:
                    return "com_ZhuQueShenShou_289x270";

                case 4:
                    return "com_XuanWuShenShou_289x271";
            }
            return str;
        }

        /// <summary>
        /// Collects bag items whose config id is in `type`'s devour list, including type-0 ids for
        /// non-zero types, then sorts them with `_SortDevourItemList`. `type` must be a key of the
        /// table.
        /// </summary>
        public List<BagItemVO> GetGodMonsterDevourItemList(int type, int count = -1)
        {
            List<BagItemVO> other = new List<BagItemVO>();
            BagModel model = mvcCharge.fetchModel<BagModel>();
            List<BagItemVO> allItems = model.allItems;
            using (List<BagItemVO>.Enumerator enumerator = allItems.GetEnumerator())
            {
                while (enumerator.MoveNext())
                {
                    BagItemVO item = enumerator.Current;
                    using (List<int>.Enumerator enumerator2 = this.m_GodMonsterEatGroups[type].GetEnumerator())
                    {
                        while (enumerator2.MoveNext())
                        {
                            int current = enumerator2.Current;
                            if (item.cdata.id == current)
                            {
                                // An item is added once for each matching id in the list.
                                other.Add(item);
                            }
                        }
                    }
                }
            }
            // The list is cut only when it has more than 6 items and a `count` was given. Cutting
            // happens before sorting, so the kept items are the first ones in bag order.
            if ((other.Count > 6) && (count != -1))
            {
                other.RemoveRange(count, other.Count - count);
            }
            other.Sort(new Comparison<BagItemVO>(this._SortDevourItemList));
            return other;
        }

        /// <summary>
        /// Like `_getGodSoulProp`, but with "名：" style labels and without the percent form. It
        /// covers types 1–10 only, so other types, including 11, give "无".
        /// </summary>
        public string GetGodMonsterAtt(int type, int haveTwoValue, int min, int max)
        {
            if (haveTwoValue != 0)
            {
                switch (type)
                {
                    case 1:
                        return ("生命：" + min + "-" + max);

                    case 2:
                        return ("魔法：" + min + "-" + max);

                    case 3:
                        return ("攻击：" + min + "-" + max);

                    case 4:
                        return ("物防：" + min + "-" + max);

                    case 5:
                        return ("魔防：" + min + "-" + max);

                    case 6:
                        return ("命中：" + min + "-" + max);

                    case 7:
                        return ("躲闪：" + min + "-" + max);

                    case 8:
                        return ("暴击：" + min + "-" + max);

                    case 9:
                        return ("韧性：" + min + "-" + max);

                    case 10:
                        return ("攻速：" + min + "-" + max);
                }
            }
            else
            {
                switch (type)
                {
                    case 1:
                        return ("生命：" + min);

                    case 2:
                        return ("魔法：" + min);

                    case 3:
                        return ("攻击：" + min);

                    case 4:
                        return ("物防：" + min);

                    case 5:
                        return ("魔防：" + min);

                    case 6:
                        return ("命中：" + min);

                    case 7:
                        return ("躲闪：" + min);

                    case 8:
                        return ("暴击：" + min);

                    case 9:
                        return ("韧性：" + min);

                    case 10:
                        return ("攻速：" + min);
                }
            }
            return "无";
        }

        protected override void _initModel()
        {
            base._initModel();
            this.mMainModel = mvcCharge.fetchModel<MainModel>();
            base.addSocketCallBack(SocketCommands.GET_GODBEAST_DATA, new SocketSevice.SocketCallBackDelegate(this._MsgGetGodBeastResult));
            base.addSocketCallBack(SocketCommands.GET_GODBEAST_EAT_DATA, new SocketSevice.SocketCallBackDelegate(this._MsgGetGodBeastEatResult));
            // The two tables are built once here from config. Later changes to the config models
            // are not picked up.
            this.initAddAttrGroups();
            this.InitGodMonsterEatGorupDic();
        }

        private void initAddAttrGroups()
        {
            this.m_addAttrGroups = new Dictionary<int, List<CAddAttibuteGroupVO>>();
            CAddAttibuteGroupDBModel model = mvcCharge.fetchModel<CAddAttibuteGroupDBModel>();
            Dictionary<int, ObjectVO> dictionary = model.getCollection();
            using (Dictionary<int, ObjectVO>.Enumerator enumerator = dictionary.GetEnumerator())
            {
                while (enumerator.MoveNext())
                {
                    KeyValuePair<int, ObjectVO> current = enumerator.Current;
                    CAddAttibuteGroupVO item = (CAddAttibuteGroupVO) current.Value;
                    List<CAddAttibuteGroupVO> list2 = null;
                    // Rows are grouped by `groupId` in dictionary enumeration order, creating each
                    // list the first time its group is seen.
                    this.m_addAttrGroups.TryGetValue(item.groupId, out list2);
                    if (list2 == null)
                    {
                        list2 = new List<CAddAttibuteGroupVO>();
                        this.m_addAttrGroups.Add(item.groupId, list2);
                    }
                    list2.Add(item);
                }
            }
        }

        private void InitGodMonsterEatGorupDic()
        {
            CGodBeastItemExpDBModel model = mvcCharge.fetchModel<CGodBeastItemExpDBModel>();
            Dictionary<int, ObjectVO> collection = model.getCollection();
            Dictionary<int, List<int>> other = new Dictionary<int, List<int>>();
            using (Dictionary<int, ObjectVO>.Enumerator enumerator = collection.GetEnumerator())
            {
                while (enumerator.MoveNext())
                {
                    KeyValuePair<int, ObjectVO> current = enumerator.Current;
                    CGodBeastItemExpVO rvo = current.Value as CGodBeastItemExpVO;
                    if (!other.ContainsKey(rvo.godBeastType))
                    {
                        List<int> list2 = new List<int>();
                        other.Add(rvo.godBeastType, list2);
                    }
                    other[rvo.godBeastType].Add(rvo.id);
                }
            }
            // A shallow copy, so `dictionary2[0]` is the same list object as `other[0]`.
            Dictionary<int, List<int>> dictionary2 = new Dictionary<int, List<int>>(other);
            if (dictionary2.ContainsKey(0))
            {
                using (Dictionary<int, List<int>>.Enumerator enumerator2 = other.GetEnumerator())
                {
                    while (enumerator2.MoveNext())
                    {
                        KeyValuePair<int, List<int>> pair3 = enumerator2.Current;
                        // Key 0 is skipped, so the type-0 list is never appended to itself and is
                        // not changed while it is being read. For example, type 1 with [101] and
                        // type 0 with [900] gives type 1 [101, 900], while type 0 stays [900].
                        if (pair3.Key != 0)
                        {
                            pair3.Value.AddRange(dictionary2[0]);
                        }
                    }
                }
            }
            this.m_GodMonsterEatGroups = other;
        }

        public void request_MsgGetGodBeastData()
        {
            MsgGetGodBeastData data = new MsgGetGodBeastData();
            data.CharacterId = this.mMainModel.roleId;
            base.sendSocket(SocketCommands.GET_GODBEAST_DATA, data);
        }

        public void request_MsgGetGodBeastEatData(int eatType, List<int> eatItemList)
        {
            MsgGetGodBeastEatData data = new MsgGetGodBeastEatData();
            data.CharacterId = this.mMainModel.roleId;
            data.EatGodBeast = eatType;
            // The ids are copied one by one into the message's own `EatItemList`. The caller's
            // list is not kept.
            foreach (int num in eatItemList)
            {
                data.EatItemList.Add(num);
            }
            base.sendSocket(SocketCommands.GET_GODBEAST_EAT_DATA, data);
        }
    }
}
