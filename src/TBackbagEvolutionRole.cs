/*
 * Fills one side of the evolution comparison; TBackbagEvolution uses one instance for the current
 * member and another for the result. InitialForOriginal shows the member's own level, skill level,
 * attack, HP and portrait, and shows m_NoMaxLevel while the member is below max level.
 * InitialForEvo looks up the role named by EvolutionRole1 and shows that role's level-1 stats with
 * the member's current skill level. It hides the object and returns false when the member, its
 * role data or the evolved role is missing.
 */
using UnityEngine;

public class TBackbagEvolutionRole : MonoBehaviour
{
    public UILabel m_LevelLabel;
    public UILabel m_SkillLevelLabel;
    public UILabel m_AtkLabel;
    public UILabel m_HPLabel;
    public UISprite m_HeadFrame;
    public UISprite m_HeadPic;
    public UIWidget m_Panel;
    public UILabel m_NoMaxLevel;

    public void InitialForOriginal(TPlayerData.TMember iMember)
    {
        if (iMember == null)
        {
            return;
        }
        TRoleDataCenter.TRoleData data = iMember.RoleData;
        if (data == null)
        {
            return;
        }

        TSkillDataCenter.TSkillData skillData = TSkillDataCenter.Instance.GetData(data.ActiveSkillID);
        if (skillData != null)
        {
            // Shows the skill level against the skill's own max, for example 3 and 5 give "3/5".
            // Without skill data, only the current level is shown.
            this.m_SkillLevelLabel.text = iMember.m_SkillLevel.ToString() + "/" + skillData.MaxLV;
        }
        else
        {
            this.m_SkillLevelLabel.text = iMember.m_SkillLevel.ToString();
        }
        if (iMember.m_Level < data.MaxLV)
        {
            this.m_NoMaxLevel.gameObject.SetActive(true);
        }
        else
        {
            m_NoMaxLevel.gameObject.SetActive(false);
        }
        this.m_LevelLabel.text = iMember.m_Level.ToString() + "/" + data.MaxLV;
        this.m_AtkLabel.text = iMember.m_BaseAtk.ToString();
        this.m_HPLabel.text = iMember.m_HP.ToString();
        this.m_HeadFrame.spriteName = TTools.AttributeToFrameSpriteName(data.Property1);
        // The atlas is chosen by rarity. When none is returned, the previous atlas stays and only
        // the sprite name changes.
        UIAtlas iconAtlas = TGameInitial.GetHeadAtlas(data.Rare);
        if (iconAtlas != null)
        {
            this.m_HeadPic.atlas = iconAtlas;
        }
        this.m_HeadPic.spriteName = data.DataID;
    }

    public bool InitialForEvo(TPlayerData.TMember iMember)
    {
        if (iMember == null)
        {
            base.gameObject.SetActive(false);
            return false;
        }
        if (iMember.RoleData == null)
        {
            base.gameObject.SetActive(false);
            return false;
        }
        TRoleDataCenter.TRoleData data = TRoleDataCenter.Instance.GetData(iMember.RoleData.EvolutionRole1);
        if (data == null)
        {
            base.gameObject.SetActive(false);
            return false;
        }
        if (iMember.m_Level < iMember.RoleData.MaxLV)
        {
            // The preview is drawn half-transparent while the member is below its max level, the
            // same condition that blocks evolution.
            this.m_Panel.alpha = 0.5f;
        }
        else
        {
            this.m_Panel.alpha = 1.0f;
        }
        TSkillDataCenter.TSkillData skillData = TSkillDataCenter.Instance.GetData(data.ActiveSkillID);
        if (skillData != null)
        {
            // Pairs the member's current skill level with the evolved role's active-skill max.
            this.m_SkillLevelLabel.text = iMember.m_SkillLevel.ToString() + "/" + skillData.MaxLV;
        }
        else
        {
            this.m_SkillLevelLabel.text = iMember.m_SkillLevel.ToString();
        }
        // The evolved form starts at level 1, so its level, attack and HP come from the role data
        // and not from the member.
        this.m_LevelLabel.text = "1/" + data.MaxLV;
        this.m_AtkLabel.text = data.BasicATK.ToString();
        this.m_HPLabel.text = data.HP.ToString();
        this.m_HeadFrame.spriteName = TTools.AttributeToFrameSpriteName(data.Property1);
        UIAtlas iconAtlas = TGameInitial.GetHeadAtlas(data.Rare);
        if (iconAtlas != null)
        {
            this.m_HeadPic.atlas = iconAtlas;
        }
        this.m_HeadPic.spriteName = data.DataID;
        return true;
    }
}
