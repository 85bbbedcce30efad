/*
 * Runs the title card that opens a scenario and then hands control to a TScenarioManager. The card
 * shows the main and sub titles, loads the effect prefab and then the scenario prefab, parents it
 * beside itself and prepares it. When allowed, it fades its panel out and plays the scenario.
 * Public methods forward dialogue, emotion, shake, role-fade, black-cover and effect commands to
 * the manager. s_ScenarioID is the shared key for the title data, the prefab and the localization
 * data removed on destroy.
 */
using UnityEngine;
using Holoville.HOTween;

public class TScenarioUI : MonoBehaviour {

    /// <summary>
    /// Seconds the title panel takes to fade out.
    /// </summary>
    protected const float BLENDINGTIME = 4.0f;

    /// <summary>
    /// Part of a stage's scenario: the only one, the one before the battle, the one after it.
    /// </summary>
    public enum SCENARIO_TYPE
    {
        START = 0,
        BEFORE,
        AFTER,
    }

    protected static TScenarioUI s_Instance = null;
    /// <summary>
    /// Set from outside before Loaded runs; it is the key for the title data, the scenario prefab
    /// name and the localization data removed in OnDestroy.
    /// </summary>
    public static string s_ScenarioID = null;

    public bool m_IsTest = false;
    public string m_TestID;
    public UIPanel m_Panel;
    public UILabel m_MainTitle;
    public UILabel m_SubTitle;

    protected GameObject m_ScenarioData = null;
    protected TScenarioManager m_Scenario = null;

    /// <summary>
    /// Set by the first FadeOut call; Update then starts the panel fade once the global fade system
    /// is idle, and clears it so the fade starts once.
    /// </summary>
    protected bool m_IsCanFadeOut = false;
    protected float m_Timer = 0;
    protected bool m_IsLoad = false;
    protected bool m_IsFadeOut = false;
    protected bool m_IsFadeOutFinish = false;
    protected bool m_IsFadeInFinish = false;

    protected GameObject m_EffectObject = null;

    public static TScenarioUI Instance { get { return s_Instance; } }
    public bool IsFadeOutFinish { get { return m_IsFadeOutFinish; } }
    public bool IsFadeInFinish { get { return m_IsFadeInFinish; } }

    private void Awake()
    {
        if (s_Instance == null)
        {
            // Only the first instance registers; a later one destroys just this component, not its
            // GameObject.
            s_Instance = this;

            if (m_IsTest)
            {
                m_Timer = 0;
                m_IsFadeOutFinish = false;
                m_IsFadeInFinish = false;

                m_SubTitle.text = string.Empty;
                m_MainTitle.text = string.Empty;
            }
        }
        else
        {
            Destroy(this);
        }
    }

    private void OnDestroy()
    {
        if (s_Instance == this)
        {
            s_Instance = this;
        }

        // Only the registered instance destroys the loaded objects and removes the scenario's
        // localization data.
        if (s_Instance != this)
            return;

        Destroy(m_EffectObject);
        m_EffectObject = null;

        Destroy(m_ScenarioData);
        m_ScenarioData = null;
        m_Scenario = null;

        TLocalizationSystem.Instance.RemoveData(s_ScenarioID);
    }

    private void Update()
    {
        if (m_IsTest)
        {
            // fade out
            if (m_IsCanFadeOut && TFadeSystem.Instance.FadeType == TFadeSystem.FADE_TYPE.NONE)
            {
                TCoreTools.BlendingToZero(m_Panel, "alpha", BLENDINGTIME, EaseType.EaseOutSine, 0, 1, true, FadeOutFinish);

                m_IsCanFadeOut = false;
            }

            m_Timer += Time.deltaTime;

            // In test mode the content loads once, five seconds after start, with no outside
            // trigger.
            if (m_Timer >= 5.0f && !m_IsLoad)
            {
                Loaded();

                m_IsLoad = true;
            }
        }
        else
        {
            if (m_IsCanFadeOut && TFadeSystem.Instance.FadeType == TFadeSystem.FADE_TYPE.NONE)
            {
                TCoreTools.BlendingToZero(m_Panel, "alpha", BLENDINGTIME, EaseType.EaseOutSine, 0, 1, true, FadeOutFinish);

                m_IsCanFadeOut = false;
            }
        }
    }

    private void Loaded()
    {
        string rScenarioID = s_ScenarioID;

        if (m_IsTest)
        {
            // Test runs load the role and scenario tables themselves when no data center exists
            // yet.
            if (TScenarioRoleDataCenter.Instance == null)
                TScenarioRoleDataCenter.Initial("xml/ScenarioRole", false);

            if (TScenarioDataCenter.Instance == null)
                TScenarioDataCenter.Initial("xml/Scenario", false);
        }

        // 題目
        TScenarioDataCenter.TScenarioData rData = TScenarioDataCenter.Instance.GetData(rScenarioID);
        if (rData != null)
        {
            m_MainTitle.text = rData.MainTitle;
            m_SubTitle.text = rData.SubTitle;
        }
        else
        {
            // A missing scenario entry shows "No Data" in both titles instead of leaving them
            // blank.
            m_SubTitle.text = "No Data";
            m_MainTitle.text = "No Data";
        }

        // 劇情檔
        if (m_IsTest)
        {
            // Test mode uses a manager already placed under the same parent instead of loading
            // one.
            m_Scenario = transform.parent.GetComponentInChildren<TScenarioManager>();

            if (m_Scenario != null)
            {
                m_ScenarioData = m_Scenario.gameObject;
                m_Scenario.Prepare();
            }
        }
        else
        {
            // The effect prefab loads first; its finish handler then loads the scenario prefab, so
            // the effect object exists before the scenario is prepared.
            TPrefabLoader.LoadPrefabWithInstance("ScenarioEffect", string.Empty, LoadScenarioEffectFinish, "Load Prefab", true);
        }
    }

    private void Initial()
    {
        if (m_IsCanFadeOut)
        {
            // m_IsFadeOut lets this branch run once, after an earlier call has already set
            // m_IsCanFadeOut.
            if (!m_IsFadeOut)
            {
                if (m_IsFadeOutFinish)
                {
                    m_Scenario.Play();
                }
                else
                {
                    // fade out
                    TCoreTools.BlendingToZero(m_Panel, "alpha", BLENDINGTIME, EaseType.EaseOutSine, 0, 1, true, FadeOutFinish);
                    m_IsCanFadeOut = false;
                }

                m_IsFadeOut = true;
            }
        }
        else
        {
            m_IsCanFadeOut = true;
        }
    }

    private void LoadScenarioEffectFinish(GameObject iObj)
    {
        m_EffectObject = iObj;
        TPrefabLoader.LoadPrefabWithInstance(s_ScenarioID, "Scenario", LoadScenarioDataFinish, "Load Prefab", true);
    }

    private void LoadScenarioDataFinish(GameObject iObj)
    {
        if (iObj == null)
            return;

        m_ScenarioData = iObj;
        // Parenting the scenario under this object's parent makes it a sibling of the title card,
        // the same place test mode searches.
        TCoreTools.AddChild(transform.parent, m_ScenarioData.transform);

        m_Scenario = m_ScenarioData.GetComponent<TScenarioManager>();

        if (m_Scenario != null)
        {
            m_Scenario.Prepare();
        }
    }

    public void FadeOut()
    {
        // Two calls are needed: the first only arms the fade, and a second, while it is still
        // armed, starts the fade itself or plays the scenario if the fade already finished.
        if (m_IsCanFadeOut)
        {
            if (m_IsFadeOutFinish)
            {
                m_Scenario.Play();
            }
            else
            {
                // fade out
                TCoreTools.BlendingToZero(m_Panel, "alpha", BLENDINGTIME, EaseType.EaseOutSine, 0, 1, true, FadeOutFinish);
                m_IsCanFadeOut = false;
            }
        }
        else
        {
            m_IsCanFadeOut = true;
        }
    }

    protected void FadeOutFinish()
    {
        // Without a loaded manager the fade ends without playing anything and IsFadeOutFinish
        // stays false.
        if (m_Scenario == null)
            return;

        m_IsFadeOutFinish = true;

        m_Scenario.Play();
    }

    public void FadeIn()
    {
        // The panel returns to full alpha over one second with both titles hidden, and
        // IsFadeInFinish stays false until the tween finishes.
        TCoreTools.BlendingToOne(m_Panel, "alpha", 1.0f, EaseType.EaseOutSine, 0, 1, true, FadeInFinish);

        m_SubTitle.gameObject.SetActive(false);
        m_MainTitle.gameObject.SetActive(false);

        m_IsFadeInFinish = false;
    }

    protected void FadeInFinish()
    {
        m_IsFadeInFinish = true;
    }

    public void NextDialog()
    {
        // These forwarders need the scenario manager to exist; m_Scenario is null until a scenario
        // has been found or loaded.
        m_Scenario.NextDialog();
    }

    public void ShowEmotion(string iID, TScenarioRoleControl.EMOTION_TYPE iEmotion)
    {
        m_Scenario.ShowEmotion(iID, iEmotion);
    }

    public void StopEmotion(string iID)
    {
        m_Scenario.StopEmotion(iID);
    }

    public void SceneShake(TShake.SHAKE_TYPE iShakeType, TShake.SHAKETIME_TYPE iTimeType, TShake.SHAKERANGE_TYPE iRangeType)
    {
        m_Scenario.SceneShake(iShakeType, iTimeType, iRangeType);
    }

    public void RoleShake(string iID, TShake.SHAKE_TYPE iShakeType, TShake.SHAKETIME_TYPE iTimeType, TShake.SHAKERANGE_TYPE iRangeType)
    {
        m_Scenario.RoleShake(iID, iShakeType, iTimeType, iRangeType);
    }

    public void RoleFadeIn(string iID, TScenarioRoleControl.MOTION_TYPE iMotion, 
                            TScenarioRoleControl.SPEED_TYPE iSpeed, TScenarioRoleControl.POSITION_TYPE iPosition)
    {
        m_Scenario.RoleFadeIn(iID, iMotion, iSpeed, iPosition);
    }

    public void RoleFadeOut(string iID, TScenarioRoleControl.MOTION_TYPE iMotion,
                            TScenarioRoleControl.SPEED_TYPE iSpeed, TScenarioRoleControl.POSITION_TYPE iPosition)
    {
        m_Scenario.RoleFadeOut(iID, iMotion, iSpeed, iPosition);
    }

    public void BlackOn(TBlackCover.FADETYPE iType, float iTime)
    {
        m_Scenario.BlackOn(iType, iTime);
    }

    public void BlackOff(TBlackCover.FADETYPE iType, float iTime)
    {
        m_Scenario.BlackOff(iType, iTime);
    }

    public void PlayFX(string iID, int iIndex, int iMode)
    {
        m_Scenario.PlayFX(iID, iIndex, iMode);
    }
}
