/*
 * Shows one member as a tile with level, favorite mark, attribute frame, head sprite and in-use
 * text, and passes a click on to the team UI to select that member. Initial changes nothing when
 * the member is null or has no role data. Each widget that is not assigned is skipped.
 */
using static TGlobalEnum;
using UnityEngine;

public class TTeamRoleInfo : MonoBehaviour {
    public UIWidget m_Group;
    public UILabel m_Level;
    public UILabel m_Status;
    public UISprite m_Head;
    public UISprite m_Favorite;
    public UISprite m_Frame;
    public UIButton m_Button;

    /// <summary>
    /// Stored only after role data is found. OnClick passes whatever member was last stored here.
    /// </summary>
    protected TPlayerData.TMember m_PlayerMember;
    protected TRoleDataCenter.TRoleData m_RoleData;
    protected float m_Timer = 0;
    protected int m_Index = 0;

    public void Initial(TPlayerData.TMember iMember) {
        if (iMember == null) {
            return;
        }

        m_RoleData = TRoleDataCenter.Instance.GetData(iMember.m_DataIndex);
        if (m_RoleData == null) {
            return;
        }

        m_PlayerMember = iMember;

        if (m_Level != null) {
            m_Level.text = TTools.LevelLabel(m_PlayerMember.m_Level, m_RoleData, iMember);
        }

        if (m_Favorite != null) {
            if (TCoreTools.Has(m_PlayerMember.e_Status, TPlayerData.STATUS_TYPE.FAVORITE)) {
                m_Favorite.gameObject.SetActive(true);
            } else {
                m_Favorite.gameObject.SetActive(false);
            }
        }

        if (m_Frame != null) {
            m_Frame.spriteName = TTools.AttributeToFrameSpriteName(m_RoleData.Property1);
            m_Frame.MakePixelPerfect();
        }
        if (m_Head != null) {
            m_Head.spriteName = m_RoleData.DataID;
            // The head is forced to 114 by 114 whatever the sprite's own size is, while the frame
            // takes its sprite's pixel size.
            m_Head.width = 114;
            m_Head.height = 114;
        }
        // The in-use text is set for a used member and cleared for any other member.
        if(m_Status != null && TCoreTools.Has(m_PlayerMember.e_Status, TPlayerData.STATUS_TYPE.USED)){
            m_Status.text = TLocalizationSystem.Instance.GetText("INUSED_LABEL");
        } else if (m_Status != null) {
            m_Status.text = "";
        }
    }

    /// <summary>
    /// m_Timer holds the time of the press. On a release at least 0.5 s later, it is reset to the
    /// release time.
    /// </summary>
    void OnPress(bool isPress) {
        if (isPress) {
            m_Timer = Time.time;

        } else {                
            if ((Time.time - m_Timer) >= 0.5f) {
                m_Timer = Time.time;
            }
        }
    }

    void OnClick() {
        if (TTeamUI.Instance == null) {
            return;
        }

        TTeamUI.Instance.SelectMemberToTeam(m_PlayerMember);
    }

}
