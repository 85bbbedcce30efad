/*
 * Drives one row of the battle result panel, chosen by e_ComponentTYpe: coins, gems, gained
 * experience or the rank bar. Awake shows the values from before the battle, and Initial starts
 * HOTween animations toward the values in TResultAgent. Update copies the animated m_TempValue, or
 * for RANK the slider, into the labels each frame. For RANK the bar fills one rank at a time
 * through ExpBarLevelUpFinish and ends in ExpBarFinish, which writes the new experience and rank
 * to the player. ForceFinish jumps any running animation straight to its end state.
 */
using UnityEngine;
using Holoville.HOTween;

/// <summary>
/// 戰鬥結算裡面的component
/// </summary>
public class TResultComponent : MonoBehaviour
{
    //----------------------------------------------
    // Defines
    //----------------------------------------------
    public const float EXPBAR_TIME_SCALE = 0.5f;

    public enum COMPONENT_TYPE
    {
        COIN = 0,                       // 金幣
        EXP,                            // 經驗
        RANK,                           // 等級
        GEM,                            // 鑽石

        MAX,
    }
    
    //----------------------------------------------
    // Public
    //----------------------------------------------
    public COMPONENT_TYPE       e_ComponentTYpe;

    public UILabel              m_Value1;

    public UILabel              m_Value2;

    public UISlider             m_Slider;

    public UILabel              m_GetValue;

    //----------------------------------------------
    // Private, Protected
    //----------------------------------------------

    [HideInInspector]
    public int                  m_TempValue;

    /// <summary>
    /// Player experience when Initial ran, before the gain is added. The level-up chain compares it
    /// plus TResultAgent.s_GetExp against each rank's accumulated requirement.
    /// </summary>
    [HideInInspector]
    public int                  m_StartExp;

    /// <summary>
    /// Tables for the rank after the one shown and for the rank shown; the bar's full length is the
    /// next table's m_NeedExp.
    /// </summary>
    protected TPlayerUpgradeDataCenter.TPlayerUpgradeTable m_NextExpTable;
    protected TPlayerUpgradeDataCenter.TPlayerUpgradeTable m_CurrentExpTable;

    /// <summary>
    /// True from Initial until the bar finishes (RANK only) or ForceFinish runs. ForceFinish does
    /// nothing while it is false, which keeps the experience gain from being added to the player
    /// twice.
    /// </summary>
    protected bool                                         m_IsRun;    
    //----------------------------------------------
    void Awake()
    {
        if (e_ComponentTYpe == COMPONENT_TYPE.COIN)
        {
            m_Value1.text = string.Empty;
            m_GetValue.text = string.Empty;
            m_Value2.text = TPlayer.Instance.PlayerData.m_Coins.ToString();
            // Starting point of the count-up that Initial tweens toward the new total.
            m_TempValue = TPlayer.Instance.PlayerData.m_Coins;
        }
        else if (e_ComponentTYpe == COMPONENT_TYPE.GEM)
        {
            m_Value1.text = string.Empty;
            m_GetValue.text = string.Empty;
            m_Value2.text = TPlayer.Instance.PlayerData.m_Gems.ToString();
            m_TempValue = TPlayer.Instance.PlayerData.m_Gems;
        }
        else if (e_ComponentTYpe == COMPONENT_TYPE.EXP)
        {
            m_Value1.text = string.Empty;
            m_Value2.text = string.Empty;
            m_GetValue.text = string.Empty;
            m_TempValue = 0;
        }
        else if (e_ComponentTYpe == COMPONENT_TYPE.RANK)
        {
            m_TempValue = TPlayer.Instance.PlayerData.m_Rank;           
            m_NextExpTable    = TPlayerUpgradeDataCenter.Instance.GetExpTable(m_TempValue+1);
            m_CurrentExpTable = TPlayerUpgradeDataCenter.Instance.GetExpTable(m_TempValue);
            // Experience earned inside the current rank. Example: 1250 total, 1000 accumulated at
            // this rank and 500 needed for the next gives the label 250 / 500 and a slider of 0.5.
            int aTempExp      = TPlayer.Instance.PlayerData.EXP-m_CurrentExpTable.m_AccumulationExp;
            m_Value1.text = TPlayer.Instance.PlayerData.m_Rank.ToString();           
            m_Value2.text = aTempExp.ToString()+" / "+m_NextExpTable.m_NeedExp.ToString();
            m_Slider.value = (float)aTempExp/(float)m_NextExpTable.m_NeedExp;           
        }        
    }

    //----------------------------------------------
    void OnDestroy()
    {
        m_NextExpTable = null;
        m_CurrentExpTable = null;
    }

    //----------------------------------------------
    void Update()
    {
        if (e_ComponentTYpe == COMPONENT_TYPE.RANK)
        {
            m_Value1.text = m_TempValue.ToString();
            // The label is derived from the slider, so it counts up with the bar; rounding up
            // means 500 × 0.001 already reads 1.
            int aTempExp = Mathf.CeilToInt( m_NextExpTable.m_NeedExp * m_Slider.value);
            m_Value2.text = aTempExp.ToString() + " / " + m_NextExpTable.m_NeedExp.ToString();
        }
        else
        {
            // m_TempValue is tweened by name from Initial, so this line is what makes the count-up
            // visible.
            m_Value2.text = m_TempValue.ToString();    
        }       
    }

    //----------------------------------------------
    public void Initial()
    {
        // 金幣
        if (e_ComponentTYpe == COMPONENT_TYPE.COIN)
        {
            m_Value1.text = "+" + TResultAgent.s_GetCoin.ToString();
            m_GetValue.text = TResultAgent.s_GetCoin.ToString();
            TCoreTools.LocalPositionTo(m_Value1.transform, new Vector3(100, 0, 0) + m_Value1.transform.localPosition, 1.0f, EaseType.EaseOutSine);   
            TCoreTools.BlendingToZero(m_Value1, "alpha", 1.0f, EaseType.EaseOutSine, 0.5f);
            // Counts m_TempValue from the old coin total to the new one over two seconds. The
            // player's coins are updated at once on the next line, so ForceFinish can show the
            // final value straight from player data.
            TCoreTools.BlendingTo(this, "m_TempValue", TPlayer.Instance.PlayerData.m_Coins+TResultAgent.s_GetCoin, 2.0f, EaseType.Linear);
            TPlayer.Instance.PlayerData.m_Coins += TResultAgent.s_GetCoin;
        }
        // 鑽石
        else if (e_ComponentTYpe == COMPONENT_TYPE.GEM)
        {
            m_Value1.text = "+" + TResultAgent.s_GetGem.ToString();
            m_GetValue.text = TResultAgent.s_GetGem.ToString();
            TCoreTools.LocalPositionTo(m_Value1.transform, new Vector3(100, 0, 0) + m_Value1.transform.localPosition, 1.0f, EaseType.EaseOutSine);
            TCoreTools.BlendingToZero(m_Value1, "alpha", 1.0f, EaseType.EaseOutSine, 0.5f);
            TCoreTools.BlendingTo(this, "m_TempValue", TPlayer.Instance.PlayerData.m_Gems + TResultAgent.s_GetGem, 2.0f, EaseType.Linear);
            TPlayer.Instance.PlayerData.m_Gems += TResultAgent.s_GetGem;
        }
        // 經驗
        else if (e_ComponentTYpe == COMPONENT_TYPE.EXP)
        {
            m_Value1.text = "+" + TResultAgent.s_GetExp.ToString();
            m_GetValue.text = TResultAgent.s_GetExp.ToString();
            TCoreTools.LocalPositionTo(m_Value1.transform, new Vector3(100, 0, 0) + m_Value1.transform.localPosition, 1.0f, EaseType.EaseOutSine);
            TCoreTools.BlendingToZero(m_Value1, "alpha", 1.0f, EaseType.EaseOutSine, 0.5f);
            // Counts from 0 to the gained amount; experience is added to the player only by the
            // RANK row.
            TCoreTools.BlendingTo(this, "m_TempValue", TResultAgent.s_GetExp, 2.0f, EaseType.Linear);          
        }
        // 等級
        else if (e_ComponentTYpe == COMPONENT_TYPE.RANK)
        {
            m_StartExp = TPlayer.Instance.PlayerData.EXP;
            // If the gain reaches the next rank's accumulated requirement, the bar first fills to
            // 1 and ExpBarLevelUpFinish takes over; otherwise it moves within the rank. With the
            // bar at 0.2 and the new total at 0.6 of the rank, that move lasts (0.6 − 0.2) × 0.5 =
            // 0.2 seconds.
            if (TResultAgent.s_GetExp + m_StartExp >= m_NextExpTable.m_AccumulationExp)
            {
                float aTemp = (1.0f - m_Slider.value) * EXPBAR_TIME_SCALE;
                TCoreTools.BlendingToOne(m_Slider, "value", aTemp, EaseType.Linear, 0.0f, 1, true, ExpBarLevelUpFinish);
            }
            else
            {
                float aTemp1 = TPlayerUpgradeDataCenter.Instance.ExpToPercent(m_TempValue, m_StartExp);
                float aTemp2 = TPlayerUpgradeDataCenter.Instance.ExpToPercent(m_TempValue, m_StartExp + TResultAgent.s_GetExp);
                float aTemp = (aTemp2 - aTemp1) * EXPBAR_TIME_SCALE;
                TCoreTools.BlendingTo(m_Slider, "value", aTemp2, aTemp, EaseType.Linear, 0.0f, 1, true, ExpBarFinish);                
            }
            // This sound keeps playing until ExpBarFinish or ForceFinish stops it by name.
            TAudioManager.Instance.PlaySound("SE01015", -1);                            
        }

        m_IsRun = true;
    }

    //----------------------------------------------
    protected void ExpBarLevelUpFinish()
    {
        // Each completed fill raises the shown rank, empties the bar and plays the level-up
        // effect; the tables are then reloaded for the new rank.
        if (m_Slider.value >= 1.0f)
        {
            m_TempValue++;
            m_Value1.text = m_TempValue.ToString();
            m_Slider.value = 0.0f;
            TResultUI.Instance.PlayLevelUpEffect();
        }
        
        m_NextExpTable   = TPlayerUpgradeDataCenter.Instance.GetExpTable(m_TempValue + 1);
        m_CurrentExpTable = TPlayerUpgradeDataCenter.Instance.GetExpTable(m_TempValue);        

        // Calls back into itself for every further rank the gain crosses, so a large gain climbs
        // several ranks one bar at a time.
        if (TResultAgent.s_GetExp + m_StartExp >= m_NextExpTable.m_AccumulationExp)
        {
            float aTemp = (1.0f - m_Slider.value) * EXPBAR_TIME_SCALE;
            TCoreTools.BlendingToOne(m_Slider, "value", aTemp, EaseType.Linear, 0.0f, 1, true, ExpBarLevelUpFinish);
        }
        else
        {
            // Last partial bar: it starts from 0, so its duration is just the final fraction times
            // the scale.
            float aTemp1 = TPlayerUpgradeDataCenter.Instance.ExpToPercent(m_TempValue, TResultAgent.s_GetExp + m_StartExp);           
            float aTemp = aTemp1 * EXPBAR_TIME_SCALE;
            TCoreTools.BlendingTo(m_Slider, "value", aTemp1, aTemp, EaseType.Linear, 0.0f, 1, true, ExpBarFinish);
        }
    }

    //----------------------------------------------
    protected void ExpBarFinish()
    {
        m_IsRun = false;

        if(e_ComponentTYpe == COMPONENT_TYPE.RANK)
        {
            // Player experience and rank are changed only here or in ForceFinish.
            TPlayer.Instance.PlayerData.EXP += TResultAgent.s_GetExp;
            TPlayer.Instance.PlayerData.m_Rank = TResultAgent.s_Rank;

            TAudioManager.Instance.StopSound("SE01015");
        }
        
        TResultUI.Instance.PlayerUpdateFinish();
    }

    //----------------------------------------------
    public void ForceFinish()
    {
        if (!m_IsRun)
            return;

        // Stops the label slide, the fade and the m_TempValue count, then snaps the row to its end
        // state.
        HOTween.Kill( m_Value1);
        HOTween.Kill( this);

        if (e_ComponentTYpe == COMPONENT_TYPE.COIN)
        {
            m_Value1.text = string.Empty;
            m_Value2.text = TPlayer.Instance.PlayerData.m_Coins.ToString();
            m_TempValue = TPlayer.Instance.PlayerData.m_Coins;
        }
        else if (e_ComponentTYpe == COMPONENT_TYPE.GEM)
        {
            m_Value1.text = string.Empty;
            m_Value2.text = TPlayer.Instance.PlayerData.m_Gems.ToString();
            m_TempValue = TPlayer.Instance.PlayerData.m_Gems;
        }
        else if (e_ComponentTYpe == COMPONENT_TYPE.EXP)
        {
            m_Value1.text = string.Empty;
            m_Value2.text = TResultAgent.s_GetExp.ToString();
            m_TempValue = TResultAgent.s_GetExp;
        }
        else if (e_ComponentTYpe == COMPONENT_TYPE.RANK)
        {
            // The player's rank is still the old one here, so this catches a level-up that the
            // animation had not yet shown.
            if( TResultAgent.s_Rank>TPlayer.Instance.PlayerData.m_Rank)
            {
                TResultUI.Instance.PlayLevelUpEffect();
            }

            // The slider tween is killed before the rank and experience are committed, so the bar
            // is set directly to the computed final position.
            HOTween.Kill(m_Slider);
            TPlayer.Instance.PlayerData.EXP += TResultAgent.s_GetExp;
            TPlayer.Instance.PlayerData.m_Rank = TResultAgent.s_Rank;
            m_TempValue = TResultAgent.s_Rank;
            m_Value1.text = TResultAgent.s_Rank.ToString();
            m_NextExpTable = TPlayerUpgradeDataCenter.Instance.GetExpTable(TResultAgent.s_Rank + 1);
            m_CurrentExpTable = TPlayerUpgradeDataCenter.Instance.GetExpTable(TResultAgent.s_Rank);
            int aTempExp = TPlayer.Instance.PlayerData.EXP - m_CurrentExpTable.m_AccumulationExp;
            m_Value2.text = aTempExp.ToString() + " / " + m_NextExpTable.m_NeedExp.ToString();
            m_Slider.value = (float)aTempExp / (float)m_NextExpTable.m_NeedExp;
            TAudioManager.Instance.StopSound("SE01015");
        }
        m_IsRun = false;
    }
}
