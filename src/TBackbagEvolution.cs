/*
 * Drives the evolution panel for TBackbagUI.s_SelectMember. It shows the member before and after
 * evolution, the coin cost, and up to five material slots read from the member's EvolutionID1
 * evolution data. The confirm button is enabled only when IsCanEvo passes. Initial slides the
 * panel in under the main-menu mask and Back slides it out and deactivates it, while Refresh
 * redraws it without moving. Slots are filled in order through m_PrepareEatList, so one owned
 * member can fill at most one slot. Update polls three static flags each frame and, once all are
 * set, closes the synchronize mask, clears two of the flags and calls TEvolutionEffect.LoadData.
 */
using Holoville.HOTween;
using System;
using System.Collections.Generic;
using UnityEngine;

public class TBackbagEvolution : MonoBehaviour
{
    /// <summary>
    /// Members already reserved by earlier slots during one pass of ElementRefresh. Initial and
    /// Refresh clear it before calling ElementRefresh, because a reservation left over from the
    /// last pass would wrongly mark members as taken.
    /// </summary>
    protected List<TPlayerData.TMember> m_PrepareEatList;
    public TBackbagEvolutionRole m_OriginalRole;
    public TBackbagEvolutionRole m_EvolutionRole;
    public UILabel m_Cost;
    public UISprite m_Button;
    protected Collider m_ButtonCollider;
    /// <summary>
    /// Slot i corresponds to RoleID(i+1) of the evolution data. ElementRefresh, IsCanEvo and Check
    /// all index the slots this way, so the array must hold five assigned entries.
    /// </summary>
    public TBackbagEvolutionElement[] m_ElementArray = new TBackbagEvolutionElement[5];

    private void Awake()
    {
        // The panel starts hidden, and Initial or Refresh activate it.
        base.gameObject.SetActive(false);
        if (this.m_Button != null)
        {
            this.m_ButtonCollider = this.m_Button.GetComponent<Collider>();
        }
        this.m_PrepareEatList = new List<TPlayerData.TMember>();
    }

    private void Update()
    {
        // All three flags must be set together. Clearing s_IsEvolution and s_IsReceiveData below
        // makes this block run once per set of flags rather than on every frame.
        if (TBackbagAgent.s_IsEvolution && TSynchronizeUI.s_IsCanFadeOut && TBackbagAgent.s_IsReceiveData)
        {
            TMainMenuUI.Instance.EnableMask(null);
            TMaskUI.Instance.DisableMaskUI(TMaskUI.MASK_TYPE.SYNCHRONIZE_UI);
            TBackbagAgent.s_IsEvolution = false;
            TBackbagAgent.s_IsReceiveData = false;
            TEvolutionEffect.LoadData();
            switch (TPlayer.Instance.PlayerData.m_ToturialType)
            {
                case TGlobalEnum.TUTORIAL_TYPE.TUTORIAL_2:
                    // During TUTORIAL_2 at step TUTORIAL_36, input is turned back on and the
                    // tutorial advances.
                    if (TTutorial2.Instance != null && TTutorial2.Instance.e_Step == TTutorial2.STEP_TYPE.TUTORIAL_36)
                    {
                        TMaskUI.s_IsCanInput = true;
                        TTutorial2.Instance.Next(null);
                    }
                    break;
            }
        }
    }

    private void OnDestroy()
    {
        this.m_PrepareEatList.Clear();
        this.m_PrepareEatList = null;
    }

    public void Initial()
    {
        // With no selected member the call does nothing, and the panel keeps its current state and
        // position.
        if (TBackbagUI.s_SelectMember == null)
        {
            return;
        }
        TMainMenuUI.Instance.EnableMask(null);
        base.gameObject.SetActive(true);
        this.m_OriginalRole.InitialForOriginal(TBackbagUI.s_SelectMember);
        this.m_EvolutionRole.InitialForEvo(TBackbagUI.s_SelectMember);
        this.m_PrepareEatList.Clear();
        this.ElementRefresh();
        // Slides the panel to its local origin. The mask enabled above stays up until
        // InitialFinish runs on the tween's completion, so input is blocked while the panel moves.
        TCoreTools.LocalPositionTo(base.transform, new Vector3(0f, 0f, 0f), TGlobal.s_UISliderTime, EaseType.EaseOutSine, 0f, TweenLoopType.None, true,
        () =>
        {
            this.InitialFinish();
        });
    }

    /// <summary>
    /// Same rebuild as Initial but without the mask or the slide, for redrawing the panel in place.
    /// </summary>
    public void Refresh()
    {
        if (TBackbagUI.s_SelectMember == null)
        {
            return;
        }
        base.gameObject.SetActive(true);
        this.m_OriginalRole.InitialForOriginal(TBackbagUI.s_SelectMember);
        this.m_EvolutionRole.InitialForEvo(TBackbagUI.s_SelectMember);
        this.m_PrepareEatList.Clear();
        this.ElementRefresh();
    }

    protected void InitialFinish()
    {
        TMainMenuUI.Instance.DisableMask();
    }

    /// <summary>
    /// If the member has no role data or no evolution data, all five slots are emptied and the
    /// button is greyed and made unclickable. Otherwise the cost is shown, and in red when the
    /// player's coins are below it.
    /// </summary>
    protected void ElementRefresh()
    {
        TRoleDataCenter.TRoleData data = TBackbagUI.s_SelectMember.RoleData;
        if (data == null)
        {
            this.m_ElementArray[0].Empty();
            this.m_ElementArray[1].Empty();
            this.m_ElementArray[2].Empty();
            this.m_ElementArray[3].Empty();
            this.m_ElementArray[4].Empty();
            this.m_Button.spriteName = "Common_Button_Gray";
            if (this.m_ButtonCollider != null)
            {
                this.m_ButtonCollider.enabled = false;
            }
            return;
        }
        TEvolutionDataCenter.TEvolutionData evoData = TEvolutionDataCenter.Instance.GetData(data.EvolutionID1);
        if (evoData == null)
        {
            this.m_ElementArray[0].Empty();
            this.m_ElementArray[1].Empty();
            this.m_ElementArray[2].Empty();
            this.m_ElementArray[3].Empty();
            this.m_ElementArray[4].Empty();
            this.m_Button.spriteName = "Common_Button_Gray";
            if (this.m_ButtonCollider != null)
            {
                this.m_ButtonCollider.enabled = false;
            }
            return;
        }
        this.m_Cost.text = evoData.Spend.ToString();
        if (TPlayer.Instance.PlayerData.m_Coins < evoData.Spend)
        {
            this.m_Cost.color = Color.red;
        }
        // The order matters: slot 1 picks its free member first, so when two slots need the same
        // role, the later slot gets the next unreserved member.
        this.ElementRole(evoData.RoleID1, this.m_ElementArray[0]);
        this.ElementRole(evoData.RoleID2, this.m_ElementArray[1]);
        this.ElementRole(evoData.RoleID3, this.m_ElementArray[2]);
        this.ElementRole(evoData.RoleID4, this.m_ElementArray[3]);
        this.ElementRole(evoData.RoleID5, this.m_ElementArray[4]);
        // IsCanEvo reads the m_IsCanEat flags that the ElementRole calls above have just set, so
        // it must run after them.
        if (this.IsCanEvo())
        {
            this.m_Button.spriteName = "Common_Button_Blue";
            if (this.m_ButtonCollider != null)
            {
                this.m_ButtonCollider.enabled = true;
            }
        }
        else
        {
            this.m_Button.spriteName = "Common_Button_Gray";
            if (this.m_ButtonCollider != null)
            {
                this.m_ButtonCollider.enabled = false;
            }
        }
    }

    /// <summary>
    /// Counts owned members of role iID whose status is NONE, and reserves the first of them that
    /// is not yet in m_PrepareEatList. Example: the player owns three "A" members, one of them with
    /// another status, and slots 1, 2 and 3 each need "A". Each slot shows a count of 2. Slots 1
    /// and 2 each reserve one member and are usable, and slot 3 finds none free, so it is greyed.
    /// </summary>
    protected void ElementRole(string iID, TBackbagEvolutionElement iElement)
    {
        if (iElement == null)
        {
            return;
        }
        TRoleDataCenter.TRoleData data = TRoleDataCenter.Instance.GetData(iID);
        if (data == null)
        {
            iElement.Empty();
            return;
        }
        // An ID of "0" or an empty ID marks an unused slot.
        if (iID.Equals("0") || string.IsNullOrEmpty(iID))
        {
            iElement.Empty();
            return;
        }

        bool isCanUse = false;
        int count = 0;
        TPlayerData.TMember roleMember = null;
        foreach (TPlayerData.TMember member in TPlayer.Instance.PlayerData.m_MemberList)
        {
            // Members with any status other than NONE are neither counted nor reserved.
            if (member.e_Status != TPlayerData.STATUS_TYPE.NONE)
            {
                continue;
            }
            if (!member.m_RoleID.Equals(iID))
            {
                continue;
            }
            count++;
            bool canUse = true;
            foreach (TPlayerData.TMember i2 in this.m_PrepareEatList)
            {
                if (member == i2)
                {
                    canUse = false;
                    break;
                }
            }
            if (!canUse)
            {
                continue;
            }
            // Only the first unreserved match in member-list order is kept. The loop keeps running
            // so that count still includes every free member.
            if (roleMember == null)
            {
                roleMember = member;
            }
        }
        if (roleMember != null)
        {
            this.m_PrepareEatList.Add(roleMember);
            isCanUse = true;
        }
        iElement.Element(data, count, isCanUse);
    }

    public void Back()
    {
        TMainMenuUI.Instance.EnableMask(null);
        // Slides the panel to local x 720 under the mask. The object is deactivated only in
        // BackFinish, once the tween completes.
        TCoreTools.LocalPositionTo(base.transform, new Vector3(720f, 0f, 0f), TGlobal.s_UISliderTime, EaseType.EaseOutSine, 0f, TweenLoopType.None, true,
        () =>
        {
            this.BackFinish();
        });
    }

    protected void BackFinish()
    {
        base.gameObject.SetActive(false);
        TMainMenuUI.Instance.DisableMask();
    }

    /// <summary>
    /// Returns true only when the member's level equals MaxLV exactly, the player's coins cover
    /// Spend, and every slot whose role ID is not "0" has m_IsCanEat set. It depends on the slot
    /// state from the latest ElementRefresh.
    /// </summary>
    protected bool IsCanEvo()
    {
        TRoleDataCenter.TRoleData data = TBackbagUI.s_SelectMember.RoleData;
        if (data == null)
        {
            return false;
        }
        TEvolutionDataCenter.TEvolutionData evoData = TEvolutionDataCenter.Instance.GetData(data.EvolutionID1);
        if (evoData == null)
        {
            return false;
        }
        if (TBackbagUI.s_SelectMember.m_Level != data.MaxLV)
        {
            return false;
        }
        if (TPlayer.Instance.PlayerData.m_Coins < evoData.Spend)
        {
            return false;
        }
        if (!evoData.RoleID1.Equals("0") && !this.m_ElementArray[0].m_IsCanEat)
        {
            return false;
        }
        if (!evoData.RoleID2.Equals("0") && !this.m_ElementArray[1].m_IsCanEat)
        {
            return false;
        }
        if (!evoData.RoleID3.Equals("0") && !this.m_ElementArray[2].m_IsCanEat)
        {
            return false;
        }
        if (!evoData.RoleID4.Equals("0") && !this.m_ElementArray[3].m_IsCanEat)
        {
            return false;
        }
        if (!evoData.RoleID5.Equals("0") && !this.m_ElementArray[4].m_IsCanEat)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Returns true when at least one owned member of role iID has status NONE. Unlike ElementRole,
    /// it ignores the reservations in m_PrepareEatList.
    /// </summary>
    protected bool ElementRoleCanEat(string iID)
    {
        TRoleDataCenter.TRoleData data = TRoleDataCenter.Instance.GetData(iID);
        if (data == null)
        {
            return false;
        }
        List<TPlayerData.TMember> member = new List<TPlayerData.TMember>();
        foreach (TPlayerData.TMember member2 in TPlayer.Instance.PlayerData.m_MemberList)
        {
            if (member2.m_RoleID.Equals(iID))
            {
                member.Add(member2);
            }
        }
        if (member.Count == 0)
        {
            member = null;
            return false;
        }
        foreach (TPlayerData.TMember member2 in member)
        {
            if (member2.e_Status == TPlayerData.STATUS_TYPE.NONE)
            {
                member.Clear();
                member = null;
                return true;
            }
        }
        member.Clear();
        member = null;
        return false;
    }

    /// <summary>
    /// Checks coins first, then slots 1 to 5 in order, and shows a warning for only the first unmet
    /// requirement. Each warning offers a single button of type NONE.
    /// </summary>
    public void Check()
    {
        TRoleDataCenter.TRoleData data = TBackbagUI.s_SelectMember.RoleData;
        if (data == null)
        {
            return;
        }
        TEvolutionDataCenter.TEvolutionData evoData = TEvolutionDataCenter.Instance.GetData(data.EvolutionID1);
        if (evoData == null)
        {
            return;
        }
        if (TPlayer.Instance.PlayerData.m_Coins < evoData.Spend)
        {
            TMaskUI.Instance.EnableWarningUI(TLocalizationSystem.Instance.GetText("COMPOSE_EVOLUTION"), TLocalizationSystem.Instance.GetText("EVO_COIN_NOT_ENOUGH"), TLocalizationSystem.Instance.GetText("CHECK_BUTTON"), TWarningUIButton.BUTTON_TYPE.NONE, string.Empty, TWarningUIButton.BUTTON_TYPE.CANCEL);
            return;
        }
        if (!evoData.RoleID1.Equals("0") && !this.m_ElementArray[0].m_IsCanEat)
        {
            TMaskUI.Instance.EnableWarningUI(TLocalizationSystem.Instance.GetText("COMPOSE_EVOLUTION"), TLocalizationSystem.Instance.GetText("EVO_ELEMENT_NOT_ENOUGH"), TLocalizationSystem.Instance.GetText("CHECK_BUTTON"), TWarningUIButton.BUTTON_TYPE.NONE, string.Empty, TWarningUIButton.BUTTON_TYPE.CANCEL);
            return;
        }
        if (!evoData.RoleID2.Equals("0") && !this.m_ElementArray[1].m_IsCanEat)
        {
            TMaskUI.Instance.EnableWarningUI(TLocalizationSystem.Instance.GetText("COMPOSE_EVOLUTION"), TLocalizationSystem.Instance.GetText("EVO_ELEMENT_NOT_ENOUGH"), TLocalizationSystem.Instance.GetText("CHECK_BUTTON"), TWarningUIButton.BUTTON_TYPE.NONE, string.Empty, TWarningUIButton.BUTTON_TYPE.CANCEL);
            return;
        }
        if (!evoData.RoleID3.Equals("0") && !this.m_ElementArray[2].m_IsCanEat)
        {
            TMaskUI.Instance.EnableWarningUI(TLocalizationSystem.Instance.GetText("COMPOSE_EVOLUTION"), TLocalizationSystem.Instance.GetText("EVO_ELEMENT_NOT_ENOUGH"), TLocalizationSystem.Instance.GetText("CHECK_BUTTON"), TWarningUIButton.BUTTON_TYPE.NONE, string.Empty, TWarningUIButton.BUTTON_TYPE.CANCEL);
            return;
        }
        if (!evoData.RoleID4.Equals("0") && !this.m_ElementArray[3].m_IsCanEat)
        {
            TMaskUI.Instance.EnableWarningUI(TLocalizationSystem.Instance.GetText("COMPOSE_EVOLUTION"), TLocalizationSystem.Instance.GetText("EVO_ELEMENT_NOT_ENOUGH"), TLocalizationSystem.Instance.GetText("CHECK_BUTTON"), TWarningUIButton.BUTTON_TYPE.NONE, string.Empty, TWarningUIButton.BUTTON_TYPE.CANCEL);
            return;
        }
        if (!evoData.RoleID5.Equals("0") && !this.m_ElementArray[4].m_IsCanEat)
        {
            TMaskUI.Instance.EnableWarningUI(TLocalizationSystem.Instance.GetText("COMPOSE_EVOLUTION"), TLocalizationSystem.Instance.GetText("EVO_ELEMENT_NOT_ENOUGH"), TLocalizationSystem.Instance.GetText("CHECK_BUTTON"), TWarningUIButton.BUTTON_TYPE.NONE, string.Empty, TWarningUIButton.BUTTON_TYPE.CANCEL);
            return;
        }
        // Only this final dialog carries an EVOLUTION_CHECK button, so evolution can only be
        // confirmed once every check above has passed.
        TMaskUI.Instance.EnableWarningUI(TLocalizationSystem.Instance.GetText("COMPOSE_EVOLUTION"), TLocalizationSystem.Instance.GetText("EVO_CHECK_DO"), TLocalizationSystem.Instance.GetText("CHECK_BUTTON"), TWarningUIButton.BUTTON_TYPE.EVOLUTION_CHECK, TLocalizationSystem.Instance.GetText("CANCEL_BUTTON"), TWarningUIButton.BUTTON_TYPE.CANCEL);
    }
}
