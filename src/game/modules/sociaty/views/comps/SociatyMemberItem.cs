/*
 * Renders one guild member row and lets the viewing player act on it. _updateUI fetches
 * SociatyModel and fills in the icon, description and online state. Then setJobInfo combines the
 * viewer's own job with the row member's job to look up the job sprite and which of the up, down
 * and remove buttons to show. Clicks become SociatyModel requests for the member held as the
 * item's data, with an extra confirmation in one case.
 */
using UnityEngine;
using game.service.data;
using game.modules.config.models;
using game.modules.sociaty.model;
using game.modules.mainModule.model;
using teltabex.assistants.ui;
using teltabex.mvc;

namespace game.modules.sociaty.views.comps
{
    public class SocietyMemberItem : teltabex.assistants.ui.comps.WListItem
    {
        /// <summary>
        /// 下架副会长
        /// </summary>
        public teltabex.components.WButton bnDown;
        /// <summary>
        /// 上架副会长
        /// </summary>
        public teltabex.components.WButton bnUp;
        /// <summary>
        /// 踢人
        /// </summary>
        public teltabex.components.WButton bnRemove;
        /// <summary>
        /// 详细，介绍文字
        /// </summary>
        public UILabel txtDesc;

        /// <summary>
        /// 上线情况
        /// </summary>
        public UILabel txtOnline;
        /// <summary>
        /// 当前图标
        /// </summary>
        public UISprite spIcon;
        /// <summary>
        /// 当前图标 职位
        /// </summary>
        public UISprite spJob;

        /// <summary>
        /// Set in _updateUI and cleared in dispose; setJobInfo and onTargetClick both read it, so
        /// both depend on _updateUI having run first.
        /// </summary>
        SociatyModel socModel;

        protected override void _updateUI(object objParam)
        {
            base._updateUI(objParam);
            // Fetched before setJobInfo below, which reads it.
            socModel = mvcCharge.fetchModel<SociatyModel>();
            StructGuildMemberInfo tmp = objParam as StructGuildMemberInfo;
            spIcon.spriteName = get_mRoleIcon(tmp.Profession, tmp.Sex);
            // "\n" splits the text into three lines, and the NGUI tag "[19d4e7]" tints only the
            // fight power line up to "[-]".
            txtDesc.text = "lv" + tmp.RoleLevel + " " + tmp.RoleName + "\n[19d4e7]战力：" + tmp.FightPower + "[-]\n贡献：" + tmp.GuildContribute;
            txtOnline.text = tmp.OnlineFlg == 1 ? "[47e51c]在线[-]" : "[DDDDDD]离线[-]";
            setJobInfo(tmp.GuildJob);
        }

        /// <summary>
        /// 设置职位的相关信息
        /// </summary>
        /// <param name="job"></param>
        private void setJobInfo(int job)
        {
            // Finds the viewer's own entry in the member list by matching CharacterId against
            // MainModel.roleId. GuildJob is read straight off the result of Find, so the viewer
            // must be in that list.
            int myJob = socModel.MemberResult.Member.Find(member =>
            {
                return member.CharacterId == mvcCharge.fetchModel<MainModel>().roleId;
            }).GuildJob;
            // The key is "viewerJob_memberJob"; for example, a viewer with job 2 looking at a
            // member with job 1 gives "2_1". The Dictionary indexer throws KeyNotFoundException
            // when dicJobStruct has no entry for that pair.
            string key = myJob + "_" + job;

            SocietyJobStructVO temp = socModel.dicJobStruct[key];
            spJob.spriteName = temp.jobspName;
            bnDown.visible = temp.down;
            bnUp.visible = temp.up;
            bnRemove.visible = temp.remove;
        }

        public override void onTargetClick(teltabex.display.DisplayObject objTarget)
        {
            base.onTargetClick(objTarget);
            StructGuildMemberInfo tmp = data as StructGuildMemberInfo;
            switch (objTarget.name)
            {
                case "bnUp":
                    // When the viewer's MemberJob is 2 and the member's GuildJob is 1, the request
                    // is sent only after the MsgBox answer comes back as 2. In every other case
                    // bnUp sends it at once.
                    if (socModel.societyInfo.MemberJob == 2 && tmp.GuildJob == 1)
                    {
                        MsgBox.ask("你确定要禅让盟主职位给" + tmp.RoleName + "吗",
                            onSure: (result, param) =>
                            {
                                if (result == 2)
                                {
                                    socModel.requestSetMemberJob(0, tmp.CharacterId);
                                }
                            });
                    }
                    else
                    {
                        socModel.requestSetMemberJob(0, tmp.CharacterId);
                    }
                    break;
                case "bnDown":
                    // bnDown sends job value 1 for the member, while bnUp sends 0.
                    socModel.requestSetMemberJob(1, tmp.CharacterId);
                    break;
                case "bnRemove":
                    socModel.requestRemoveMember(tmp.CharacterId);
                    break;
            }
        }

        /// <summary>
        /// Builds the portrait sprite name from profession and sex. Professions 2 and 3 pick their
        /// own prefix and any other value uses the profession-1 prefix; sex 2 adds "nvs" and any
        /// other value adds "nans". For example, (3, 2) gives "fashi_nvs" and (9, 0) gives
        /// "zhanshi_nans".
        /// </summary>
        private string get_mRoleIcon(int mProfession, int mSex)
        {
            string Spriter = string.Empty;
            switch (mProfession)
            {
                case 1:
                    Spriter = "zhanshi_";
                    break;
                case 2:
                    Spriter = "daoshi_";
                    break;
                case 3:
                    Spriter = "fashi_";
                    break;
                default:
                    Spriter = "zhanshi_";
                    break;
            }
            switch (mSex)
            {
                case 1:
                    Spriter += "nans";
                    break;
                case 2:
                    Spriter += "nvs";
                    break;
                default:
                    Spriter += "nans";
                    break;
            }
            return Spriter;
        }

        public override void dispose()
        {
            // Drops the model reference before the base cleanup runs.
            socModel = null;
            base.dispose();
        }
    }
}
