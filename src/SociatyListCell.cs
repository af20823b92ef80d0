/*
 * Fills one guild row of a list from a StructGuildInfo. Start looks up the child widgets by name
 * and hides both rank widgets. Each _updateUI call then writes the level, name, leader, fight
 * power and member count, and picks how the rank is shown. Ranks 1 to 3 show a sprite and every
 * other rank shows its number in a label, so after an update exactly one rank widget is visible.
 */
using UnityEngine;
using game.service.data;
public class SociatyListCell : teltabex.assistants.ui.comps.WListItem
{
    private UILabel mSociatyName;
    private UILabel mSociatyManagerName;
    private UILabel mSociatyFightPower;
    private UISprite mSociatyPaiMing0;
    private UILabel mSociatyPaiMing1;
    /// <summary>
    /// Start does not look this label up, so it has to be assigned from outside before _updateUI
    /// runs.
    /// </summary>
    public UILabel txtUsers;

    protected override void Start()
    {
        base.Start();
        transform.localEulerAngles = new Vector3(0, 0, -180);
        mSociatyName = getChildComponentByName<UILabel>("SociatyName");
        mSociatyManagerName = getChildComponentByName<UILabel>("SociatyManagerName");
        mSociatyFightPower = getChildComponentByName<UILabel>("zhandouli");
        mSociatyPaiMing0 = getChildComponentByName<UISprite>("paiming0");
        mSociatyPaiMing1 = getChildComponentByName<UILabel>("paiming1");
        // Both rank widgets start hidden, so no rank shows until _updateUI has chosen one.
        mSociatyPaiMing0.gameObject.SetActive(false);
        mSociatyPaiMing1.gameObject.SetActive(false);
    }
    protected override void _updateUI(object objParam)
    {
        base._updateUI(objParam);
        // The `as` cast gives null for any other type and the lines below dereference the result,
        // so callers must pass a StructGuildInfo.
        StructGuildInfo tmp = objParam as StructGuildInfo;
        // Square brackets hold NGUI color markup and "[-]" ends the color, so only "LV.level name"
        // is tinted and the leader part uses the default color.
        mSociatyManagerName.text = "[00ccfc]LV." + tmp.GuildLevel + " " + tmp.GuildName + "[-](会长：" + tmp.GuildMasterName + ")";
        mSociatyFightPower.text = "战力：" + tmp.GuildFightPower;
        txtUsers.text = "人数:" + tmp.GuildRoleCounts + "/" + tmp.GuildRoleCountsMax;

        switch (tmp.GuildRanking)
        {
            case 1:
                mSociatyPaiMing0.gameObject.SetActive(true);
                mSociatyPaiMing1.gameObject.SetActive(false);
                mSociatyPaiMing0.spriteName = "com_DiYiMing";
                break;
            case 2:
                mSociatyPaiMing0.gameObject.SetActive(true);
                mSociatyPaiMing1.gameObject.SetActive(false);
                mSociatyPaiMing0.spriteName = "com_DiErMing";
                break;
            case 3:
                mSociatyPaiMing0.gameObject.SetActive(true);
                mSociatyPaiMing1.gameObject.SetActive(false);
                mSociatyPaiMing0.spriteName = "com_DiSanMing";
                break;
            // Any rank outside 1 to 3, including 0 or negative values, lands here and shows the
            // plain number; for example, rank 7 shows "7".
            default:
                mSociatyPaiMing1.gameObject.SetActive(true);
                mSociatyPaiMing0.gameObject.SetActive(false);
                mSociatyPaiMing1.text = tmp.GuildRanking.ToString();
                break;
        }
    }
}
