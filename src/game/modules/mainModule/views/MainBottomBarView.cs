/*
 * Bottom bar that shows or hides red-dot tips based on state held by other models. Awake registers
 * the bar as a custom singleton, adds it to the top layer, hides the better-equipment tip and
 * gives its AudioSource to SE as the background music source. Start binds handlers to model keys,
 * and each handler sets one tip's visibility, mostly straight from the bound bool. dispose removes
 * the same bindings and the singleton before the base dispose runs.
 */
using teltabex.mvc;
using game.modules.config.models;
using game.modules.config.models.dbvo;
using UnityEngine;
using teltabex.assistants.ui;
using game.service.data;
using game.common.consts;
using game.modules.mainModule.commands;
using teltabex.assistants.ui.layers;
using game.service.socket;
using game.modules.bag.model;
using teltabex.display;
using game.modules.mainModule.model;
using game.modules.roleModule.model;

using game.modules.mainModule.consts;
using game.modules.mainModule.model.vo;
using game.modules.sociaty.model;
using game.modules.eventModule.models;
using game.modules.ghost.model;
using game.modules.digMine.model;
namespace game.modules.mainModule.views
{
    public class MainBottomBarView : WComponent,IWSingleton
    {

        /// <summary>
        /// Public tip objects. None of them is assigned in this class, and Awake already uses
        /// betterEquipTip, so it must be set before Awake runs.
        /// </summary>
        public DisplayObject betterEquipTip;
        public DisplayObject HavePetTip;
        public DisplayObject newGhostTip;
        public DisplayObject bagFullTip;
        public DisplayObject mSociatyTip;//军团红点
        public DisplayObject newMineTip;
        public DisplayObject ghostAltarTip;//幻兽神殿红点
        public DisplayObject worldBOssTip;//活动-世界boss红点
        public MainBottomBarView()
            : base()
        {
            
        }

        protected override void Awake()
        {
            base.Awake();
            mvcCharge.registerCustomSingleton(this);
            TopLayer.Instance.add(this.gameObject);
            // Runs before any binding exists, so the better-equipment tip starts hidden until a
            // handler shows it.
            showBetterEquipTip(false);
            SE.setBGMAudio(GetComponent<AudioSource>());
        }

        protected override void Start()
        {
            base.Start();
            // Each binding callback receives the bound value as an object. The bool handlers cast
            // it directly, so every key bound here must carry a bool.
            mvcCharge.fetchModel<SociatyModel>().addDataBinding(_onSociatyNotice, "notice");//军团改变
            mvcCharge.fetchModel<EventsModel>().addDataBinding(_onWorldBossNotice,"isOpen");//世界boss开启了
            mvcCharge.fetchModel<RoleModel>().addDataBinding(_onBetterEquip, "hasBetterEquips");//装备改变
            mvcCharge.fetchModel<BagModel>().addDataBinding(_onBagChange, "allItems");//背包改变
            mvcCharge.fetchModel<BagModel>().addDataBinding(showGhostExchangeTip, "CanExchangeGhost");//幻能卡数量改变
            mvcCharge.fetchModel<GhostModel>().addDataBinding(_onGhostAtlarChange, "canExtractGhost");//召唤状态改变
            mvcCharge.fetchModel<DigMineModel>().addDataBinding(_onHasMine, "hasMine");
        }

        //军团改变
        private void _onSociatyNotice(object objData)
        {
            mSociatyTip.visible = (bool)objData;
        }

        //世界boss开启了
        private void _onWorldBossNotice(object objData)
        {
            worldBOssTip.visible = (bool)objData;
        }

        private void _onPetOpenNotCreate(object param)
        {
            HavePetTip.visible = !(bool)param;
        }

        private void _onSkillChange(object objData)
        {
            int level = mvcCharge.fetchModel<MainModel>().roleInfo.Level;
            int tipLv = 0;
            if (level >= 35)
            {
                tipLv = 4;
            }
            else if (level >= 20)
            {
                tipLv = 3;
            }
            else if (level >= 10)
            {
                tipLv = 2;
            }
            else if (level >= 5)
            {
                tipLv = 1;
            }
        }
          
        /// <summary>
        /// Runs on every change to the full bag item list. bagFullTip follows whether the equip bag
        /// is full. The better-equipment tip is only switched on here, from level 32 with at least
        /// one of item 500002, and never off; it stays shown until _onBetterEquip or
        /// showBetterEquipTip hides it.
        /// </summary>
        private void _onBagChange(object objData)
        {
            if (mvcCharge.fetchModel<BagModel>().checkBagFull((int)ItemType.EQUIP))
            {
                bagFullTip.visible = true;
            }
            else
            {
                bagFullTip.visible = false;
            }
            if (mvcCharge.fetchModel<MainModel>().roleInfo.Level >= 32 && mvcCharge.fetchModel<BagModel>().getItemCounts(500002) > 0)
            {
                betterEquipTip.visible = true;
            }
        }

        public void showGhostExchangeTip(object bShow)
        {
            newGhostTip.visible = (bool)bShow;
        }
        /// <summary>
        /// The level 32 and item 500002 check overrides the bound value and keeps the tip on.
        /// Otherwise the tip follows the bound bool. Example: a level 40 character holding one such
        /// item sees the tip even when the value is false.
        /// </summary>
        private void _onBetterEquip(object objData)
        {
            if (mvcCharge.fetchModel<MainModel>().roleInfo.Level >= 32 && mvcCharge.fetchModel<BagModel>().getItemCounts(500002) > 0)
            {
                betterEquipTip.visible = true;
                return;
            }
            betterEquipTip.visible = (bool)objData;
        }

        //召唤状态改变
        private void _onGhostAtlarChange(object objData)
        {
            ghostAltarTip.visible = (bool)objData;
        }
        /// <summary>
        /// Public way to set the better-equipment tip directly. Awake also uses it.
        /// </summary>
        public void showBetterEquipTip(bool bShow)
        {
            betterEquipTip.visible = bShow;
        }

        //是否有矿
        private void _onHasMine(object objData)
        {
            newMineTip.visible = (bool)objData;
        }

        /// <summary>
        /// Removes exactly the handler and key pairs that Start added, so the models stop calling
        /// into this view. If a key or handler here differs from Start's, that binding is not
        /// removed.
        /// </summary>
        public override void dispose()
        {
            mvcCharge.fetchModel<SociatyModel>().removeDataBinding(_onSociatyNotice, "notice");//军团改变
            mvcCharge.fetchModel<EventsModel>().removeDataBinding(_onWorldBossNotice, "isOpen");//世界boss开启了
            mvcCharge.fetchModel<RoleModel>().removeDataBinding(_onBetterEquip, "hasBetterEquips");//装备改变
            mvcCharge.fetchModel<BagModel>().removeDataBinding(_onBagChange, "allItems");//背包头改变
            mvcCharge.fetchModel<BagModel>().removeDataBinding(showGhostExchangeTip, "CanExchangeGhost");//幻能卡改变
            mvcCharge.fetchModel<GhostModel>().removeDataBinding(_onGhostAtlarChange, "canExtractGhost");//召唤状态改变
            mvcCharge.fetchModel<DigMineModel>().removeDataBinding(_onHasMine, "hasMine");
            mvcCharge.removeCustomSingleton(this);
            base.dispose();
        }
    }
}
