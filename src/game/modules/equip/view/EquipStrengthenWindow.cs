/*
 * Shows an equipment item's strengthening view: its strength level drawn as star, moon or sun
 * icons, the current and next main attribute, up to three material costs, a coin cost and a
 * success rate, and it sends the strengthen request when the button is clicked. show stores the
 * passed BagItemVO in CurrentLevelInfo and calls HandleData. HandleData sets StrenLevel, the level
 * whose expend row drives every cost, and then Refresh fills the material slots from that row.
 * Refresh is also bound to the bag model's "allItems" in Start, so bag changes redraw the counts,
 * and dispose removes that binding. On hide, an item worn by a role or pet triggers a refresh
 * command; any other item re-requests the bag info.
 */
using UnityEngine ;
using game.common.components ;
using game.common.consts ;
using game.modules.bag.model ;
using game.modules.bag.model.vo ;
using game.modules.config.models ;
using game.modules.config.models.dbvo ;
using game.modules.equip.commands ;
using game.modules.equip.model ;
using game.modules.equip.model.vo ;
using game.modules.loginModule.commands ;
using game.modules.mainModule.model ;
using teltabex.assistants.ui;
using teltabex.commands;
using teltabex.display ;
using teltabex.mvc ;
using teltabex.vo;
using teltabex.assistants ;

namespace game.modules.equip.view
{
    public class EquipStrengthenWindow : WWindow
    {
        /// <summary>
        /// Progress bar whose Count _layoutStar sets to the number of icons lit in the current
        /// tier, from 0 to 10.
        /// </summary>
        public TiledProgressbar godStarsPrg ;
        /// <summary>
        /// Effect clip that _layoutStar moves onto the newly lit icon and plays, only when the
        /// level rose by exactly one since the previous layout.
        /// </summary>
        public WMovieClip starEff ;
        /// <summary>
        /// Strength level from the previous _layoutStar call; -1 means no layout has run yet, so
        /// the first display never plays the star effect.
        /// </summary>
        private int lastStrenLevel = - 1 ;
        /// <summary>
        /// Coin cost computed in HandleData; onTargetClick checks it again before sending the
        /// strengthen request.
        /// </summary>
        private int m_nCoinsCost ;

        /// <summary>
        /// Item passed to show; its cdata supplies the strengthen bases and levelRequire, and its
        /// info supplies the item id and failure count.
        /// </summary>
        public BagItemVO CurrentLevelInfo ;

        /// <summary>
        /// Level whose expend row is used for costs and success rate: the current level plus one,
        /// or the current level when already at the maximum; a result of 0 is mapped to 1.
        /// </summary>
        private int StrenLevel ;
        private WMovieClip mWMovieClip ;
        private bool orInti = false ;
        /// <summary>
        /// Config entries of the three material slots, kept so that clicking a slot can open its
        /// tip window.
        /// </summary>
        private CEquipmentVO item0VO ;
        private CEquipmentVO item1VO ;
        private CEquipmentVO item2VO ;

        public EquipStrengthenWindow ()
        {
        }

        public override void show (object param)
        {
            base.show (param) ;
            // The param must be a BagItemVO, since the cast throws for any other type; HandleData
            // runs first because Refresh reads the StrenLevel it sets.
            CurrentLevelInfo = (BagItemVO)param ;
            HandleData (CurrentLevelInfo) ;
            Refresh (null) ;
        }

        public override void hide ()
        {
            // dataFromShow is the same BagItemVO passed to show; its dataType decides whether worn
            // equipment or the bag gets refreshed after the window closes.
            var bagItem = (BagItemVO)dataFromShow ;
            var equipType = bagItem.dataType ;
            if (equipType == BagItemVO.EquipDataType.ROLE
                || equipType == BagItemVO.EquipDataType.PET)
            {
                sendCommand<RefreshEquipsInfoOnwareCommand> (null) ;
            }
            else
            {
                var bagmodel = mvcCharge.fetchModel <BagModel> () ;
                bagmodel.requestBagInfo () ;
            }
            base.hide () ;
        }

        protected override void Start ()
        {
            base.Start () ;
            var bagModel = mvcCharge.fetchModel <BagModel> () ;
            // Redraws the material counts whenever the bag's item list changes; dispose removes
            // this exact binding.
            bagModel.addDataBinding (Refresh, "allItems") ;
            // ShowVictoryEffect relies on this lookup having already run in Start.
            mWMovieClip = getChildComponentByName<WMovieClip> ("texiao") ;
        }

        private void ShowVictoryEffect ()
        {
            mWMovieClip.visible = true ;
            mWMovieClip.playClip ("myTexiao") ;
        }

        /// <summary>
        /// Hides all three slots, then reveals them one at a time from the expend row for
        /// StrenLevel. It stops at the first extra material whose id is 0 and moves the "list"
        /// container to x 140, 70 or 0 for one, two or three slots. Each label reads
        /// "owned/required", where required is multiple * base / 10000 in integer arithmetic.
        /// </summary>
        private void Refresh (object ObjParam)
        {
            //当前信息
            var item1 = getChildByName ("list/item0") ;
            var item2 = getChildByName ("list/item1") ;
            var item3 = getChildByName ("list/item2") ;
            item1.visible = false ;
            item2.visible = false ;
            item3.visible = false ;
            var strengthenExpendDBModel = mvcCharge.fetchModel <CStrengthenExpendDBModel> () ;
            var currentStrongInfo = strengthenExpendDBModel.getCStrengthenExpendVO (StrenLevel) ;
            var bagModel = mvcCharge.fetchModel <BagModel> () ;
            var equipmentDBModel = mvcCharge.fetchModel <CEquipmentDBModel> () ;
            // The first slot is always filled; only the second and third are checked for id 0.
            var vo0 = equipmentDBModel.getCEquipmentVO (currentStrongInfo.expendItemId) ;
            getChildComponentByName <UISprite> ("list/item0").spriteName = vo0.icon ;
            item0VO = vo0 ;
            // Integer division truncates: a multiple of 15000 and a base of 20 give 30, while 5000
            // and 3 give 1.
            var numcount0 = (currentStrongInfo.levelItemNumMultiple * CurrentLevelInfo.cdata.strengthenbase / 10000) ;
            var hascou0 = bagModel.getItemCounts (currentStrongInfo.expendItemId) ;
            // NGUI colour tags turn the label green when enough is owned, otherwise red; owning 12
            // of 30 gives "[FF0000]12/30".
            if (hascou0 >= numcount0)
            {
                getChildComponentByName <UILabel> ("list/item0/txtNum").text = "[00FF00]" + hascou0 + "/" + numcount0 ;
            }
            else
            {
                getChildComponentByName <UILabel> ("list/item0/txtNum").text = "[FF0000]" + hascou0 + "/" + numcount0 ;
            }
            item1.visible = true ;
            // An id of 0 means this row has a single material, so the other slots stay hidden.
            if (currentStrongInfo.expendItemId1 == 0)
            {
                getChildByName ("list").x = 140 ;
                return ;
            }
            var vo1 = equipmentDBModel.getCEquipmentVO (currentStrongInfo.expendItemId1) ;
            getChildComponentByName <UISprite> ("list/item1").spriteName = vo1.icon ;
            item1VO = vo1 ;
            var numcount1 = (currentStrongInfo.levelItemNumMultiple1 * CurrentLevelInfo.cdata.strengthenbase1 / 10000) ;
            var hascou1 = bagModel.getItemCounts (currentStrongInfo.expendItemId1) ;
            if (hascou1 >= numcount1)
            {
                getChildComponentByName <UILabel> ("list/item1/txtNum").text = "[00FF00]" + hascou1 + "/" + numcount1 ;
            }
            else
            {
                getChildComponentByName <UILabel> ("list/item1/txtNum").text = "[FF0000]" + hascou1 + "/" + numcount1 ;
            }
            item2.visible = true ;
            // No third material: two slots stay visible and the list sits at x 70.
            if (currentStrongInfo.expendItemId2 == 0)
            {
                getChildByName ("list").x = 70 ;
                return ;
            }
            // All three materials are used, so the list returns to x 0.
            getChildByName ("list").x = 0 ;
            var vo2 = equipmentDBModel.getCEquipmentVO (currentStrongInfo.expendItemId2) ;
            getChildComponentByName <UISprite> ("list/item2").spriteName = vo2.icon ;
            item2VO = vo2 ;
            var numcount2 = (currentStrongInfo.levelItemNumMultiple2 * CurrentLevelInfo.cdata.strengthenbase2 / 10000) ;
            var hascou2 = bagModel.getItemCounts (currentStrongInfo.expendItemId2) ;
            if (hascou2 >= numcount2)
            {
                getChildComponentByName <UILabel> ("list/item2/txtNum").text = "[00FF00]" + hascou2 + "/" + numcount2 ;
            }
            else
            {
                getChildComponentByName <UILabel> ("list/item2/txtNum").text = "[FF0000]" + hascou2 + "/" + numcount2 ;
            }
            item3.visible = true ;
        }

        /// <summary>
        /// Raises the failure count by one and redraws the success rate from StrenLevel's row as
        /// (probFaildAdd * failures + probSuccees) / 100 with integer division. For example, 200
        /// per failure, 3 failures and a base of 5000 give (600 + 5000) / 100 = 56%.
        /// </summary>
        public void showFailed ()
        {
            var info = CurrentLevelInfo.info ;
            info.ItemStrengFailedTime += 1 ;
            var strengthenExpendDBModel = mvcCharge.fetchModel <CStrengthenExpendDBModel> () ;
            var expendVo = strengthenExpendDBModel.getCStrengthenExpendVO (StrenLevel) ;
            getChildComponentByName <UILabel> ("txtSuccess").text = "成功率：" + 
                ((expendVo.probFaildAdd * info.ItemStrengFailedTime + expendVo.probSuccees) / 100) + "%" ;
        }

        /// <summary>
        /// Fills the item cell, star layout, attribute texts, material slots, coin cost and success
        /// rate for the given item; orWin also plays the victory clip. vo and equipInfo are set
        /// only when info is a BagItemVO, and the rest of the method dereferences both.
        /// </summary>
        public void HandleData (object info, bool orWin = false)
        {
            var vo = null as CEquipmentVO ;
            var strengLevel = - 1 ;
            var quality = 1 ;
            var godFlg = - 1 ;
            var attri = null as game.service.data.StructAttribute ;
            var equipInfo = null as game.service.data.SturctItemInfo ;
            if (info is BagItemVO)
            {
                var bagInfo = (BagItemVO)info ;
                equipInfo = bagInfo.info ;
                vo = bagInfo.cdata ;
                quality = equipInfo.ItemQulity ;
                strengLevel = equipInfo.ItemStreng ;
                godFlg = equipInfo.ItemGodFlg ;
                // When the base attribute list is missing or empty, the exception is swallowed and
                // attri stays null; that null is then passed to both EquipModel text methods.
                try
                {
                    attri = bagInfo.info.Attribute.BaseAttribute [0] ;
                }
                catch (System.Exception e)
                {
                }
            }
            var icon = getChildComponentByName <ItemCell> ("ItemCell_0") ;
            icon.setIcon (vo.icon) ;

            // The strength badge is switched on only for nonzero levels, but setStrong always
            // receives the level text.
            if (strengLevel != 0)
            {
                icon.setStrongVisible (true) ;
            }
            icon.setStrong (strengLevel + string.Empty) ;
            icon.setDescription ("Lv." + vo.levelRequire) ;
            icon.setQuality (quality) ;
            //星
            _layoutStar (strengLevel) ;

            // A god flag of exactly 1 shows the god effect; any other value hides it.
            if (godFlg == 1)
            {
                icon.showGodEffect (true) ;
            }
            else
            {
                icon.showGodEffect (false) ;
            }

            var bagModel = mvcCharge.fetchModel <EquipModel> () ;
            var currentPropTxt = bagModel.getEquipMainProp (attri) ;
            // The next-level text is computed from the unincremented current level, before the
            // step below.
            var nextPropTxt = bagModel.getEquipMainPropByNextStrongLevel (attri, strengLevel, vo.levelRequire) ;
            getChildComponentByName <UILabel> ("CurrentAtt").text = currentPropTxt ;
            // Below the item's maximum, the level steps up by one; at the maximum, the strengthen
            // button is hidden and the next text becomes a max-level message.
            if (strengLevel < vo.strengthenlevelmax)
            {
                strengLevel ++ ;
            }
            else
            {
                getChildByName ("Button_Strengthen").visible = false ;
                nextPropTxt = "已达强化等级上限" ;
            }
            // For example, current level 4 with maximum 30 gives StrenLevel 5; a level of 30 at
            // maximum 30 stays 30, so the costs come from that row.
            StrenLevel = strengLevel == 0 ? 1 : strengLevel ;
            getChildComponentByName <UILabel> ("NextLevelAtt").text = nextPropTxt ;

            var strengthenExpendDBModel = mvcCharge.fetchModel <CStrengthenExpendDBModel> () ;
            var nextStrongInfo = strengthenExpendDBModel.getCStrengthenExpendVO (StrenLevel) ;
            // Redraws the material slots through Refresh, which looks up StrenLevel's row again by
            // itself.
            _updateItems (nextStrongInfo) ;


            // The float product strengthenbase * 0.083 * levelItemNumMultiple is truncated toward
            // zero, so a product of 829.99 becomes 829.
            m_nCoinsCost = ( int )(vo.strengthenbase * 0.083f * nextStrongInfo.levelItemNumMultiple) ;
            var coinsTxt = string.Empty ;
            var mainModel = mvcCharge.fetchModel <MainModel> () ;
            // The label turns red when the coins are short; the same m_nCoinsCost blocks the
            // request in onTargetClick.
            if (mainModel.coin < m_nCoinsCost)
            {
                coinsTxt = "[ff0000]银币：" + m_nCoinsCost + "[-]" ;
            }
            else
            {
                coinsTxt = "银币：" + m_nCoinsCost ;
            }

            getChildComponentByName <UILabel> ("jinbi/txtNum").text = coinsTxt ;
            // Uses the next level's row together with the item's stored failure count, following
            // the same formula as showFailed.
            getChildComponentByName <UILabel> ("txtSuccess").text = "成功率：" + 
                ((nextStrongInfo.probFaildAdd * equipInfo.ItemStrengFailedTime + nextStrongInfo.probSuccees) / 100) + "%" ;
            if (orWin)
            {
                ShowVictoryEffect () ;
            }
        }

        /// <summary>
        /// Picks an icon tier from level / 10 and an icon count from level % 10. Tier 0 shows
        /// stars, tier 1 moons, and tiers 2 and 3 suns, except that exact multiples 10 and 20 keep
        /// the previous tier with a full set of 10. For example, level 14 gives 4 moons and level
        /// 20 gives 10 moons. Levels of 40 and above match no case, so the sprites keep what they
        /// had and type stays "star".
        /// </summary>
        private void _layoutStar (int strengLevel)
        {
            var type = "star" ;
            var base1 = 0 ;
            var base2 = - 61 ;
            var itemsCount = strengLevel % 10 ;
            var interval = 31 ;
            switch (strengLevel / 10)
            {
                case 0:
                    //星
                    getChildComponentByName <UISprite> ("strongLevelBg").spriteName = "com_XingXingDiKuang" ;
                    getChildComponentByName <UISprite> ("strongLevelStar").spriteName = "com_XingXing" ;
                    type = "star" ;
                    break ;
                case 1:
                    if (itemsCount == 0)
                    {
                        getChildComponentByName <UISprite> ("strongLevelBg").spriteName = "com_XingXingDiKuang" ;
                        getChildComponentByName <UISprite> ("strongLevelStar").spriteName = "com_XingXing" ;
                        type = "star" ;
                    }
                    else
                    {
                        getChildComponentByName <UISprite> ("strongLevelBg").spriteName = "com_YueLiangDiKuang" ;
                        getChildComponentByName <UISprite> ("strongLevelStar").spriteName = "com_YueLiang" ;
                        type = "moon" ;
                        base1 = - 2 ;
                        base2 = - 62 ;
                    }
                    break ;
                case 2:
                    if (itemsCount == 0)
                    {
                        getChildComponentByName <UISprite> ("strongLevelBg").spriteName = "com_YueLiangDiKuang" ;
                        getChildComponentByName <UISprite> ("strongLevelStar").spriteName = "com_YueLiang" ;
                        type = "moon" ;
                        base1 = - 2 ;
                        base2 = - 62 ;
                    }
                    else
                    {
                        type = "sun" ;
                        getChildComponentByName <UISprite> ("strongLevelBg").spriteName = "com_TaiYangDiKuang" ;
                        getChildComponentByName <UISprite> ("strongLevelStar").spriteName = "com_TaiYang" ;
                        base1 = 0 ;
                        base2 = - 63 ;
                    }
                    break ;
                case 3:
                    type = "sun" ;

                    getChildComponentByName <UISprite> ("strongLevelBg").spriteName = "com_TaiYangDiKuang" ;
                    getChildComponentByName <UISprite> ("strongLevelStar").spriteName = "com_TaiYang" ;
                    base1 = 0 ;
                    base2 = - 63 ;
                    break ;
            }
            // The effect position is base1 + 31 * index - 139, where index is count - 1, or 9 for
            // a full set; level 13 in moons gives -2 + 62 - 139 = -79.
            if (lastStrenLevel != - 1 && strengLevel - lastStrenLevel == 1)
            {
                starEff.visible = true ;
                starEff.x = ((base1 + interval * (itemsCount == 0 ? 9 : itemsCount - 1)) - 139) ;
                starEff.y = base2 ;
                starEff.playClip (type) ;
            }
            lastStrenLevel = strengLevel ;
            // A remainder of 0 means a full set of 10, except at level 0, which shows none.
            godStarsPrg.Count = itemsCount == 0 ? (strengLevel == 0 ? 0 : 10) : itemsCount ;
        }

        /// <summary>
        /// Redraws the material slots through Refresh, which reads StrenLevel's row on its own.
        /// </summary>
        private void _updateItems (CStrengthenExpendVO mExpendVO)
        {
            Refresh (null) ;
			
		}
		
		/// <summary>
		/// Writes reduced counts (owned minus required) back into the bag model for the extra
		/// materials of StrenLevel's row. It stops at the first zero id, in the same way Refresh
		/// does.
		/// </summary>
		public void refreshItems()
		{
            var strengthenExpendDBModel = mvcCharge.fetchModel <CStrengthenExpendDBModel> () ;
            var currentStrongInfo = strengthenExpendDBModel.getCStrengthenExpendVO (StrenLevel) ;
            var bagModel = mvcCharge.fetchModel <BagModel> () ;
            var equipmentDBModel = mvcCharge.fetchModel <CEquipmentDBModel> () ;
            var vo0 = equipmentDBModel.getCEquipmentVO (currentStrongInfo.expendItemId) ;
            var numcount0 = (currentStrongInfo.levelItemNumMultiple * CurrentLevelInfo.cdata.strengthenbase / 10000) ;
            var hascou0 = bagModel.getItemCounts (currentStrongInfo.expendItemId) ;
            if (currentStrongInfo.expendItemId1 == 0)
            {
                return ;
            }
            var numcount1 = (currentStrongInfo.levelItemNumMultiple1 * CurrentLevelInfo.cdata.strengthenbase1 / 10000) ;
            var hascou1 = bagModel.getItemCounts (currentStrongInfo.expendItemId1) ;
            bagModel.setItemCounts(currentStrongInfo.expendItemId1,hascou1 - numcount1);
            if (currentStrongInfo.expendItemId2 == 0)
            {
                return ;
            }
            var numcount2 = (currentStrongInfo.levelItemNumMultiple2 * CurrentLevelInfo.cdata.strengthenbase2 / 10000);
            var hascou2 = bagModel.getItemCounts (currentStrongInfo.expendItemId2) ;
            bagModel.setItemCounts(currentStrongInfo.expendItemId2,hascou2 - numcount2);
		}

        /// <summary>
        /// The strengthen button checks coins, plays a sound and sends the item id to EquipModel;
        /// the help button opens help entry 10005; and clicking a material slot opens its tip.
        /// </summary>
        public override void onTargetClick (DisplayObject obj)
        {
            switch (obj.name)
            {
                case "Button_Strengthen":
                    var mainModle = mvcCharge.fetchModel <MainModel> () ;
                    // Short on coins: a red popup is shown and no request is sent.
                    if (mainModle.coin < m_nCoinsCost)
                    {
                        PopUpTextManager.getInstance ().add ("[ff0000]银币不足！[-]") ;
                        return ;
                    }
                    int itemID = - 1 ;

                    itemID = CurrentLevelInfo.info.ItemId ;
                    SE.playSE ("snd/strength") ;
                    var equipModel = mvcCharge.fetchModel <EquipModel> () ;
                    equipModel.requestStrengthenEquip (itemID) ;
                    break ;
                case "bnHelp":
                    sendCommand<ShowHelpWindowCommand> (10005) ;
                    break ;
                case "item0":
                    _showItemInfo (item0VO) ;
                    break ;
                case "item1":
                    _showItemInfo (item1VO) ;
                    break ;
                case "item2":
                    _showItemInfo (item2VO) ;
                    break ;
            }
        }

        /// <summary>
        /// Opens ItemTipWindow with the slot's config entry as its data.
        /// </summary>
        private void _showItemInfo (CEquipmentVO cvo)
        {
            sendCommand<OpenWindowCommand> (new WindowVO ("ItemTipWindow", cvo)) ;
        }

        /// <summary>
        /// Removes the "allItems" binding added in Start, so Refresh no longer fires for this
        /// window.
        /// </summary>
        public override void dispose ()
        {
            orInti = false ;
            var bagModel = mvcCharge.fetchModel <BagModel> () ;
            bagModel.removeDataBinding (Refresh, "allItems") ;
            base.dispose () ;
        }
    }
}
