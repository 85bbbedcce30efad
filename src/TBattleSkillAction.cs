/*
 * Battle popup that previews one member's active skill and lets the player fire it or dismiss it.
 * Show fills in the skill name, the description (or a fixed text when the member's SkillSwitch is
 * on) and the head art, then fades the widget in; input stays locked until ShowFinish runs at the
 * end of the fade and fires any queued callbacks. OnAction either switches the skill off or
 * triggers it, then calls Hide, which fades out so HideFinish can deactivate the object; OnCancel
 * only hides. ConditionIsNotConform shows a fixed message that closes by itself through the shared
 * m_ClickCount instead of waiting for input.
 */
using UnityEngine;

public class TBattleSkillAction : MonoBehaviour
{
    public UIWidget m_Widget;
    public UILabel m_SkillName;
    public UILabel m_SkillDesc;
    public UISprite m_HeadFrame;
    public UISprite m_HeadPic;

    protected TBattleMember m_BattleMember;
    /// <summary>
    /// False from Show until ShowFinish and again once Hide starts, so OnAction and OnCancel ignore
    /// taps while the panel is fading.
    /// </summary>
    protected bool m_IsCanInput;
    /// <summary>
    /// Number of fade-ins started by ConditionIsNotConform whose close has not yet run; Awake
    /// starts it at zero.
    /// </summary>
    protected int m_ClickCount;
    /// <summary>
    /// Sprites that TInsertPicToLabel placed inside m_SkillDesc; they are destroyed before a new
    /// description gets its pictures, and again in Hide.
    /// </summary>
    protected System.Collections.Generic.List<UISprite> m_SpriteList;

    void Awake()
    {
        m_ClickCount = 0;
        // The panel starts hidden; only Show or ConditionIsNotConform activates it.
        this.gameObject.SetActive(false);
    }

    public void Show(TBattleMember iMember, System.Action iCallBack = null)
    {
        if (iMember == null)
        {
            return;
        }

        TRoleDataCenter.TRoleData aData = TRoleDataCenter.Instance.GetData(iMember.PlayerMember.m_DataIndex);

        if (aData == null)
        {
            return;
        }

        // In TUTORIAL_1 the panel opens only at step TUTORIAL_29 while the tutorial button frame
        // is active; otherwise Show returns before touching any label.
        if (TPlayer.Instance.PlayerData.m_ToturialType == TGlobalEnum.TUTORIAL_TYPE.TUTORIAL_1)
        {
            if (TTutorial1.Instance != null)
            {
                if (TTutorial1.Instance.e_Step != TTutorial1.STEP_TYPE.TUTORIAL_29)
                {
                    return;
                }
            }

            if (!TTutorial1.Instance.m_ButtonFrame.gameObject.activeSelf)
            {
                return;
            }
        }

        if (iCallBack != null)
        {
            // Callbacks pile up on the event until ShowFinish runs them once and clears it, so
            // callbacks from repeated Show calls during one fade all run together.
            m_ShowCallBack += iCallBack;
        }

        m_SkillName.text = TTools.GetSkillName(TGlobalEnum.SKILL_TYPE.ACTIVE, aData.ActiveSkillID);

        // With SkillSwitch on, the action turns the skill off, so the description is a fixed text
        // and no pictures are inserted into it.
        if (iMember.BattleRoleData.SkillSwitch)
        {
            m_SkillDesc.text = "關閉技能";
        }
        else
        {
            m_SkillDesc.text = TTools.GetSkillDesc(TGlobalEnum.SKILL_TYPE.ACTIVE, aData.ActiveSkillID);

            if (m_SpriteList == null)
            {
                m_SpriteList = new System.Collections.Generic.List<UISprite>();
            }
            else
            {
                // Pictures from the previous description are destroyed first, otherwise their
                // icons would stay on screen beside the new text.
                for (int i = 0; i < m_SpriteList.Count; i++)
                {
                    Destroy(m_SpriteList[i].gameObject);
                }
            }

            m_SpriteList = TInsertPicToLabel.Instance.InsertPicToText(m_SkillDesc);
        }

        m_HeadFrame.spriteName = TTools.AttributeToFrameSpriteName(aData.Property1);

        UIAtlas aUIAtlas = TGameInitial.GetHeadAtlas(aData.Rare);

        if (aUIAtlas != null)
        {
            m_HeadPic.atlas = aUIAtlas;
        }

        m_HeadPic.spriteName = aData.DataID;

        this.gameObject.SetActive(true);

        // Alpha is reset so the fade always starts from transparent, even if the panel was already
        // visible.
        m_Widget.alpha = 0.0f;

        TCoreTools.BlendingToOne(m_Widget, "alpha", 0.25f, Holoville.HOTween.EaseType.EaseOutSine, 0.0f, 1, true, ShowFinish);

        // Taps are refused until ShowFinish runs at the end of the 0.25 s fade.
        m_IsCanInput = false;

        m_BattleMember = iMember;
    }

    public void ConditionIsNotConform(TBattleMember iMember)
    {
        if (iMember == null)
        {
            return;
        }

        TRoleDataCenter.TRoleData aData = TRoleDataCenter.Instance.GetData(iMember.PlayerMember.m_DataIndex);

        if (aData == null)
        {
            return;
        }

        m_SkillName.text = TTools.GetSkillName(TGlobalEnum.SKILL_TYPE.ACTIVE, aData.ActiveSkillID);

        m_SkillDesc.text = "技能條件未滿足";

        m_HeadFrame.spriteName = TTools.AttributeToFrameSpriteName(aData.Property1);

        UIAtlas aUIAtlas = TGameInitial.GetHeadAtlas(aData.Rare);

        if (aUIAtlas != null)
        {
            m_HeadPic.atlas = aUIAtlas;
        }

        m_HeadPic.spriteName = aData.DataID;

        this.gameObject.SetActive(true);

        // Each call records one more pending close, so only the last fade-in's close hides the
        // panel. For example, three quick calls leave the count at 3: the first two closes lower
        // it and the third brings it to zero and fades out.
        if (m_Widget.alpha != 0.0f)
        {
            m_ClickCount++;

            TCoreTools.BlendingToOne(m_Widget, "alpha", 0.25f, Holoville.HOTween.EaseType.EaseOutSine, 0.0f, 1, true, CloseConditionIsNotConform);
        }
        else
        {
            m_ClickCount++;

            m_Widget.alpha = 0.0f;

            TCoreTools.BlendingToOne(m_Widget, "alpha", 0.25f, Holoville.HOTween.EaseType.EaseOutSine, 0.0f, 1, true, CloseConditionIsNotConform);
        }
    }

    /// <summary>
    /// Each close lowers the count; only the close that brings it to zero starts the
    /// fade-out.
    /// </summary>
    protected void CloseConditionIsNotConform()
    {
        m_ClickCount--;

        if (m_ClickCount == 0)
        {
            TCoreTools.BlendingToZero(m_Widget, "alpha", 0.5f, Holoville.HOTween.EaseType.EaseOutSine, 1.0f, 1, true, HideFinish);
        }
        else
        {
            return;
        }
    }

    public void ActiveAutoPlay(TBattleMember iMember)
    {
        // Fires the member's skill directly, with no panel, fade or input check; it also replaces
        // the member that a later OnAction acts on.
        m_BattleMember = iMember;
        m_BattleMember.SkillAction();
    }

    protected void ShowFinish()
    {
        // The fade-in has finished, so taps are accepted from here on.
        m_IsCanInput = true;

        if (m_ShowCallBack != null)
        {
            m_ShowCallBack();
            m_ShowCallBack = null;
        }
    }

    public void Hide()
    {
        // Inline pictures are destroyed and the list dropped before the 0.25 s fade-out;
        // HideFinish deactivates the object when that fade ends.
        if (m_SpriteList != null && m_SpriteList.Count != 0)
        {
            for (int i = 0; i < m_SpriteList.Count; i++)
            {
                Destroy(m_SpriteList[i].gameObject);
            }

            m_SpriteList.Clear();
            m_SpriteList = null;
        }

        TCoreTools.BlendingToZero(m_Widget, "alpha", 0.25f, Holoville.HOTween.EaseType.EaseOutSine, 0.0f, 1, true, HideFinish);

        // Input is locked at once so a second tap during the fade-out cannot act on the member
        // again.
        m_IsCanInput = false;
    }

    protected void HideFinish()
    {
        this.gameObject.SetActive(false);
    }

    protected event System.Action m_ShowCallBack;

    public void OnAction()
    {
        if (!m_IsCanInput)
        {
            return;
        }

        // With SkillSwitch on, a tap confirms switching the skill off instead of firing it.
        if (m_BattleMember != null)
        {
            if (m_BattleMember.BattleRoleData.SkillSwitch)
            {
                m_BattleMember.DetermineSwitchClose();
            }
            else
            {
                m_BattleMember.SkillAction();
            }
        }

        Hide();

        // At tutorial step TUTORIAL_30, using the skill re-enables mask input, unlocks the
        // tutorial and advances it to the next step.
        if (TPlayer.Instance.PlayerData.m_ToturialType == TGlobalEnum.TUTORIAL_TYPE.TUTORIAL_1)
        {
            if (TTutorial1.Instance != null)
            {
                if (TTutorial1.Instance.e_Step == TTutorial1.STEP_TYPE.TUTORIAL_30)
                {
                    TMaskUI.s_IsCanInput = true;
                    TTutorial1.Instance.m_IsLock = false;
                    TTutorial1.Instance.Next(null);
                }
            }
        }

        TAudioManager.Instance.PlaySound(TGlobalEnum.SE_TYPE.SE01002.ToString(), 1);
    }

    /// <summary>
    /// Closes the panel without acting on the member, once the fade-in has finished.
    /// </summary>
    public void OnCancel()
    {
        if (!m_IsCanInput)
        {
            return;
        }

        Hide();

        TAudioManager.Instance.PlaySound(TGlobalEnum.SE_TYPE.SE01004.ToString(), 1);
    }
}
