/*
 * Fills one side of the switch view with a member's head, skill names, name, attack, HP, action
 * rounds and rune symbols. A null member, or one with no role data, hides the whole view;
 * otherwise it is shown. Skill names are localization keys built from a prefix and the skill ID,
 * for example "SKILLNAME_" and 12 give "SKILLNAME_12".
 */
using UnityEngine;

public class TTeamSwitchMember : MonoBehaviour {

    public TMemberHeadInfo m_HeadInfo;
    public UILabel m_ActiveSkillName;
    public UILabel m_PassiveSkillName;
    public UILabel m_MemberName;
    public UILabel m_Atk;
    public UILabel m_HP;
    public UILabel m_CD;
    public UISprite m_Symbol1;
    public UISprite m_Symbol2;

    public void Initial(TPlayerData.TMember iMember) {
        if (iMember == null) {
            gameObject.SetActive(false);
            return;
        }

        TRoleDataCenter.TRoleData _Role = TRoleDataCenter.Instance.GetData(iMember.m_DataIndex);
        if (_Role == null) {
            gameObject.SetActive(false);
            return;
        }

        gameObject.SetActive(true);
        
        m_HeadInfo.Initial(iMember);
        m_ActiveSkillName.text = TLocalizationSystem.Instance.GetText("SKILLNAME_" + _Role.ActiveSkillID);

        TSkillDataCenter.Instance.GetData(_Role.ActiveSkillID);

        m_PassiveSkillName.text = TLocalizationSystem.Instance.GetText("STATENAME_" + _Role.PassiveSkillID1);
        m_MemberName.text = _Role.Name;
        // Attack and HP come from the member's own values, while the CD label shows the role's
        // ActionRound.
        m_Atk.text = iMember.m_BaseAtk.ToString();
        m_HP.text = iMember.m_HP.ToString();
        m_CD.text = _Role.ActionRound.ToString();

        m_Symbol1.spriteName = TTools.NumberToSymbolBoard(_Role.Rune1);

        // A Rune2 of 0 or less means there is no second rune, so its symbol is hidden. It is
        // shown again for a later member who has one.
        if (_Role.Rune2 > 0) {
            m_Symbol2.gameObject.SetActive(true);
            m_Symbol2.spriteName = TTools.NumberToSymbolBoard(_Role.Rune2);
        } else {
            m_Symbol2.gameObject.SetActive(false);
        }
    }
}
