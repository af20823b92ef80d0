/*
 * Switches the battle window's middle-bar buttons between two layouts. setFightView shows one set
 * for battlefield type 6: only bnNextFloor and bnHeroAuto, with the auto button drawn from
 * BattleModel's current heroAutoFighting flag. For every other type it shows the info, setting,
 * fast and map buttons and hides those two. updateHeroAutoFight sets the sprite under bnHeroAuto
 * to one of two images depending on the flag.
 */
using game.common.consts;
using game.modules.mainModule.model;
using teltabex.assistant.manager;
using teltabex.commands;
using teltabex.display;
using teltabex.mvc;
using teltabex.vo;
using game.modules.battle.model;
namespace game.modules.battle.views.comps
{
    public class BattleWindowMidBar : DisplayObject
    {

        public BattleWindowMidBar()
        {
        }

        /// <summary>
        /// 设置战斗界面按钮的显示状态（世界BOSS或普通战斗）
        /// </summary>
        /// <param name="type">战场类型</param>
        public void setFightView(int type)
        {
            switch (type)
            {
                case 6:
                    getChildByName("bnInfo").visible = false;
                    getChildByName("bnSetting").visible = false;
                    getChildByName("bnFast").visible = false;
                    getChildByName("bnMap").visible = false;
                    getChildByName("bnNextFloor").visible = true;
                    getChildByName("bnHeroAuto").visible = true;
                    // Only the type 6 layout refreshes this button, because the other layout hides
                    // it.
                    updateHeroAutoFight(MVCCharge.Instance.fetchModel<BattleModel>().heroAutoFighting);
                    break;
                default:
                    getChildByName("bnInfo").visible = true;
                    getChildByName("bnSetting").visible = true;
                    getChildByName("bnFast").visible = true;
                    getChildByName("bnMap").visible = true;
                    getChildByName("bnNextFloor").visible = false;
                    getChildByName("bnHeroAuto").visible = false;
                    break;
            }
        }

        /// <summary>
        /// Is also public, so the sprite can follow later changes of the flag. The child path
        /// bnHeroAuto/Sprite must exist.
        /// </summary>
        public void updateHeroAutoFight(bool b)
        {
            if (b)
                getChildComponentByName<UISprite>("bnHeroAuto/Sprite").spriteName = "com_QuXiaoZiDong";
            else
                getChildComponentByName<UISprite>("bnHeroAuto/Sprite").spriteName = "com_ZiDongZhanDou";
        }
    }
}
