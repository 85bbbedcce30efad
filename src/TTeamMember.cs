/*
 * Fills one member slot of a team panel from the player's saved team and the role tables, and
 * handles its clicks. Initial looks up the team by index, the member by e_MemberType and the role
 * data, falling back to Clear when any of them is missing; it then fills the head, stats, skills
 * and level. A click opens single selection on TTeamUI, routed through tutorial 2 while it is
 * active. OnRemove dismisses the member from the saved team before clearing the slot.
 */
using UnityEngine;

public class TTeamMember : MonoBehaviour
{
    public TGlobalEnum.MEMBER_TYPE e_MemberType;

    public UILabel m_CDValue;

    public UISprite m_Symbol1;

    public UILabel m_Atk;

    public UILabel m_ActiveSkillName;

    public UILabel m_ActiveSkillCD;

    public UILabel m_PassiveSkillName;

    public UIWidget m_Root;

    public UISprite m_HeadFrame;

    public UISprite m_HeadPic;

    public UILabel m_Level;

    public UISprite m_RemoveButtonSprite;

    public UIButton m_RemoveButton;

    public UISprite m_HeadBG;
    public GameObject m_HeadRoot;

	protected int m_TeamIndex;
    protected TPlayerData.TMember m_MemberData;
    protected TRoleDataCenter.TRoleData m_RoleData;

    /// <summary>
    /// Optional component on the same object: Initial sets it up with the member, and Clear
    /// disables it.
    /// </summary>
    protected TPressHeadShowRole m_PressRole;

    public TPlayerData.TMember MemberData
    {
        get
        {
            return m_MemberData;
        }
    }

    private void Awake()
    {
        m_PressRole = gameObject.GetComponent<TPressHeadShowRole>();
    }

    private void Destroy()
    {


    }

	public void Initial(int iIndex)
    {
        m_TeamIndex = iIndex;
        // The index is not range-checked; it must be a valid position in m_TeamArray.
        TPlayerData.TTeam team = TPlayer.Instance.PlayerData.m_TeamArray[m_TeamIndex];
        if (team == null)
        {
            // On this exit m_MemberData and m_RoleData keep their earlier values, so MemberData
            // may still return the previous member.
            Clear();
            return;
        }

        m_MemberData = team.m_TeamMember[(int)e_MemberType];
        if (m_MemberData == null)
        {
            Clear();
            return;
        }

        TRoleDataCenter.TRoleData data = TRoleDataCenter.Instance.GetData(m_MemberData.m_DataIndex);
        if (data == null)
        {
            Clear();
            return;   
        }
        m_RoleData = data;

        if (m_PressRole != null)
        {
            
            m_PressRole.PlayerMemberInitial(m_MemberData, TPressHeadShowRole.STATUS_TYPE.PLAYER_MEMBER);
            m_PressRole.enabled = true;
        }

        // The first member of team 0 can't be removed: its remove button is disabled and greyed
        // out. Every other slot gets an active white button.
        if (m_TeamIndex == 0 && e_MemberType == TGlobalEnum.MEMBER_TYPE.MEMBER_ONE)
        {
            m_RemoveButton.isEnabled = false;
            m_RemoveButtonSprite.color = Color.gray;
        }
        else
        {
            m_RemoveButton.isEnabled = true;
            m_RemoveButtonSprite.color = Color.white;
        }


          m_Root.alpha = 1;
          // Shows the head and hides the empty-slot background, the reverse of Clear.
          m_HeadRoot.SetActive(true);
          m_HeadBG.gameObject.SetActive(false);
        
    
        // Each display widget below is optional and skipped when unassigned. The exception is
        // m_Level, which is written without a check and must be set.
        if (m_CDValue != null)
        {
            m_CDValue.text = data.ActionRound.ToString();

        }
        
        if (m_Symbol1 != null)
        {

            // A Rune1 of 0 or less hides the symbol.
            if (data.Rune1 > 0)
            {
                m_Symbol1.gameObject.SetActive(true);
                m_Symbol1.spriteName = TTools.NumberToSymbolBoard(data.Rune1);
            }
            else
            {
                m_Symbol1.gameObject.SetActive(false);
            }
        }
        
        if (m_Atk != null)
        {
            m_Atk.text = m_MemberData.m_BaseAtk.ToString();
        }
        
        if (m_ActiveSkillName != null)
        {
            m_ActiveSkillName.text = TLocalizationSystem.Instance.GetText("SKILLNAME_" + data.ActiveSkillID);
        }
        
        if (m_ActiveSkillCD != null)
        {
            TSkillDataCenter.TSkillData skillData = TSkillDataCenter.Instance.GetData(data.ActiveSkillID);
            if (skillData == null)
            {
                m_ActiveSkillCD.text = string.Empty;
            }
            else
            {
                // Cooldown drops by LVMode for each skill level above 1; for example, InitialCD
                // 10, LVMode 2 and level 3 give 10 - 2*2 = 6, shown as CD 6.
                int cd = skillData.InitialCD -
                         (m_MemberData.m_SkillLevel - 1)*skillData.LVMode;
                m_ActiveSkillCD.text = "CD " + cd;
            }
        }
        
        if (m_PassiveSkillName != null)
        {
            // The passive name appears only when the story-stage entry keyed by the role's DataID
            // has stage 1 cleared; otherwise a dash is shown.
            if (TPlayer.Instance.PlayerData.m_StoryStageStatusData.IsContainsKey(data.DataID) &&
                TPlayer.Instance.PlayerData.m_StoryStageStatusData[data.DataID].m_Stage1Status == TGlobalEnum.STAGE_STATUS.CLEAR)
            {
                m_PassiveSkillName.text = TLocalizationSystem.Instance.GetText("STATENAME_" + data.PassiveSkillID1);
            }
            else
            {
                m_PassiveSkillName.text = "-";
            }
        }
        
        if (m_HeadFrame != null)
        {
            m_HeadFrame.spriteName = TTools.AttributeToFrameSpriteName( m_RoleData.Property1);
            m_HeadFrame.MakePixelPerfect();
        }


        if (m_HeadPic != null)
        {
            // The atlas depends on rarity, and a null atlas keeps the sprite's current one. The
            // sprite name is the role's DataID.
            UIAtlas atlas = TGameInitial.GetHeadAtlas(m_RoleData.Rare);
            if(atlas != null)
            {
                m_HeadPic.atlas = atlas;
            }
            m_HeadPic.spriteName = m_RoleData.DataID;
            m_HeadPic.width = TGlobal.s_HeadPicWidth;
            m_HeadPic.height = TGlobal.s_HeadPicHeight;
        }
        
        m_Level.text = TTools.LevelLabel(m_MemberData.m_Level, m_RoleData);
		
	}

    public void Clear()
    {

        // Swaps the head for the empty-slot background and blanks every text that Initial fills.
        // The remove button state and m_Root alpha are left as they are.
        m_HeadRoot.SetActive(false);
        m_HeadBG.gameObject.SetActive(true);

        if (m_CDValue != null)
        {
            m_CDValue.text = string.Empty;
        }
        
        if (m_Symbol1 != null)
        {
            m_Symbol1.gameObject.SetActive(false);
        }
        
        if (m_Atk != null)
        {
            m_Atk.text = string.Empty;
        }
        
        if (m_ActiveSkillName != null)
        {
            m_ActiveSkillName.text = string.Empty;
        }
        
        if (m_ActiveSkillCD != null)
        {
            m_ActiveSkillCD.text = string.Empty;
        }
        
        if (m_PassiveSkillName != null)
        {

            m_PassiveSkillName.text = string.Empty;
        }

        if (m_PressRole != null)
        {
            m_PressRole.enabled = false;
        }
        
        m_Level.text = string.Empty;
    }

    public void Reset()
    {
        Initial(m_TeamIndex);
    }

    public void OnClick()
    {
        if (TTeamUI.Instance == null)
        {
            return;
        }

        if (TPlayer.Instance.PlayerData.m_ToturialType == TGlobalEnum.TUTORIAL_TYPE.TUTORIAL_2)
        {
            // In tutorial 2 the click only counts at step TUTORIAL_44, where selection waits for
            // TTutorial2.Next to call back. At other steps it does nothing.
            if (TTutorial2.Instance != null && TTutorial2.Instance.e_Step == TTutorial2.STEP_TYPE.TUTORIAL_44)
            {
               TTutorial2.Instance.Next(ToSingleSelect);
            }
        }
        else
        {
            TTeamUI.Instance.ToSingleSelect(this);
            TAudioManager.Instance.PlaySound(TGlobalEnum.SE_TYPE.SE01003.ToString());
        }
    }

    /// <summary>
    /// Callback form of the normal click path, handed to TTutorial2.Next.
    /// </summary>
    protected void ToSingleSelect()
    {
        TTeamUI.Instance.ToSingleSelect(this);
        TAudioManager.Instance.PlaySound(TGlobalEnum.SE_TYPE.SE01003.ToString());
    }

    public void OnRemove()
    {
        // Writes the removal to the player's team data first, then refreshes, then clears this
        // slot's display.
        TPlayer.Instance.PlayerData.m_TeamArray[m_TeamIndex].DismissOne((int)e_MemberType);
        TPlayer.Instance.TeamRefresh();
        Clear();
    }
}
