/*
 * Builds a list of passive skill entries for a role and shows them in a name label and a
 * description label. Initail picks entries from the role's story stage status or, with no status,
 * from unlock-level hints made by CheckSkill. InitailForFriend picks them from two open flags.
 * SetInfo shows the first entry; with more than one, Close and Change call each other through
 * tween callbacks and fade between entries without end. e_Type decides whether descriptions are
 * filled, and m_IsRemindInfo turns the name yellow and, for NAME, makes it blink. Pictures
 * inserted into the description are kept in m_PicList and destroyed on each change and on destroy.
 */
using UnityEngine;
using System.Collections.Generic;
using static TGlobalEnum;

public class TRolePassiveSkill : MonoBehaviour
{
    public enum PASSIVE_TYPE
    {
        CLOSE = 0,
        OPEN,

        MAX
    }

    public enum STATUS_TYPE
    {
        NAME = 0,
        DESC,

        MAX
    }

    protected TRoleDataCenter.TRoleData m_RoleData = null;
    /// <summary>
    /// NAME leaves each entry's description empty; DESC fills it.
    /// </summary>
    public STATUS_TYPE e_Type;
    public UILabel m_PassiveSkillName = null;
    public UILabel m_PassiveSkillDesc = null;

    /// <summary>
    /// Index of the next entry Change will show, wrapped to 0 once past the end.
    /// </summary>
    protected int m_Index = 0;
    protected string m_Desc = null;
    protected string m_Name = null;
    /// <summary>
    /// True when the shown entries are unlock hints rather than real skills; decides colour,
    /// blinking and SetInfo's return value.
    /// </summary>
    protected bool m_IsRemindInfo = false;
    /// <summary>
    /// Entries are only appended; nothing here clears the list, so each init call adds to what
    /// earlier calls built.
    /// </summary>
    protected List<TRolePassiveInfo> m_PassiveDict = new List<TRolePassiveInfo>();
    protected List<UISprite> m_PicList = new List<UISprite>();

    public class TRolePassiveInfo
    {
        public string m_Name;
        public string m_Desc;
    }

    /// <summary>
    /// Returns false for a null role; otherwise SetInfo's result, true only when entries exist and
    /// none are hints. iIsHaveRoleStage is only ever set to true on this path, so the caller must
    /// reset it.
    /// </summary>
    public bool Initail(TRoleDataCenter.TRoleData iRoleData, ref bool iIsHaveRoleStage)
    {
        if (iRoleData == null)
        {
            return false;
        }

        m_RoleData = iRoleData;
        return SetSkillName(ref iIsHaveRoleStage);
    }

    /// <summary>
    /// Each flag equal to 1 adds that skill's real name and description; any other value skips it.
    /// SetInfo's result is dropped and m_IsRemindInfo is left as it was.
    /// </summary>
    public void InitailForFriend
    (
        TRoleDataCenter.TRoleData iRoleData,
        int iIsPassiveOpen_1,
        int iIsPassiveOpen_2
    )
    {
        if (iRoleData == null)
        {
            return;
        }
        m_RoleData = iRoleData;
        TSkillStateDataCenter.TSkillStateData lDataID = null;

        // A null result from GetData skips the skill without any entry.
        if (iIsPassiveOpen_1 == 1)
        {
            lDataID = TSkillStateDataCenter.Instance.GetData(m_RoleData.PassiveSkillID1);

            if (lDataID != null)
            {
                TRolePassiveInfo lInfo_1 = new TRolePassiveInfo();
                lInfo_1.m_Name = TTools.GetSkillName(TGlobalEnum.SKILL_TYPE.PASSIVE_1, lDataID.StateID);

                if (e_Type == STATUS_TYPE.NAME)
                {
                    lInfo_1.m_Desc = "";
                }
                else if (e_Type == STATUS_TYPE.DESC)
                {
                    lInfo_1.m_Desc = TTools.GetSkillDesc(TGlobalEnum.SKILL_TYPE.PASSIVE_1, lDataID.StateID);
                }

                m_PassiveDict.Add(lInfo_1);
            }
        }

        if (iIsPassiveOpen_2 == 1)
        {
            lDataID = TSkillStateDataCenter.Instance.GetData(m_RoleData.PassiveSkillID2);

            if (lDataID != null)
            {
                TRolePassiveInfo lInfo_1 = new TRolePassiveInfo();
                lInfo_1.m_Name = TTools.GetSkillName(TGlobalEnum.SKILL_TYPE.PASSIVE_2, lDataID.StateID);

                if (e_Type == STATUS_TYPE.NAME)
                {
                    lInfo_1.m_Desc = "";
                }
                else if (e_Type == STATUS_TYPE.DESC)
                {
                    lInfo_1.m_Desc = TTools.GetSkillDesc(TGlobalEnum.SKILL_TYPE.PASSIVE_2, lDataID.StateID);
                }

                m_PassiveDict.Add(lInfo_1);
            }
        }

        SetInfo();
    }

    void OnDestroy()
    {
        if (m_PicList != null)
        {
            for (int i = 0; i < m_PicList.Count; i++)
            {
                // Pictures returned by InsertPicToText are destroyed here along with this
                // component.
                Destroy(m_PicList[i].cachedGameObject);
            }

            m_PicList.Clear();
        }
    }

    protected bool SetSkillName(ref bool iIsHaveRoleStage)
    {
        TSkillStateDataCenter.TSkillStateData lData = null;

        // A story status for the role chooses stage-based entries; without one, each nonzero
        // unlock level adds a locked hint instead.
        if (TPlayer.Instance.PlayerData.m_StoryStageStatusData.IsContainsKey(m_RoleData.DataID))
        {
            // A NEW stage with a nonzero unlock level adds an already-open hint and reports a role
            // stage to the caller.
            if (TPlayer.Instance.PlayerData.m_StoryStageStatusData[m_RoleData.DataID].m_Stage1Status == TGlobalEnum.STAGE_STATUS.NEW
            && m_RoleData.SkillOnLV1 != 0)
            {
                iIsHaveRoleStage = true;
                TRolePassiveInfo lInfo_1 = CheckSkill(true, true);

                if (lInfo_1 != null)
                {
                    m_IsRemindInfo = true;
                    m_PassiveDict.Add(lInfo_1);
                }
            }

            if (TPlayer.Instance.PlayerData.m_StoryStageStatusData[m_RoleData.DataID].m_Stage2Status == TGlobalEnum.STAGE_STATUS.NEW
             && m_RoleData.SkillOnLV2 != 0)
            {
                iIsHaveRoleStage = true;
                TRolePassiveInfo lInfo_1 = CheckSkill(false, true);

                if (lInfo_1 != null)
                {
                    m_IsRemindInfo = true;
                    m_PassiveDict.Add(lInfo_1);
                }
            }

            // A CLEAR stage adds the real skill and resets m_IsRemindInfo, so the order of these
            // checks matters: with stage 1 NEW and stage 2 CLEAR, the flag ends false and the hint
            // entry shows without yellow or blinking.
            if (TPlayer.Instance.PlayerData.m_StoryStageStatusData[m_RoleData.DataID].m_Stage1Status == TGlobalEnum.STAGE_STATUS.CLEAR)
            {
                lData = TSkillStateDataCenter.Instance.GetData(m_RoleData.PassiveSkillID1);

                if (lData != null)
                {
                    TRolePassiveInfo lInfo_1 = new TRolePassiveInfo();
                    lInfo_1.m_Name = TTools.GetSkillName(TGlobalEnum.SKILL_TYPE.PASSIVE_1, lData.StateID);

                    if (e_Type == STATUS_TYPE.NAME)
                    {
                        lInfo_1.m_Desc = "";
                    }
                    else if (e_Type == STATUS_TYPE.DESC)
                    {
                        lInfo_1.m_Desc = TTools.GetSkillDesc(TGlobalEnum.SKILL_TYPE.PASSIVE_1, lData.StateID);
                    }

                    m_IsRemindInfo = false;
                    m_PassiveDict.Add(lInfo_1);
                }
            }

            if (TPlayer.Instance.PlayerData.m_StoryStageStatusData[m_RoleData.DataID].m_Stage2Status == TGlobalEnum.STAGE_STATUS.CLEAR)
            {
                lData = TSkillStateDataCenter.Instance.GetData(m_RoleData.PassiveSkillID2);

                if (lData != null)
                {
                    TRolePassiveInfo lInfo_1 = new TRolePassiveInfo();
                    lInfo_1.m_Name = TTools.GetSkillName(TGlobalEnum.SKILL_TYPE.PASSIVE_2, lData.StateID);

                    if (e_Type == STATUS_TYPE.NAME)
                    {
                        lInfo_1.m_Desc = "";
                    }
                    else if (e_Type == STATUS_TYPE.DESC)
                    {
                        lInfo_1.m_Desc = TTools.GetSkillDesc(TGlobalEnum.SKILL_TYPE.PASSIVE_2, lData.StateID);
                    }

                    m_IsRemindInfo = false;
                    m_PassiveDict.Add(lInfo_1);
                }
            }
        }
        else
        {
            if (m_RoleData != null)
            {
                if (m_RoleData.SkillOnLV1 != 0)
                {
                    TRolePassiveInfo lInfo_1 = CheckSkill(true);

                    if (lInfo_1 != null)
                    {
                        m_IsRemindInfo = true;
                        m_PassiveDict.Add(lInfo_1);
                    }
                }

                if (m_RoleData.SkillOnLV2 != 0)
                {
                    TRolePassiveInfo lInfo_1 = CheckSkill(false);

                    if (lInfo_1 != null)
                    {
                        m_IsRemindInfo = true;
                        m_PassiveDict.Add(lInfo_1);
                    }
                }
            }
        }

        return SetInfo();
    }

    /// <summary>
    /// Builds a hint entry for skill 1 or 2, or null when its ID is empty or its unlock level is 0.
    /// With iIsOpen false the text is LV plus the level plus the CAN and OPEN texts, so level 20
    /// gives LV20 followed by them; with true it starts with the ALREADY text instead. The name is
    /// the same for both ID kinds; only the description wording differs.
    /// </summary>
    protected TRolePassiveInfo CheckSkill(bool iIsSkill_1, bool iIsOpen = false)
    {
        if (m_RoleData != null)
        {
            TRolePassiveInfo lInfo = new TRolePassiveInfo();
            string lSkillID = string.Empty;
            int lOpenLV = 0;

            if (iIsSkill_1 == true)
            {
                lSkillID = m_RoleData.PassiveSkillID1;
                lOpenLV = m_RoleData.SkillOnLV1;
            }
            else
            {
                lSkillID = m_RoleData.PassiveSkillID2;
                lOpenLV = m_RoleData.SkillOnLV2;
            }

            if (string.IsNullOrEmpty(lSkillID))
            {
                return null;
            }

            // The literal ID pt0000000 builds its description from the GEM and REWARD texts; any
            // other ID uses PASSIVE_SKILL.
            if (lSkillID.Equals("pt0000000"))
            {
                if (lOpenLV != 0)
                {
                    if (iIsOpen == false)
                    {
                        lInfo.m_Name = "LV" + lOpenLV.ToString() + TLocalizationSystem.Instance.GetText("CAN") + TLocalizationSystem.Instance.GetText("OPEN") + TLocalizationSystem.Instance.GetText("ACTIVITY_ROLE");

                        if (e_Type == STATUS_TYPE.NAME)
                        {
                            lInfo.m_Desc = "";
                        }
                        else if (e_Type == STATUS_TYPE.DESC)
                        {
                            lInfo.m_Desc = "LV" + lOpenLV.ToString() + TLocalizationSystem.Instance.GetText("CAN") + TLocalizationSystem.Instance.GetText("OPEN") + TLocalizationSystem.Instance.GetText("GEM") + TLocalizationSystem.Instance.GetText("REWARD") + TLocalizationSystem.Instance.GetText("STAGE");
                        }
                    }
                    else
                    {
                        lInfo.m_Name = TLocalizationSystem.Instance.GetText("ALREADY") + TLocalizationSystem.Instance.GetText("OPEN") + TLocalizationSystem.Instance.GetText("ACTIVITY_ROLE");

                        if (e_Type == STATUS_TYPE.NAME)
                        {
                            lInfo.m_Desc = "";
                        }
                        else if (e_Type == STATUS_TYPE.DESC)
                        {
                            lInfo.m_Desc = TLocalizationSystem.Instance.GetText("ALREADY") + TLocalizationSystem.Instance.GetText("OPEN") + TLocalizationSystem.Instance.GetText("GEM") + TLocalizationSystem.Instance.GetText("REWARD") + TLocalizationSystem.Instance.GetText("STAGE");
                        }
                    }

                    return lInfo;
                }

                return null;
            }
            else
            {
                if (lOpenLV != 0)
                {
                    if (iIsOpen == false)
                    {
                        lInfo.m_Name = "LV" + lOpenLV.ToString() + TLocalizationSystem.Instance.GetText("CAN") + TLocalizationSystem.Instance.GetText("OPEN") + TLocalizationSystem.Instance.GetText("ACTIVITY_ROLE");
                        if (e_Type == STATUS_TYPE.NAME)
                        {
                            lInfo.m_Desc = "";
                        }
                        else if (e_Type == STATUS_TYPE.DESC)
                        {
                            lInfo.m_Desc = "LV" + lOpenLV.ToString() + TLocalizationSystem.Instance.GetText("CAN") + TLocalizationSystem.Instance.GetText("OPEN") + TLocalizationSystem.Instance.GetText("PASSIVE_SKILL") + TLocalizationSystem.Instance.GetText("STAGE");
                        }
                    }
                    else
                    {
                        lInfo.m_Name = TLocalizationSystem.Instance.GetText("ALREADY") + TLocalizationSystem.Instance.GetText("OPEN") + TLocalizationSystem.Instance.GetText("ACTIVITY_ROLE");
                        if (e_Type == STATUS_TYPE.NAME)
                        {
                            lInfo.m_Desc = "";
                        }
                        else if (e_Type == STATUS_TYPE.DESC)
                        {
                            lInfo.m_Desc = TLocalizationSystem.Instance.GetText("ALREADY") + TLocalizationSystem.Instance.GetText("OPEN") + TLocalizationSystem.Instance.GetText("PASSIVE_SKILL") + TLocalizationSystem.Instance.GetText("STAGE");
                        }
                    }

                    return lInfo;
                }

                return null;
            }
        }

        // A null role gives no entry.
        return null;
    }

    /// <summary>
    /// Shows or hides both labels by entry count. Returns true only when entries exist and
    /// m_IsRemindInfo is false; false for no entries or for hints.
    /// </summary>
    protected bool SetInfo()
    {
        if (m_PassiveDict.Count == 0)
        {
            m_PassiveSkillName.gameObject.SetActive(false);
            m_PassiveSkillDesc.gameObject.SetActive(false);
        }
        else
        {
            m_PassiveSkillName.gameObject.SetActive(true);
            m_PassiveSkillDesc.gameObject.SetActive(true);

            if (m_PassiveDict.Count > 1)
            {
                // The first entry shows now and m_Index moves to 1, so the first Change shows the
                // second entry; with 2 entries the order is 0, 1, 0, 1.
                m_Index = 0;
                m_PassiveSkillName.text = m_PassiveDict[m_Index].m_Name;
                m_PassiveSkillDesc.text = m_PassiveDict[m_Index].m_Desc;
                m_Index++;

                m_PicList = TInsertPicToLabel.Instance.InsertPicToText(m_PassiveSkillDesc);

                // Starts the endless fade cycle, which runs only when there is more than one
                // entry.
                Close();
            }
            else
            {
                m_PassiveSkillName.text = m_PassiveDict[0].m_Name;
                m_PassiveSkillDesc.text = m_PassiveDict[0].m_Desc;

                m_PicList = TInsertPicToLabel.Instance.InsertPicToText(m_PassiveSkillDesc);
            }

            if (m_IsRemindInfo == false)
            {
                return true;
            }

            // Hint entries are marked yellow; only a NAME label blinks, with -1 in the loop slot
            // so the fade repeats.
            m_PassiveSkillName.color = Color.yellow;

            if (e_Type == STATUS_TYPE.NAME)
            {
                TCoreTools.BlendingToZero(m_PassiveSkillName, "alpha", 1f, Holoville.HOTween.EaseType.Linear, 0f, -1, true, null, null, false, false);
            }
        }

        return false;
    }

    /// <summary>
    /// Fades both labels out over 0.25 with 4f in the slot where Change's fade-in passes 0. Only
    /// the name fade calls Change, so that single callback keeps both labels in step.
    /// </summary>
    protected void Close()
    {
        TCoreTools.BlendingToZero(m_PassiveSkillName, "alpha", 0.25f, Holoville.HOTween.EaseType.Linear, 4f, 1, true, Change, null, false, false);
        TCoreTools.BlendingToZero(m_PassiveSkillDesc, "alpha", 0.25f, Holoville.HOTween.EaseType.Linear, 4f, 1, true, null, null, false, false);
    }

    protected void Change()
    {
        // Wraps before use, so an index one past the end shows entry 0; with 3 entries the order
        // after SetInfo is 1, 2, 0, 1.
        if (m_Index > m_PassiveDict.Count - 1)
        {
            m_Index = 0;
        }

        // Old pictures belong to the previous description and are destroyed before new ones are
        // inserted for the new text.
        if (m_PicList.Count != 0)
        {
            for (int i = 0; i < m_PicList.Count; i++)
            {
                Destroy(m_PicList[i].cachedGameObject);
            }

            m_PicList.Clear();
        }

        m_PassiveSkillName.text = m_PassiveDict[m_Index].m_Name;
        m_PassiveSkillDesc.text = m_PassiveDict[m_Index].m_Desc;

        m_PicList = TInsertPicToLabel.Instance.InsertPicToText(m_PassiveSkillDesc);
        m_Index++;

        // The name fade-in calls Close again, closing the loop Close, Change, Close.
        TCoreTools.BlendingToOne(m_PassiveSkillName, "alpha", 0.25f, Holoville.HOTween.EaseType.Linear, 0f, 1, true, Close, null, false, false);
        TCoreTools.BlendingToOne(m_PassiveSkillDesc, "alpha", 0.25f, Holoville.HOTween.EaseType.Linear, 0f, 1, true, null, null, false, false);
    }
}
