/*
 * Fills a name and description label with the leader skill of either the party leader or the
 * selected battle friend, depending on `e_SkillType`. Any lookup that yields nothing clears both
 * labels. Every refresh first destroys the picture sprites that `TInsertPicToLabel` inserted into
 * the last description, so inline pictures don't pile up.
 */
using UnityEngine;
using System.Collections.Generic;

public class TSkillInfo : MonoBehaviour 
{
    public UILabel                          m_SkillName;
    public UILabel                          m_SlillDesc;
    // 技能類別。
    public TGlobalEnum.SKILL_TYPE                    e_SkillType;


    public List<UISprite>   m_PicList;


    private void Awake()
    {
        m_SkillName.text = string.Empty;
        m_SlillDesc.text = string.Empty;
	}


    /// <summary>
    /// For `LEADER` the role comes from `iLeader.m_DataIndex`; for `FRIEND` it comes from the
    /// globally selected friend's offered role, and `iLeader` is ignored. Any other skill type
    /// leaves the labels unchanged.
    /// </summary>
    public void SetSkillInfo(TPlayerData.TMember iLeader)
    {
        if (e_SkillType == TGlobalEnum.SKILL_TYPE.LEADER)
        {
            if (iLeader == null)
            {
                m_SkillName.text = string.Empty;
                m_SlillDesc.text = string.Empty;
                return;
            }

            TRoleDataCenter.TRoleData iRoleData = TRoleDataCenter.Instance.GetData(iLeader.m_DataIndex);
            SetData(iRoleData);
        }
        else if (e_SkillType == TGlobalEnum.SKILL_TYPE.FRIEND)
        {
            if (TGlobal.s_SelectBattleFriend == null)
            {
                m_SkillName.text = string.Empty;
                m_SlillDesc.text = string.Empty;
                return;
            }

            // Friend and leader alike show the role's leader skill, because `SetData` always reads
            // `LeaderSkillID`.
            TRoleDataCenter.TRoleData roleData = TRoleDataCenter.Instance.GetData(TGlobal.s_SelectBattleFriend.m_OfferRoleID);
            SetData(roleData);
        }
    }


    /// <summary>
    /// Removes the old inline pictures before checking the new data, so a null role or missing
    /// skill still leaves no stale pictures behind.
    /// </summary>
    protected void SetData(TRoleDataCenter.TRoleData iRoleData)
    {
        if (m_PicList != null && m_PicList.Count != 0)
        {
            for (int iIndex = 0; iIndex < m_PicList.Count; iIndex++)
            {
                Destroy(m_PicList[iIndex].cachedGameObject);
            }

            m_PicList.Clear();
            // The list is set to null after clearing; it is rebuilt only when a skill is found,
            // from the return value of `InsertPicToText`.
            m_PicList = null;
        }


        if (iRoleData == null)
        {
            m_SkillName.text = string.Empty;
            m_SlillDesc.text = string.Empty;
            return;
        }


        TSkillStateDataCenter.TSkillStateData iSkillStateData = TSkillStateDataCenter.Instance.GetData(iRoleData.LeaderSkillID);
        if (iSkillStateData == null)
        {
            m_SkillName.text = string.Empty;
            m_SlillDesc.text = string.Empty;
            return;
        }


        m_SkillName.text = TTools.GetSkillName(TGlobalEnum.SKILL_TYPE.LEADER, iRoleData.LeaderSkillID);
        m_SlillDesc.text = TTools.GetSkillDesc(TGlobalEnum.SKILL_TYPE.LEADER, iRoleData.LeaderSkillID);
        // Runs after the description text is set, because the pictures are placed according to
        // that text.
        m_PicList = TInsertPicToLabel.Instance.InsertPicToText(m_SlillDesc);
    }
}
