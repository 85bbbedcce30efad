/*
 * Drives one entry of the scenario list. A group entry (island chapter, activity or role story) is
 * typed ISLAND, and a single stage talk is typed STAGE. The Initial methods set the label and the
 * stored IDs, checking the static list mode in TScenarioListGroup to decide whether to act. On
 * click, a group entry stores its ID, fades the list group out if it has scenarios and shows its
 * name in the top banner. A stage entry masks the menu and asks for a switch to the scenario
 * module with the stored talk ID.
 */
using UnityEngine;

public class TScenarioInfo : MonoBehaviour
{
    public enum SCENARIO_TYPE
    {
        ISLAND,
        STAGE,
        MAX
    }
    public SCENARIO_TYPE e_ScenarioType;

    protected TGlobalEnum.ISLAND_TYPE e_Type;
    public UILabel m_Label;

    protected string m_IslandID;
    protected TStageDataCenter.TStageData m_StageData;
    public TScenarioListGroup m_Group;
    protected bool m_IsHaveScenario;

    public Color m_Color = new Color(115f, 82f, 244f, 1f);
    public TVillageTopBaner m_VillageTopBaner;
    public UISprite m_BGSprite;

    /// <summary>
    /// Localization key of the island name, set only by GetName; when it is empty, OnClick sends
    /// the label text to the banner instead.
    /// </summary>
    protected string m_IslandKey = string.Empty;

    protected string m_TalkID = string.Empty;

    void Start()
    {
        // Finds the banner by object name once at start, because OnClick needs it for group
        // entries.
        m_VillageTopBaner = GameObject.Find("TopBaner").GetComponent<TVillageTopBaner>();
    }

    /// <summary>
    /// 確認可使用
    /// 初始化
    /// </summary>
    /// <param name="iIslandID"></param>
    public void IslandInitial(string iIslandID, bool IsHaveScenario)
    {
        m_IslandID = iIslandID;
        e_ScenarioType = SCENARIO_TYPE.ISLAND;
        m_IsHaveScenario = IsHaveScenario;

        // Outside chapter mode the ID is stored but no label is set.
        if (TScenarioListGroup.se_Type == TScenarioListGroup.STATUS_TYPE.CHAPTER)
        {
            e_Type = TCoreTools.StringToEnum<TGlobalEnum.ISLAND_TYPE>(iIslandID);
            GetName();
        }
    }

    /// <summary>
    /// 活動劇情列表用 - 初始化
    /// </summary>
    /// <param name="iKey"> 語系表之活動名稱KEY值</param>
    /// <param name="IsHaveScenario"></param>
    public void ActivityInitial(string iKey, bool IsHaveScenario = true)
    {
        m_IslandID = iKey;
        e_ScenarioType = SCENARIO_TYPE.ISLAND;
        m_IsHaveScenario = IsHaveScenario;

        if (TScenarioListGroup.se_Type == TScenarioListGroup.STATUS_TYPE.ACTIVITY)
        {
            m_Label.text = TLocalizationSystem.Instance.GetText(iKey);
            m_IslandKey = string.Empty;
        }
    }

    //隨從劇情功能
    public void StoryInitial(string iKey, bool IsHaveScenario = true)
    {
        // The role is looked up in any mode, but its name is used only in activity mode.
        TRoleDataCenter.TRoleData roleData = TRoleDataCenter.Instance.GetData(iKey);
        m_IslandID = iKey;
        e_ScenarioType = SCENARIO_TYPE.ISLAND;
        m_IsHaveScenario = IsHaveScenario;

        if (TScenarioListGroup.se_Type == TScenarioListGroup.STATUS_TYPE.ACTIVITY)
        {
            m_Label.text = roleData.Name;
            m_IslandKey = string.Empty;
        }
    }

    /// <summary>
    /// 確認可使用
    /// </summary>
    public void StageInitial(string iTalkID, int iPart, int iStageNumbr)
    {
        e_ScenarioType = SCENARIO_TYPE.STAGE;
        string name = string.Empty;

        TStageDataCenter.TStageData stageData = null;
        TSpecialStageDataCenter.TStageData spData = null;

        TScenarioDataCenter.TScenarioData data = TScenarioDataCenter.Instance.GetData(iTalkID);
        // Chapter mode reads the normal stage table and activity mode the special one; only the
        // chapter result is used below, for the background color.
        if (TScenarioListGroup.se_Type == TScenarioListGroup.STATUS_TYPE.CHAPTER)
        {
            stageData = TStageDataCenter.Instance.GetData(iStageNumbr.ToString());
        }
        else if (TScenarioListGroup.se_Type == TScenarioListGroup.STATUS_TYPE.ACTIVITY)
        {
            spData = TSpecialStageDataCenter.Instance.GetData(iStageNumbr.ToString());
        }

        if (stageData != null)
        {
            //非同時顯示複數Sprite之Widget,顏色採用白/紫
            if (stageData.StageType == (int)TGlobalEnum.STAGE_TYPE.MAINLINE)
            {
                m_BGSprite.color = Color.white;
            }
            else if (stageData.StageType == (int)TGlobalEnum.STAGE_TYPE.BRANCHLINE)
            {
                // Branch stages take m_Color, main and role story stages are set to white, and
                // other types keep the current color.
                m_BGSprite.color = m_Color;
            }
            else if (stageData.StageType == (int)TGlobalEnum.STAGE_TYPE.ROLESTORY)
            {
                //非同時顯示複數Sprite之Widget,顏色採用白/黑... 預留檢查用
                m_BGSprite.color = Color.white;
            }
        }
        if (data != null)
        {
            //第一部分的話 直接返回第一個ID的主標題 不然lond data查找不到BUG
            if (string.IsNullOrEmpty(data.MainTitle) == true)
            {
                name = data.ID.Substring(0, data.ID.Length - 1);
                name += "1";
                data = TScenarioDataCenter.Instance.GetData(name);
                iPart = (int)TScenarioUI.SCENARIO_TYPE.AFTER;
            }

            switch (iPart)
            {
                case (int)TScenarioUI.SCENARIO_TYPE.START:
                    name = data.MainTitle;
                    break;
                case (int)TScenarioUI.SCENARIO_TYPE.BEFORE:
                    name = data.MainTitle + "(" + TLocalizationSystem.Instance.GetText("SCENARIO_BEFORE") + ")";
                    break;
                case (int)TScenarioUI.SCENARIO_TYPE.AFTER:
                    name = data.MainTitle + "(" + TLocalizationSystem.Instance.GetText("SCENARIO_AFTER") + ")";
                    break;
                // Any other part leaves name empty, so the label is cleared.
                default:
                    break;
            }

            m_Label.text = name;
        }


        m_TalkID = iTalkID;
    }


    /// <summary>
    /// 確認可用
    /// </summary>
    private void OnClick()
    {
        TAudioManager.Instance.PlaySound(TGlobalEnum.SE_TYPE.SE01003.ToString(), 1);
        if (e_ScenarioType == TScenarioInfo.SCENARIO_TYPE.ISLAND)
        {
            //營運活動過來的劇情
            if (m_IsHaveScenario == true)
            {
                TScenarioListGroup.s_IslandID = m_IslandID;
                m_Group.FadeOut(null);
            }
            else
            {
                TDebug.Log("沒有可回顧劇情");
            }

            //锁BUG用 特殊處理 负责离开顯示会破图
            if (string.IsNullOrEmpty(m_IslandKey) == true)
            {
                TScenarioListGroup.s_IslandKey = m_Label.text;
                m_VillageTopBaner.FadeIn(m_Label.text);
            }
            else
            {
                TScenarioListGroup.s_IslandKey = TLocalizationSystem.Instance.GetText(m_IslandKey);
                m_VillageTopBaner.FadeIn(TScenarioListGroup.s_IslandKey);
            }
        }
        else if (e_ScenarioType == TScenarioInfo.SCENARIO_TYPE.STAGE)
        {
            TMainMenuUI.Instance.EnableMask(null);
            TScenarioListGroup.s_IsWatch = true;
            TScenarioUI.s_ScenarioID = m_TalkID;
            // The mask set above is released in ChangeModuleFinish, which is passed as the
            // completion callback.
            TModuleSystem.Instance.ReadyChangeModule((int)TGlobalEnum.MODULE_TYPE.SCENARIO, 2f, ChangeModuleFinish);
        }
    }

    protected void ChangeModuleFinish()
    {
        TMainMenuUI.Instance.DisableMask();
    }


    protected void GetName()
    {
        // The key uses the enum position plus one, so the first island type gives "ISLAND1_NAME".
        int type = (int)e_Type + 1;
        m_IslandKey = "ISLAND" + type.ToString() + "_NAME";
        m_Label.text = TLocalizationSystem.Instance.GetText("ISLAND" + type.ToString() + "_NAME");
    }

}
