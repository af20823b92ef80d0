/*
 * List cell for one guild feast. Start finds its labels and sprite and hooks the join button to
 * onClick. _updateUI fills creator, head count, type sprite and rewards from a
 * StructGuildDinnerInfo, then shows exactly one of the status label or the join button. onClick
 * sends a join request for the cell's bound feast.
 */
using UnityEngine;
using teltabex.assistants.ui;
using teltabex.assistants.ui.comps;
using game.modules.sociaty.model;
using game.modules.mainModule.model;

using game.service.data;


namespace game.modules.sociaty.views.comps 
{
    public class SociatyFeastCell : WListItem
    {


        UILabel mCreateMen;
        UILabel mFeastMemberCout;
        UILabel mJiangliDes;
        UISprite mFeastType;
        public teltabex.components.WButton bnJoin;
        public UILabel txtType;

        SociatyModel mSociatyModel;



        protected override void Start()
        {
            base.Start();
            mCreateMen = getChildComponentByName<UILabel>("CreateMen");
            mFeastMemberCout = getChildComponentByName<UILabel>("FeastMemberCout");
            mJiangliDes = getChildComponentByName<UILabel>("Des");
            mFeastType = getChildComponentByName<UISprite>("feastType");


            mSociatyModel = mvcCharge.fetchModel<SociatyModel>();


            addClickListener(bnJoin.gameObject, onClick);



        }

        protected override void _updateUI(object objParam)
        {
            base._updateUI(objParam);

            // A null payload leaves all fields as they were.
            if (objParam != null)
            {

                StructGuildDinnerInfo dinner = objParam as StructGuildDinnerInfo;
                mCreateMen.text = dinner.OpenRoleName + "开启了";
                // Shows current joiners against the maximum, for example 3/10.
                mFeastMemberCout.text = "人数：" + dinner.JoinRoles.Count + "/" + dinner.DinnerMaxRoles;
                // Types 1, 2 and 3 pick a sprite; any other value leaves the sprite unchanged.
                switch(dinner.DinnerType){
                    case 1:
                        mFeastType.spriteName = "com_BiaoZhunYanHui";
                        break;
                    case 2:
                        mFeastType.spriteName = "com_GaoDangYanHui";
                        break;
                    case 3:
                        mFeastType.spriteName = "com_SheHuaYanHui";
                        break;
                }

                mJiangliDes.text = "可获得：\n血盟贡献值:" + dinner.DinnerContribute
                    + "  银币:" + dinner.DinnerMoney;


                // Both are hidden first; the checks below then show one of them.
                txtType.gameObject.SetActive(false);
                bnJoin.gameObject.SetActive(false);
                int myID = mvcCharge.fetchModel<MainModel>().roleId;



                // The own-feast label takes priority over the joined label, and the join button
                // appears only if neither check returns early.
                if (dinner.DinnerId == myID)
                {
                    txtType.gameObject.SetActive(true);
                    txtType.text = "我的宴会";
                    return;
                }


                foreach (int roleid in dinner.JoinRoles)
                {
                    if (roleid == myID)
                    {
                        txtType.gameObject.SetActive(true);
                        txtType.text = "[00ff00]已参加[-]";
                        return;
                    }
                }


                bnJoin.gameObject.SetActive(true);

            }
        }


        public void onClick(GameObject go)
        {

            // Uses the cell's bound data rather than a value kept from _updateUI.
            mSociatyModel.reuqest_MsgJoinGuildDinnerData((data as StructGuildDinnerInfo).DinnerId);

        }


    }
}
