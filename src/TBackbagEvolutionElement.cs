/*
 * Shows one evolution material slot. Empty hides the portrait, clears the press handler and
 * disables the slot's BoxCollider. Element shows a role's frame, picture and owned count, enables
 * the collider and sets m_IsCanEat, which TBackbagEvolution reads when deciding whether evolution
 * is possible. Unusable materials are drawn grey, and a count of zero is drawn red.
 */
using System;
using UnityEngine;

public class TBackbagEvolutionElement : MonoBehaviour
{
    public TBackbagEvolutionElement.TElement m_Element;
    [HideInInspector]
    public bool m_IsCanEat;

    private void Awake()
    {
        // Every slot starts blank until TBackbagEvolution fills it.
        this.Empty();
    }

    public void Empty()
    {
        this.m_Element.m_HeadFrame.gameObject.SetActive(false);
        this.m_Element.m_Empty.gameObject.SetActive(true);
        TPressHeadShowRole role = base.gameObject.GetComponent<TPressHeadShowRole>();
        if (role != null)
        {
            role.Clear();
        }
        BoxCollider collider = base.gameObject.GetComponent<BoxCollider>();
        // The BoxCollider is used without a null test, so the slot's GameObject must carry one.
        // Disabling it keeps empty slots from reacting to presses.
        collider.enabled = false;
    }

    /// <summary>
    /// Shows the question-mark sprite on the empty frame. It leaves the collider and m_IsCanEat as
    /// they are.
    /// </summary>
    public void Question()
    {
        this.m_Element.m_HeadFrame.gameObject.SetActive(false);
        this.m_Element.m_Empty.gameObject.SetActive(true);
        this.m_Element.m_Empty.spriteName = "Common_RoleHeadFrame_Question";
    }

    public void Element(TRoleDataCenter.TRoleData iRoleData, int iCount, bool iIsCanUse)
    {
        // Null role data returns early, leaving the slot's display and m_IsCanEat unchanged.
        if (iRoleData == null)
        {
            return;
        }
        this.m_IsCanEat = iIsCanUse;
        TPressHeadShowRole role = base.gameObject.GetComponent<TPressHeadShowRole>();
        if (role != null)
        {
            role.RoleInitial(iRoleData, TPressHeadShowRole.STATUS_TYPE.MATERIALS_MSG, 1, 1, false, false);
        }
        BoxCollider collider = base.gameObject.GetComponent<BoxCollider>();
        collider.enabled = true;
        this.m_Element.m_HeadFrame.gameObject.SetActive(true);
        this.m_Element.m_Empty.gameObject.SetActive(false);
        this.m_Element.m_HeadFrame.spriteName = TTools.AttributeToFrameSpriteName(iRoleData.Property1);
        this.m_Element.m_HeadPic.spriteName = iRoleData.DataID;
        // The text is built from the localized "OWN" and "COUNT" strings around the number. For
        // example, a count of 2 places "2" between those two texts.
        this.m_Element.m_Count.text = TLocalizationSystem.Instance.GetText("OWN") + iCount.ToString() + TLocalizationSystem.Instance.GetText("COUNT");
        if (iCount >= 1)
        {
            this.m_Element.m_Count.color = Color.white;
        }
        else
        {
            this.m_Element.m_Count.color = Color.red;
        }
        if (iIsCanUse)
        {
            this.m_Element.m_HeadFrame.color = Color.white;
            this.m_Element.m_HeadPic.color = Color.white;
        }
        else
        {
            this.m_Element.m_HeadFrame.color = Color.gray;
            this.m_Element.m_HeadPic.color = Color.gray;
        }
    }

    /// <summary>
    /// Groups the slot's four widgets so they are serialized as one block on the component.
    /// </summary>
    [Serializable]
    public class TElement
    {
        // Fields
        public UISprite m_Empty;
        public UISprite m_HeadFrame;
        public UISprite m_HeadPic;
        public UILabel m_Count;
    }
}
