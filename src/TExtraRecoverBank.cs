/*
 * Keeps one battle-wide pool of extra recovery and shows it on a UI label. UpdateExtraRecoverValue
 * adds each HP difference to the pool and pulses the label. ShowExtraRecover either opens the
 * title, or hides it and calls Restore once IsRoleExtraRecover reports nothing left to fire.
 * Perform turns the pool into an attack by each listed member, then ResetExtraRecoverValue
 * animates the label away; the animation's callback empties the pool unless the accumulate mode
 * keeps it. GatherDataForSnapshot and RestoreDataFromSnapshot save and reload the pool and its
 * settings through PlayerPrefs.
 */
using System.Collections.Generic;
using UnityEngine;
using Holoville.HOTween;

public class TExtraRecoverBank : MonoBehaviour
{
    public UILabel m_Extra_Recover_Title;  //額外回復標籤
    public UILabel m_Extra_Recover_Label;  //額外回復標籤
   
    protected static TExtraRecoverBank s_Instance;
	
	protected int m_Extra_Recover_Value;  //額外回復值
    protected bool m_IsDefense;           //是否為防禦
    protected TGlobalEnum.ACCUMULATE m_Accumulate;    //累積方式
    protected TGlobalEnum.ROLE_PASSIVE_ENEMY_COUNT m_TargetSelect; //目標設定
	

    //角色是否使用額外回復技能
    public List<TGlobalEnum.MEMBER_TYPE> m_UseExtraRecoverRole = new List<TGlobalEnum.MEMBER_TYPE>();

    //----Public 物件----------------------------
    public static TExtraRecoverBank Instance { get { return s_Instance; } }
    public int Extra_Recover_Value { get { return m_Extra_Recover_Value; } set { m_Extra_Recover_Value = value; } }
    public bool IsDefense { get { return m_IsDefense; } set { m_IsDefense = value; } }
    public TGlobalEnum.ACCUMULATE Accumulate { get { return m_Accumulate; } set { m_Accumulate = value; } }
    public TGlobalEnum.ROLE_PASSIVE_ENEMY_COUNT TargetSelect { get { return m_TargetSelect; } set { m_TargetSelect = value; } }

    /// <summary>
    /// The first instance to wake becomes the shared one, and OnDestroy clears it only when the
    /// destroyed object is the registered one.
    /// </summary>
    void Awake()
    {
        if (s_Instance == null)
        {
            s_Instance = this;
        }
        else
        {
            // Destroy(this) removes only this component, not its GameObject, and the title is
            // still hidden below for the duplicate.
            Destroy(this);
        }

        //初期化

        m_Extra_Recover_Title.SetActive(false);
    }

    void OnDestroy()
    {
        if (s_Instance == this) s_Instance = null;

        m_UseExtraRecoverRole.Clear();
        m_UseExtraRecoverRole = null;
    }

    /// <summary>
    /// Returns every setting except the accumulate mode to its start state and writes 0 to the
    /// label.
    /// </summary>
    protected void Restore()
    {
        m_Extra_Recover_Value = 0;
        m_Extra_Recover_Label.text = m_Extra_Recover_Value.ToString();

        m_IsDefense = false;
        m_TargetSelect = TGlobalEnum.ROLE_PASSIVE_ENEMY_COUNT.RANDOM_SINGLE;

        m_UseExtraRecoverRole.Clear();
    }

    //判斷角色是否有使用額外回復技能，並且額外回復值要大於0才可發動
    public bool IsRoleExtraRecover()
    {
        // The role list is emptied on every call, so the result depends only on the battle's skill
        // check and on a pool above 0; a pool of 0 or less returns false.
        m_UseExtraRecoverRole.Clear();

        if (TBattle.Instance.IsRoleExtraRecoverSkillAvailable()&& m_Extra_Recover_Value>0)
        {
            return true;
        }

        return false;
    }

    //顯示額外回復
    public void ShowExtraRecover(bool iOpen)
    {
        if (iOpen)
        {
            m_Extra_Recover_Title.SetActive(iOpen);
                         
            SetExtraRecoverValue();
        }
        else
        {

            // Closing is refused while a role can still fire extra recovery, so the title and the
            // pool survive until the pool is spent or the skill is no longer available.
            if (IsRoleExtraRecover() == false)
            {
                m_Extra_Recover_Title.SetActive(iOpen);

                Restore();
            }
        }
    }

    /// <summary>
    /// The label is refreshed only while the pool is positive, so a zero or negative pool leaves
    /// the old text on screen.
    /// </summary>
    protected void SetExtraRecoverValue()
    {
        //提示額外回復數字
        if (m_Extra_Recover_Value > 0)
        {
            m_Extra_Recover_Label.text = m_Extra_Recover_Value.ToString();
            // Pulses the label to 1.5 times its size over 0.1 seconds; the same call ends
            // ReviveExtraRecoverLabel.
            TCoreTools.LocalScaleTo(m_Extra_Recover_Label.transform, Vector3.one * 1.5f, 0.1f, EaseType.Linear, 0f, 2, true, null, null, false, false);
        }

    }

    //更新額外回復值
    public void UpdateExtraRecoverValue(int iCurrentHp, int iMaxHp)
    {
        // The pool gains the HP above the maximum: 1200 current against 1000 max adds 200, while
        // 900 against 1000 takes 100 away.
        int tFixed = iCurrentHp - iMaxHp;
        m_Extra_Recover_Value += tFixed;

        SetExtraRecoverValue();
    }

    //重置額外回復值
    public void ResetExtraRecoverValue()
    {
        // The grow and the fade start together: the label scales to twice its size over 0.25
        // seconds while its alpha falls to zero over 0.2 seconds, and ReviveExtraRecoverLabel runs
        // as the scale tween's callback.
        TCoreTools.LocalScaleTo(m_Extra_Recover_Label.transform, Vector3.one * 2f, 0.25f, EaseType.Linear, 0f, 1, true, ReviveExtraRecoverLabel, null, false, false);

        TCoreTools.BlendingToZero(m_Extra_Recover_Label, "alpha", 0.2f, EaseType.Linear, 0f, 1, true, null, null, false, false);
    }

    protected void ReviveExtraRecoverLabel()
    {
        // Only the ACCUMULATE mode carries the pool into the next use; every other mode empties
        // it.
        if (m_Accumulate != TGlobalEnum.ACCUMULATE.ACCUMULATE)
        {
            m_Extra_Recover_Value = 0;
        }

        m_Extra_Recover_Label.text = m_Extra_Recover_Value.ToString();
		
        // Undoes the fade and the doubled scale left by ResetExtraRecoverValue before pulsing
        // again.
        m_Extra_Recover_Label.alpha = 1f;
        m_Extra_Recover_Label.transform.localScale = Vector3.one;
		
        TCoreTools.LocalScaleTo(m_Extra_Recover_Label.transform, Vector3.one * 1.5f, 0.1f, EaseType.Linear, 0f, 2, true, null, null, false, false);
    }
    
    //執行
    public void Perform()
    {
        // Marks the extra-recovery step as running; this method never sets the flag back itself.
        TBattleParameter.s_IsRoleExtraRecoverPerformFinished = false;
        int _Damage = 0;
        for (int i = 0; i < m_UseExtraRecoverRole.Count; i++)
        {
            TBattleMember Member = TBattle.Instance.GetMember(m_UseExtraRecoverRole[i]) as TBattleMember;
            if (Member != null)
            {
                // Each member's extra-recovery property is given the shared pool, and the value it
                // reports back becomes the damage, so members can turn the same pool into
                // different amounts.
                Member.BattleRoleData.ExtraRecorverProperty.SetValue(m_Extra_Recover_Value);
                _Damage = Member.BattleRoleData.ExtraRecorverProperty.GetValue();

                Member.ExtraRecoverAttack(_Damage);
                Member.AttackEx(_Damage, m_TargetSelect, m_IsDefense);
            }
        }

        // The reset runs once after all members, not once per member.
        ResetExtraRecoverValue();

    }

    //儲存快照資料
    public void GatherDataForSnapshot()
    {
        // The keys are fixed, so each snapshot overwrites the previous one.
        PlayerPrefs.SetInt("ExtraRecoverValue_Team", m_Extra_Recover_Value);
        // PlayerPrefs stores no bool, so defense is saved as 1 or 0.
        if (m_IsDefense)
        {
            PlayerPrefs.SetInt("IsDefense_Team", 1);
        }
        else
        {
            PlayerPrefs.SetInt("IsDefense_Team", 0);
        }
        PlayerPrefs.SetInt("Accumulate_Team", (int)m_Accumulate);
        PlayerPrefs.SetInt("TargetSelect_Team", (int)m_TargetSelect);
    }

    //讀取快照資料
    public void RestoreDataFromSnapshot()
    {
        // PlayerPrefs.GetInt returns 0 for a missing key, so reading with no saved snapshot gives
        // a pool of 0, no defense and the enum members whose value is 0.
        m_Extra_Recover_Value = PlayerPrefs.GetInt("ExtraRecoverValue_Team");
        int tIsDefense = PlayerPrefs.GetInt("IsDefense_Team");
        // Any stored value other than 1 reads as false.
        if (tIsDefense == 1)
        {
            m_IsDefense = true;
        }
        else
        {
            m_IsDefense = false;
        }
        m_Accumulate = (TGlobalEnum.ACCUMULATE)PlayerPrefs.GetInt("Accumulate_Team");
        m_TargetSelect = (TGlobalEnum.ROLE_PASSIVE_ENEMY_COUNT)PlayerPrefs.GetInt("TargetSelect_Team");
    }
}
