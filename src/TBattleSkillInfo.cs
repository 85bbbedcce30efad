/*
 * Detail panel for a party member or an enemy monster, showing head art, name, level, attack and
 * three skill slots with descriptions, cooldowns and inline pictures. Show and ShowEnemy fill the
 * same labels but map the slots differently: for members they hold the active, passive and leader
 * skills, for enemies two active skills and a passive one, and the slot headings are rewritten to
 * match. Both hide the enemy manager's object and fade the widget in over 0.5 s, and clicks are
 * ignored until ShowFinish. OnClick closes the panel at once, reactivates the enemy manager and
 * destroys every picture collected in m_PicList.
 */
using UnityEngine;

public class TBattleSkillInfo : MonoBehaviour
{
    public UIWidget m_Widget;
    public UISprite m_HeadFrame;
    public UISprite m_HeadPic;
    public UILabel m_RoleName;
    public UILabel m_RoleLevel;
    public UILabel m_RoleAtk;
    public UILabel m_ActiveName;
    public UILabel m_ActiveDesc;
    public UILabel m_PassiveName;
    public UILabel m_PassiveDesc;
    public UILabel m_LeaderName;
    public UILabel m_LeaderDesc;
    /// <summary>
    /// Its object is hidden whenever the panel is shown and turned back on by OnClick.
    /// </summary>
    public TEnemyManager m_EmemyManager;
    public UILabel m_ActiveCD;
    public UILabel m_PassiveCD;
    public UILabel m_ActiveLevel;
    public UILabel m_SkillLabel1;
    public UILabel m_SkillLabel2;
    public UILabel m_SkillLabel3;

    /// <summary>
    /// False from Show or ShowEnemy until ShowFinish, so OnClick ignores clicks during the fade-in.
    /// </summary>
    protected bool m_IsCanClick;
    /// <summary>
    /// Pictures inserted into every description label; Show and ShowEnemy only add to it, so
    /// entries build up until OnClick destroys and clears them.
    /// </summary>
    protected System.Collections.Generic.List<UISprite> m_PicList = new System.Collections.Generic.List<UISprite>();

    void Awake()
    {
        // The panel starts hidden; it is activated by Show or ShowEnemy.
        this.gameObject.SetActive(false);
    }

    public void Show(TPlayerData.TMember iMember, TBattleMember iBattleMember)
    {
        // A null argument or unknown role data returns before the panel is activated, so nothing
        // on it changes.
        if (iMember == null || iBattleMember == null)
        {
            return;
        }

        TRoleDataCenter.TRoleData aRoleData = TRoleDataCenter.Instance.GetData(iMember.m_DataIndex);

        if (aRoleData == null)
        {
            return;
        }

        this.gameObject.SetActive(true);

        m_HeadFrame.spriteName = TTools.AttributeToFrameSpriteName(aRoleData.Property1);

        UIAtlas aUIAtlas = TGameInitial.GetHeadAtlas(aRoleData.Rare);

        if (aUIAtlas != null)
        {
            m_HeadPic.atlas = aUIAtlas;
        }

        m_HeadPic.spriteName = aRoleData.DataID;

        m_RoleName.text = aRoleData.Name;
        m_RoleLevel.text = iMember.m_Level.ToString();
        m_RoleAtk.text = iMember.m_BaseAtk.ToString();

        TSkillDataCenter.TSkillData aSkillData = TSkillDataCenter.Instance.GetData(aRoleData.ActiveSkillID);

        if (aSkillData != null)
        {
            m_ActiveName.text = TTools.GetSkillName(TGlobalEnum.SKILL_TYPE.ACTIVE, aSkillData.SkillID);
            m_ActiveDesc.text = TTools.GetSkillDesc(TGlobalEnum.SKILL_TYPE.ACTIVE, aSkillData.SkillID);

            // Friend members take their skill level from TGlobal.s_SelectBattleFriend rather than
            // iMember; a skill level of 3 with MaxLV 10 reads "LV.3/10".
            if (iBattleMember.e_Member == TGlobalEnum.MEMBER_TYPE.MEMBER_FRIEND)
            {
                m_ActiveLevel.text = "LV." + TGlobal.s_SelectBattleFriend.m_SkillLevel.ToString()
                    + "/" + aSkillData.MaxLV.ToString();
            }
            else
            {
                m_ActiveLevel.text = "LV." + iMember.m_SkillLevel.ToString()
                    + "/" + aSkillData.MaxLV.ToString();
            }

            // Shows m_SkillOneCDValue over the SKILL_1_CD battle value; values 2 and 5 read
            // "CD.2/5".
            m_ActiveCD.text = "CD." + iBattleMember.BattleRoleData.m_SkillOneCDValue.ToString()
                + "/" + iBattleMember.BattleRoleData.GetValue(TGlobalEnum.BATTLE_PROPERTY.SKILL_1_CD).ToString();

            // Pictures for the description are kept in m_PicList so OnClick can destroy them; a
            // null result adds nothing.
            System.Collections.Generic.List<UISprite> aActiveDesc = TInsertPicToLabel.Instance.InsertPicToText(m_ActiveDesc);

            if (aActiveDesc != null)
            {
                if (m_PicList == null)
                {
                    m_PicList = new System.Collections.Generic.List<UISprite>();
                }

                for (int i = 0; i < aActiveDesc.Count; i++)
                {
                    m_PicList.Add(aActiveDesc[i]);
                }
            }
        }
        else
        {
            m_ActiveName.text = string.Empty;
            m_ActiveDesc.text = string.Empty;
            m_ActiveCD.text = string.Empty;
            m_ActiveLevel.text = string.Empty;
        }

        // Passive text is shown only when the status is CLEAR; NONE is the default for every other
        // path.
        TGlobalEnum.STAGE_STATUS aPassiveSkill1 = TGlobalEnum.STAGE_STATUS.NONE;
        TGlobalEnum.STAGE_STATUS aPassiveSkill2 = TGlobalEnum.STAGE_STATUS.NONE;

        if (iBattleMember.e_Member == TGlobalEnum.MEMBER_TYPE.MEMBER_FRIEND)
        {
            // For friends, m_Passive1Get of 1 unlocks the passive; 0 or any other value leaves it
            // at NONE.
            if (TGlobal.s_SelectBattleFriend.m_Passive1Get == 1)
            {
                TDebug.Log("Show Passive One");
                aPassiveSkill1 = TGlobalEnum.STAGE_STATUS.CLEAR;
            }
            else if (TGlobal.s_SelectBattleFriend.m_Passive1Get == 0)
            {
                TDebug.Log("Passive One No Get");
                aPassiveSkill1 = TGlobalEnum.STAGE_STATUS.NONE;
            }

            if (TGlobal.s_SelectBattleFriend.m_Passive2Get == 1)
            {
                TDebug.Log("Show Passive Two");
                aPassiveSkill2 = TGlobalEnum.STAGE_STATUS.CLEAR;
            }
            else if (TGlobal.s_SelectBattleFriend.m_Passive2Get == 0)
            {
                TDebug.Log("Passive Two No Get");
                aPassiveSkill2 = TGlobalEnum.STAGE_STATUS.NONE;
            }
        }
        else
        {
            // For the player's own members, the passive depends on the stage-1 status stored under
            // the role's DataID; a role with no entry stays NONE.
            if (TPlayer.Instance.PlayerData.m_StoryStageStatusData.IsContainsKey(aRoleData.DataID))
            {
                aPassiveSkill1 = TPlayer.Instance.PlayerData.m_StoryStageStatusData[aRoleData.DataID].m_Stage1Status;
            }
            else
            {
                aPassiveSkill1 = TGlobalEnum.STAGE_STATUS.NONE;
            }
        }

        if (aPassiveSkill1 == TGlobalEnum.STAGE_STATUS.CLEAR)
        {
            TSkillStateDataCenter.TSkillStateData aStateData1 = TSkillStateDataCenter.Instance.GetData(aRoleData.PassiveSkillID1);

            if (aStateData1 == null)
            {
                m_PassiveName.text = string.Empty;
                m_PassiveDesc.text = string.Empty;
                m_PassiveCD.text = string.Empty;
            }
            else
            {
                m_PassiveName.text = TTools.GetSkillName(TGlobalEnum.SKILL_TYPE.PASSIVE_1, aStateData1.StateID);
                m_PassiveDesc.text = TTools.GetSkillDesc(TGlobalEnum.SKILL_TYPE.PASSIVE_1, aStateData1.StateID);
                // Passive skills never show a cooldown for members, so the CD label is always
                // blank here.
                m_PassiveCD.text = string.Empty;

                System.Collections.Generic.List<UISprite> aPassiveDesc = TInsertPicToLabel.Instance.InsertPicToText(m_PassiveDesc);

                if (aPassiveDesc != null)
                {
                    if (m_PicList == null)
                    {
                        m_PicList = new System.Collections.Generic.List<UISprite>();
                    }

                    for (int i = 0; i < aPassiveDesc.Count; i++)
                    {
                        m_PicList.Add(aPassiveDesc[i]);
                    }
                }
            }
        }
        else
        {
            m_PassiveName.text = string.Empty;
            m_PassiveDesc.text = string.Empty;
            m_PassiveCD.text = string.Empty;
        }

        // The leader skill is looked up for every member; only its colour depends on the member
        // type.
        TSkillStateDataCenter.TSkillStateData aLeaderData = TSkillStateDataCenter.Instance.GetData(aRoleData.LeaderSkillID);

        if (aLeaderData == null)
        {
            m_LeaderName.text = string.Empty;
            m_LeaderDesc.text = string.Empty;
        }
        else
        {
            m_LeaderName.text = TTools.GetSkillName(TGlobalEnum.SKILL_TYPE.LEADER, aLeaderData.StateID);
            m_LeaderDesc.text = TTools.GetSkillDesc(TGlobalEnum.SKILL_TYPE.LEADER, aLeaderData.StateID);

            // The leader skill appears white for MEMBER_ONE and friend members and gray for all
            // others.
            if (iBattleMember.e_Member == TGlobalEnum.MEMBER_TYPE.MEMBER_ONE || iBattleMember.e_Member == TGlobalEnum.MEMBER_TYPE.MEMBER_FRIEND)
            {
                m_LeaderName.color = Color.white;
                m_LeaderDesc.color = Color.white;
            }
            else
            {
                m_LeaderName.color = Color.gray;
                m_LeaderDesc.color = Color.gray;
            }

            System.Collections.Generic.List<UISprite> aLeaderDesc = TInsertPicToLabel.Instance.InsertPicToText(m_LeaderDesc);

            if (aLeaderDesc != null)
            {
                if (m_PicList == null)
                {
                    m_PicList = new System.Collections.Generic.List<UISprite>();
                }

                for (int i = 0; i < aLeaderDesc.Count; i++)
                {
                    m_PicList.Add(aLeaderDesc[i]);
                }
            }
        }

        // Alpha is reset so each Show fades in from transparent; clicks unlock in ShowFinish after
        // 0.5 s.
        m_Widget.alpha = 0.0f;

        TCoreTools.BlendingToOne(m_Widget, "alpha", 0.5f, Holoville.HOTween.EaseType.EaseOutSine, 0.0f, 1, true, ShowFinish);

        m_EmemyManager.gameObject.SetActive(false);

        // Headings for the member layout: active, passive and leader slots.
        m_SkillLabel1.text = "主動技";
        m_SkillLabel2.text = "被動技";
        m_SkillLabel3.text = "隊長技";

        m_IsCanClick = false;
    }

    /// <summary>
    /// 顯示敵人技能
    /// Show enemy skill
    /// </summary>
    public void ShowEnemy(TBattleMonsterDataCenter.TBattleMonsterData iMonsterData, TEnemyMonster iEnemyMonster)
    {
        // Same guard as Show: nothing changes on null input or unknown role data.
        if (iMonsterData == null || iEnemyMonster == null)
        {
            return;
        }

        TRoleDataCenter.TRoleData aRoleData = TRoleDataCenter.Instance.GetData(iMonsterData.DataID);

        if (aRoleData == null)
        {
            return;
        }

        this.gameObject.SetActive(true);

        m_HeadFrame.spriteName = TTools.AttributeToFrameSpriteName(aRoleData.Property1);

        UIAtlas aUIAtlas = TGameInitial.GetHeadAtlas(aRoleData.Rare);

        if (aUIAtlas != null)
        {
            m_HeadPic.atlas = aUIAtlas;
        }

        m_HeadPic.spriteName = aRoleData.DataID;

        m_RoleName.text = aRoleData.Name;
        // Level and attack come from the monster's battle values, not from stored role stats.
        m_RoleLevel.text = iEnemyMonster.BattleRoleData.GetValue(TGlobalEnum.BATTLE_PROPERTY.LEVEL).ToString();
        m_RoleAtk.text = iEnemyMonster.BattleRoleData.GetValue(TGlobalEnum.BATTLE_PROPERTY.ATK).ToString();

        TSkillDataCenter.TSkillData aSkillData1 = TSkillDataCenter.Instance.GetData(iMonsterData.Skill1ID);

        if (aSkillData1 == null)
        {
            m_ActiveName.text = string.Empty;
            m_ActiveDesc.text = string.Empty;
            m_ActiveCD.text = string.Empty;
            // With no first skill the passive CD label is also cleared, though the second-skill
            // block below sets it again.
            m_PassiveCD.text = string.Empty;
            m_ActiveLevel.text = string.Empty;
        }
        else
        {
            m_ActiveName.text = TTools.GetSkillName(TGlobalEnum.SKILL_TYPE.ACTIVE, iMonsterData.Skill1ID);
            m_ActiveDesc.text = TTools.GetSkillDesc(TGlobalEnum.SKILL_TYPE.ACTIVE, iMonsterData.Skill1ID);

            // Cooldown text has three cases: a Skill1Rate of 0 leaves it blank; if the monster's
            // next attack is this skill it shows m_ColdDownValue over Skill1CD, such as "CD.1/3";
            // otherwise only the full cooldown, "CD.3".
            if (iMonsterData.Skill1Rate == 0)
            {
                m_ActiveCD.text = string.Empty;
            }
            else if (iEnemyMonster.NextAttackType == TEnemyMonster.ATTACK_TYPE.SKILL_1)
            {
                m_ActiveCD.text = "CD." + iEnemyMonster.BattleRoleData.m_ColdDownValue.ToString()
                    + "/" + iMonsterData.Skill1CD.ToString();
            }
            else
            {
                m_ActiveCD.text = "CD." + iMonsterData.Skill1CD.ToString();
            }

            // The passive CD is cleared here but rewritten by the second-skill block that follows.
            m_PassiveCD.text = string.Empty;
            m_ActiveLevel.text = string.Empty;

            System.Collections.Generic.List<UISprite> aActiveDesc = TInsertPicToLabel.Instance.InsertPicToText(m_ActiveDesc);

            if (aActiveDesc != null)
            {
                if (m_PicList == null)
                {
                    m_PicList = new System.Collections.Generic.List<UISprite>();
                }

                for (int i = 0; i < aActiveDesc.Count; i++)
                {
                    m_PicList.Add(aActiveDesc[i]);
                }
            }
        }

        TSkillDataCenter.TSkillData aSkillData2 = TSkillDataCenter.Instance.GetData(iMonsterData.Skill2ID);

        if (aSkillData2 == null)
        {
            m_PassiveName.text = string.Empty;
            m_PassiveDesc.text = string.Empty;
            m_PassiveCD.text = string.Empty;
        }
        else
        {
            // The second skill goes into the passive labels but is named and described as an
            // ACTIVE skill.
            m_PassiveName.text = TTools.GetSkillName(TGlobalEnum.SKILL_TYPE.ACTIVE, iMonsterData.Skill2ID);
            m_PassiveDesc.text = TTools.GetSkillDesc(TGlobalEnum.SKILL_TYPE.ACTIVE, iMonsterData.Skill2ID);

            // Same three cooldown cases as the first skill, keyed on Skill2Rate and
            // ATTACK_TYPE.SKILL_2.
            if (iMonsterData.Skill2Rate == 0)
            {
                m_PassiveCD.text = string.Empty;
            }
            else if (iEnemyMonster.NextAttackType == TEnemyMonster.ATTACK_TYPE.SKILL_2)
            {
                m_PassiveCD.text = "CD." + iEnemyMonster.BattleRoleData.m_ColdDownValue.ToString()
                    + "/" + iMonsterData.Skill2CD.ToString();
            }
            else
            {
                m_PassiveCD.text = "CD." + iMonsterData.Skill2CD.ToString();
            }

            System.Collections.Generic.List<UISprite> aPassiveDesc = TInsertPicToLabel.Instance.InsertPicToText(m_PassiveDesc);

            if (aPassiveDesc != null)
            {
                if (m_PicList == null)
                {
                    m_PicList = new System.Collections.Generic.List<UISprite>();
                }

                for (int i = 0; i < aPassiveDesc.Count; i++)
                {
                    m_PicList.Add(aPassiveDesc[i]);
                }
            }
        }

        // The monster's PassiveSkillID fills the leader labels, uses LEADER text and is always
        // white, unlike a member's leader skill.
        TSkillStateDataCenter.TSkillStateData aLeaderData = TSkillStateDataCenter.Instance.GetData(iMonsterData.PassiveSkillID);

        if (aLeaderData == null)
        {
            m_LeaderName.text = string.Empty;
            m_LeaderDesc.text = string.Empty;
        }
        else
        {
            m_LeaderName.text = TTools.GetSkillName(TGlobalEnum.SKILL_TYPE.LEADER, iMonsterData.PassiveSkillID);
            m_LeaderDesc.text = TTools.GetSkillDesc(TGlobalEnum.SKILL_TYPE.LEADER, iMonsterData.PassiveSkillID);
            m_LeaderName.color = Color.white;
            m_LeaderDesc.color = Color.white;

            System.Collections.Generic.List<UISprite> aLeaderDesc = TInsertPicToLabel.Instance.InsertPicToText(m_LeaderDesc);

            if (aLeaderDesc != null)
            {
                if (m_PicList == null)
                {
                    m_PicList = new System.Collections.Generic.List<UISprite>();
                }

                for (int i = 0; i < aLeaderDesc.Count; i++)
                {
                    m_PicList.Add(aLeaderDesc[i]);
                }
            }
        }

        m_Widget.alpha = 0.0f;

        // Same fade-in as Show; clicks unlock in ShowFinish.
        TCoreTools.BlendingToOne(m_Widget, "alpha", 0.5f, Holoville.HOTween.EaseType.EaseOutSine, 0.0f, 1, true, ShowFinish);

        m_EmemyManager.gameObject.SetActive(false);

        m_IsCanClick = false;

        // Headings are rewritten for the enemy layout, so a later member Show must set them back.
        m_SkillLabel1.text = "主動技 1";
        m_SkillLabel2.text = "主動技 2";
        m_SkillLabel3.text = "被動技";
    }

    public void Show(TPlayerData.TFriendData iFriend)
    {

    }

    protected void ShowFinish()
    {
        // The fade-in has finished, so OnClick may close the panel.
        m_IsCanClick = true;
    }

    /// <summary>
    /// Closes at once with no fade-out, and only after the fade-in has finished.
    /// </summary>
    void OnClick()
    {
        if (!m_IsCanClick)
        {
            return;
        }

        this.gameObject.SetActive(false);

        m_EmemyManager.gameObject.SetActive(true);

        // Destroys the pictures from every Show and ShowEnemy call since the last close, then
        // empties the list for reuse.
        if (m_PicList != null)
        {
            for (int i = 0; i < m_PicList.Count; i++)
            {
                Destroy(m_PicList[i].gameObject);
            }

            m_PicList.Clear();
        }
    }
}
