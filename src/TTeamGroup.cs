/*
 * A team panel that sits at the center or is parked off-screen to the left or right. FadeOut
 * slides a center panel off to one side. A panel already on that side jumps to the opposite edge
 * and loads the team one step away from SelectTeamIndex, wrapping across indices 0 to 4. FadeIn
 * brings the panel to the center. SetTeam fills the three member slots, the total HP and the
 * leader-skill text. Fade-in and the edit/preview fades release the main-menu mask when their
 * tweens finish.
 */
using System.Collections.Generic;
using Holoville.HOTween;
using UnityEngine;

public class TTeamGroup : MonoBehaviour
{
    public enum POSITION_TYPE
    {
        LEFT,
        CENTER,
        RIGHT,

        MAX
    }

    public UIWidget m_Root;

    public TTeamMember m_Leader;
    public TTeamMember m_Member2;
    public TTeamMember m_Member3;

    public TTeamGroup m_Left;
    public TTeamGroup m_Right;

    public POSITION_TYPE e_PositionType;

    public UILabel m_TotalHP;
    public UILabel m_LeaderSkillName;
    public UILabel m_LeaderSkillDesc;

    /// <summary>
    /// Built once in Awake and kept paused; FadeIn and FadeOut restart the two alpha tweens rather
    /// than creating new ones.
    /// </summary>
    protected Tweener m_AlphaZeroToOne;
    protected Tweener m_AlphaOneToZero;
    
    protected Tweener m_PositionFadeIn;
    protected Tweener m_ToRightFadeOut;
    protected Tweener m_ToLeftFadeOut;
    
    /// <summary>
    /// Index into the player's team array, kept within 0 to 4 by FadeOut's wrapping.
    /// </summary>
    protected int m_TeamIndex;
    /// <summary>
    /// Sprites inserted into the leader-skill label, kept so ClearTextTexture can destroy them
    /// before new ones are added or when the group is destroyed.
    /// </summary>
    protected List<UISprite> m_PicList;

    private void Awake()
    {
        if (e_PositionType == POSITION_TYPE.LEFT)
        {
            // Side panels start one width off-screen, using the larger of the real and target
            // widths; for example, 1080 against 1280 gives x of plus or minus 1280, with y -70 as
            // at the center.
            transform.localPosition = new Vector3(-Mathf.Max(Screen.width,TSystem.Instance.m_TargetResolution.x), -70, 0);
        }
        else if (e_PositionType == POSITION_TYPE.RIGHT)
        {
            transform.localPosition = new Vector3(Mathf.Max(Screen.width, TSystem.Instance.m_TargetResolution.x), -70, 0);
        }

        m_AlphaZeroToOne = TCoreTools.BlendingToOne(m_Root, "alpha", 0.35f, EaseType.EaseInOutSine, 0f, 1, false,
            FadeInFinish);
        m_AlphaOneToZero = TCoreTools.BlendingToZero(m_Root, "alpha", 0.35f, EaseType.EaseInOutSine, 0f, 1, false,
            FadeOutFinish);
        
       
        m_PositionFadeIn = TCoreTools.LocalPositionTo(m_Root.transform, new Vector3(0, -70, 0), 0.35f, EaseType.EaseInOutSine, 0f, 1, false, null);
        m_ToRightFadeOut = TCoreTools.LocalPositionTo(m_Root.transform, new Vector3(Mathf.Max(Screen.width, TSystem.Instance.m_TargetResolution.x), -70, 0), 0.35f, EaseType.EaseInOutSine, 0f, 1, false, null);
        m_ToLeftFadeOut = TCoreTools.LocalPositionTo(m_Root.transform, new Vector3(-Mathf.Max(Screen.width, TSystem.Instance.m_TargetResolution.x), -70, 0), 0.35f, EaseType.EaseInOutSine, 0f, 1, false, null);

        

        // Paused at once so none runs until FadeIn or FadeOut restarts it.
        m_AlphaZeroToOne.Pause();
        m_AlphaOneToZero.Pause();
        m_PositionFadeIn.Pause();
        m_ToRightFadeOut.Pause();
        m_ToLeftFadeOut.Pause();
    }

    private void OnDestroy()
    {
        m_AlphaZeroToOne = null;
        m_AlphaOneToZero = null;
        m_PositionFadeIn = null;
        m_ToRightFadeOut = null;
        m_ToLeftFadeOut = null;

        
        ClearTextTexture();
    }

    public void SetTeam(int iIndex)
    {
        m_TeamIndex = iIndex;
        m_Leader.Initial(m_TeamIndex);
        m_Member2.Initial(m_TeamIndex);
        m_Member3.Initial(m_TeamIndex);
        // Total HP is the sum of the three members' m_HP, read after Initial has set each
        // MemberData.
        m_TotalHP.text = (m_Leader.MemberData.m_HP + m_Member2.MemberData.m_HP + m_Member3.MemberData.m_HP).ToString();

        TRoleDataCenter.TRoleData data = TRoleDataCenter.Instance.GetData(m_Leader.MemberData.m_DataIndex);
        if (data != null)
        {
            m_LeaderSkillName.text = TTools.GetSkillName(TGlobalEnum.SKILL_TYPE.LEADER, data.LeaderSkillID);
            m_LeaderSkillDesc.text = TTools.GetSkillDesc(TGlobalEnum.SKILL_TYPE.LEADER, data.LeaderSkillID);
            // Old inserted sprites are destroyed before InsertPicToText builds new ones, so they
            // don't pile up across team changes.
            ClearTextTexture();
            m_PicList = TInsertPicToLabel.Instance.InsertPicToText(m_LeaderSkillDesc);
        }
        else
        {
            m_LeaderSkillName.text = string.Empty;
            m_LeaderSkillDesc.text = string.Empty;
        }
    }

    protected void ClearTextTexture()
    {
        if (m_PicList != null && m_PicList.Count != 0)
        {
            // Each sprite's whole GameObject is destroyed; the list is then dropped, so a second
            // call does nothing.
            for (int i = 0; i < m_PicList.Count; ++i)
            {
                Destroy(m_PicList[i].gameObject);
            }
            m_PicList.Clear();
            m_PicList = null;
        }
    }

    public void Reset(int iIndex)
    {
        m_TeamIndex = iIndex;
        m_Leader.Initial(m_TeamIndex);
        m_Member2.Initial(m_TeamIndex);
        m_Member3.Initial(m_TeamIndex);
        
        // Unlike SetTeam, Reset reloads the members but leaves the total and leader-skill text
        // blank.
        m_TotalHP.text = string.Empty;
        m_LeaderSkillName.text = string.Empty;
        m_LeaderSkillDesc.text = string.Empty;
    }

    public void FadeIn()
    {
        if (m_Root == null)
        {
            return;
        }


        // Marked as center so the next FadeOut slides this panel away rather than wrapping it.
        e_PositionType = POSITION_TYPE.CENTER;

        TMainMenuUI.Instance.EnableMask(null);

        // Alpha starts at 0 for the restarted fade. The position tween keeps the current y, moves
        // x to 0 and calls FadeInFinish at the end.
        m_Root.alpha = 0;

        m_AlphaZeroToOne.Restart();
        TCoreTools.LocalPositionTo(m_Root.transform, new Vector3(0, m_Root.transform.localPosition.y, 0), 0.35f, EaseType.EaseInOutSine, 0f, 1, true, FadeInFinish);
    }

    protected void FadeInFinish()
    {
        TMainMenuUI.Instance.DisableMask();
    }

    public void FadeOut(bool iIsRightOut)
    {
        if (m_Root == null)
        {
            return;
        }

        m_AlphaOneToZero.Restart();

        // Right-out: a center panel slides to the right edge. A right panel jumps to the left edge
        // with the previous team; for example, SelectTeamIndex 0 gives -1, which wraps to 4. A
        // left panel only fades.
        if (iIsRightOut)
        {
            if (e_PositionType == POSITION_TYPE.CENTER)
            {
                e_PositionType = POSITION_TYPE.RIGHT;
                TCoreTools.LocalPositionTo(m_Root.transform,
                                           new Vector3(
                                               Mathf.Max(Screen.width, TSystem.Instance.m_TargetResolution.x),
                                               m_Root.transform.localPosition.y,
                                               0), 0.35f, EaseType.EaseInOutSine, 0f, 1, true, null);
            }
            else if (e_PositionType == POSITION_TYPE.RIGHT)
            {
                e_PositionType = POSITION_TYPE.LEFT;
                int newIndex = TPlayer.Instance.PlayerData.SelectTeamIndex - 1;
                if (newIndex < 0)
                {
                    newIndex = 4;
                }

                SetTeam(newIndex);
                // This moves the group's own transform at once, while the slides tween m_Root's
                // transform.
                transform.localPosition = new Vector3(-Mathf.Max(Screen.width, TSystem.Instance.m_TargetResolution.x),
                    transform.localPosition.y,
                    0);
            }
        }
        else
        {
            // Left-out mirrors it: a center panel slides to the left edge. A left panel jumps
            // right with the next team; for example, index 4 gives 5, which wraps to 0. A right
            // panel only fades.
            if (e_PositionType == POSITION_TYPE.CENTER)
            {
                e_PositionType = POSITION_TYPE.LEFT;
                TCoreTools.LocalPositionTo(m_Root.transform,
                                           new Vector3(
                                               -Mathf.Max(Screen.width,
                                                          TSystem.Instance.m_TargetResolution.x),
                                               m_Root.transform.localPosition.y,
                                               0), 0.35f, EaseType.EaseInOutSine, 0f, 1, true, null);
            }
            else if (e_PositionType == POSITION_TYPE.LEFT)
            {
                e_PositionType = POSITION_TYPE.RIGHT;
                int newIndex = TPlayer.Instance.PlayerData.SelectTeamIndex + 1;
                if (newIndex >= 5)
                {
                    newIndex = 0;
                }

                SetTeam(newIndex);
                transform.localPosition = new Vector3(Mathf.Max(Screen.width, TSystem.Instance.m_TargetResolution.x),
                                                      transform.localPosition.y,
                                                      0);
            }
        }
    }

    protected void FadeOutFinish()
    {

    }

    public void ToEditor()
    {
        // ToEditor and ToPreview only disable the main-menu mask when done; they don't enable it
        // themselves.
        TCoreTools.BlendingToZero(m_Root, "alpha", 0.5f, EaseType.EaseInOutSine, 0f, 1, true, ToEditorFinish);
    }

    protected void ToEditorFinish()
    {
        TMainMenuUI.Instance.DisableMask();
    }

    public void ToPreview()
    {
        TCoreTools.BlendingToOne(m_Root, "alpha", 0.5f, EaseType.EaseInOutSine, 0f, 1, true, ToPreviewFinish);
    }

    protected void ToPreviewFinish()
    {
        TMainMenuUI.Instance.DisableMask();
    }
}
