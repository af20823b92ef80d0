/*
 * List cell that shows one StrucRoleAthleticRankingInfo row: the enemy role's icon, ranking, fight
 * power, level and name, plus an mJuedou sprite that marks the top three ranks or the local
 * player's own row. Start looks up the child widgets by name and wires an icon click that opens
 * ArenaRoleWindow for the row's enemy id. _updateUI then refreshes the widgets each time the list
 * assigns data. The widget fields are only set in Start, so _updateUI relies on Start having run
 * first.
 */
using UnityEngine;
using teltabex.assistants.ui.comps;
using teltabex.assistants.ui;
using game.modules.mainModule.model;
using game.service.data;
using game.modules.palaistra.model;
using teltabex.vo;
using teltabex.commands;
using game.modules.battle.model.vo;
using game.modules.map.commands;

namespace game.modules.palaistra.views.comp
{
    public class paihangbangCell :WListItem
    {
        private UISprite mIcon;
        private UILabel mPaiming;
        private UILabel mZhanli;
        private UILabel mName;
        private UISprite mJuedou;
        private UILabel mLevel;
        private UILabel mJiangli;
        MainModel mMainModel;
        PalaistraModel mPalaistraModel;
        public paihangbangCell()
	    {}

         protected override void Start()
        {
            base.Start();
            mMainModel = mvcCharge.fetchModel<MainModel>();
            mPalaistraModel=mvcCharge.fetchModel<PalaistraModel>();
            mIcon = getChildComponentByName<UISprite>("icon");
            mPaiming = getChildComponentByName<UILabel>("paiming");
            mZhanli = getChildComponentByName<UILabel>("zhandouli");
            mName = getChildComponentByName<UILabel>("name");
            mLevel = getChildComponentByName<UILabel>("level");
            mJiangli = getChildComponentByName<UILabel>("jiangli");
            mJuedou = getChildComponentByName<UISprite>("juedou");
            // The mJuedou sprite is moved to the fixed local position (244, 24) every time Start
            // runs, whatever its place in the prefab.
            mJuedou.transform.localPosition =new Vector3(244,24,0);
            addClickListener(mIcon.gameObject, _Click);
            // Clicks need a collider, so one is added only when the icon has none, sized to the
            // icon's width and height with zero depth.
            if (mIcon.GetComponent<BoxCollider>() == null)
            {
                BoxCollider bc= mIcon.gameObject.AddComponent<BoxCollider>();
                bc.size = new Vector3(mIcon.width, mIcon.height, 0);
            }
        }
        private void _Click(GameObject obj)
        {
            // Reads the cell's current data at click time instead of a cached id, so the window
            // opens for whatever row the cell holds now.
            StrucRoleAthleticRankingInfo mData = data as  StrucRoleAthleticRankingInfo;
            sendCommand<OpenWindowCommand>(new WindowVO("ArenaRoleWindow", mData.Enemy.Id));
        }
        protected override void _updateUI(object objParam)
        {
            base._updateUI(objParam);
            // Null data hides the cell, which lets the list leave spare cells empty.
            if (objParam == null)
            {
                visible = false;
                return;
            }
            visible = true;
            StrucRoleAthleticRankingInfo info = objParam as  StrucRoleAthleticRankingInfo;
            StructRoleSimpleInfo mData = info.Enemy;
            mIcon.spriteName = get_mRoleIcon(mData.Profession, mData.Sex);
            mPaiming.text = "排名："+info.AthleticRanking;
            mZhanli.text = "总战力："+mData.FightPower;
            // No separator is added, so level 12 shows as "LV.12" followed directly by the name.
            mName.text = "LV." + mData.Level + mData.RoleName;
            // Ranks 1 to 3 take the medal branch first, so the local player's own row inside the
            // top three shows a medal rather than the own-rank text.
            if (info.AthleticRanking <= 3)
            {
                SetPaimingSprite(info.AthleticRanking,mJuedou);
            }
            else if(mData.RoleName==mMainModel.roleInfo.NickName)
            {
                // The own row is found by comparing the role name with the main model's nickname;
                // the sprite's first child label is shown with the own-rank text and the sprite
                // image is cleared.
                Transform mChild = mJuedou.transform.GetChild(0);
                UILabel mText = mChild.GetComponent<UILabel>();
                mText.gameObject.SetActive(true);
                mJuedou.spriteName = string.Empty;
                mText.text = "我的排名";
            }else {
                // Other rows clear the sprite and hide the child label, undoing whatever a
                // recycled cell showed for an earlier row.
                Transform mChild = mJuedou.transform.GetChild(0);
                UILabel mText = mChild.GetComponent<UILabel>();
                mText.gameObject.SetActive(false);
                mJuedou.spriteName = string.Empty;
            }
        }
        /// <summary>
        /// Hides the child label, then sets one of three rank sprites at 170x160; for n outside 1
        /// to 3 only the label is hidden.
        /// </summary>
        private void SetPaimingSprite(int n,UISprite mtupian)
        {
            if (mtupian != null)
            {
                Transform mChild = mtupian.transform.GetChild(0);
                UILabel mText = mChild.GetComponent<UILabel>();
                mText.gameObject.SetActive(false);
            }
            if (n == 1)
            {
                mtupian.spriteName = "com_DiYiMing";
                mtupian.SetDimensions( 170, 160);
            }
            else if (n == 2)
            {
                mtupian.spriteName = "com_DiErMing";
                mtupian.SetDimensions(170, 160);
            }
            else if (n == 3)
            {
                mtupian.spriteName ="com_DiSanMing";
                mtupian.SetDimensions(170, 160);
            }
        }
        /// <summary>
        /// Builds an icon sprite name from a profession prefix and a sex suffix; unknown
        /// professions use the profession-1 prefix and unknown sexes the sex-1 suffix, so
        /// profession 3 with sex 2 yields "fashi_nvs".
        /// </summary>
        private string get_mRoleIcon(int mProfession, int mSex)
        {
            string iconname = string.Empty;
            switch (mProfession)
            {
                case 1:
                    iconname = "zhanshi_";
                    break;

                case 2:
                    iconname = "daoshi_";
                    break;

                case 3:
                    iconname = "fashi_";
                    break;
                default:
                    iconname = "zhanshi_";
                    break;
            }
            switch (mSex)
            {
                case 1:
                    iconname += "nans";
                    break;

                case 2:
                    iconname += "nvs";
                    break;

                default:
                    iconname += "nans";
                    break;
            }
            return iconname;
        }
    }
}
