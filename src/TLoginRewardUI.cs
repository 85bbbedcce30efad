/*
 * Runs the login reward popup in two stages, consecutive logins and then total logins, chosen by
 * the static se_Type. FadeIn reads the login count for the current stage, works out which reward
 * days the cells cover, fills them through InitialData and fades the panel in. During fades,
 * s_IsLock and TMaskUI.s_IsCanInput block input; FadeInFinish and the stamp's OpenButton release
 * them. OnCheck fades out the consecutive stage, and FadeOutFinish then switches to the total
 * stage, or calls OnCheck again when no total list exists. In the total stage OnCheck opens mail
 * and resets se_Type; FadeOutFinish destroys the board when called outside the consecutive stage.
 */
using UnityEngine;

using Holoville.HOTween;

public class TLoginRewardUI : MonoBehaviour
{
    /// <summary>
    /// With MAX, FadeIn sets no title and leaves the login count at 0.
    /// </summary>
    public static TGlobalEnum.LOGIN_REWARD_TYPE se_Type = TGlobalEnum.LOGIN_REWARD_TYPE.MAX;

    #region static private member property
    /// <summary>
    /// One week of cells; REWARD_DAY is the highest login count the board will still display.
    /// </summary>
    protected const int NEXT_WEEK_DAY = 7;
    protected const int REWARD_DAY = 14;

    /// <summary>
    /// Holds the first instance; Awake destroys every later one.
    /// </summary>
    protected static TLoginRewardUI s_Instance;
    public static TLoginRewardUI Instance;
    /// <summary>
    /// Shared with TLoginRewardInfo.OpenButton. While true, OnCheck ignores confirms.
    /// </summary>
    public static bool s_IsLock = true;
    #endregion

    #region public member property
    public UIPanel m_Panel;
    public TLoginRewardInfo[] m_RewardInfo;
    public UILabel m_Title;
    #endregion

    #region mono method
    private void Awake()
    {
        if (s_Instance == null)
        {
            s_Instance = this;
            for (int i = 0; i < m_RewardInfo.Length; i++)
            {
                // Cells start hidden, so only those that InitialData activates are shown.
                m_RewardInfo[i].gameObject.SetActive(false);
            }
        }
        else
        {
            Destroy(this.gameObject);
        }
    }
    #endregion

    #region public method
    public void FadeIn(TRewardInfo iRewardInfo)
    {
        // Input stays blocked until FadeInFinish runs after the panel tween.
        TMaskUI.s_IsCanInput = false;
        s_IsLock = true;
        int lLoginDayTimes = 0;

        if (se_Type == TGlobalEnum.LOGIN_REWARD_TYPE.CONSECUTIVE)
        {
            m_Title.text = TLocalizationSystem.Instance.GetText("LOGIN_BONUS");
            lLoginDayTimes = TBOManager.Instance.GetLoginTimes(TGlobalEnum.LOGIN_REWARD_TYPE.CONSECUTIVE);
        }
        else if (se_Type == TGlobalEnum.LOGIN_REWARD_TYPE.TOTAL)
        {
            m_Title.text = TLocalizationSystem.Instance.GetText("LOGIN_REWARD");
            lLoginDayTimes = TBOManager.Instance.GetLoginTimes(TGlobalEnum.LOGIN_REWARD_TYPE.TOTAL);
        }

        // A table with no circulation (NONE) that the login count has outrun has nothing to stamp, so the board
        // skips directly to the next stage.
        if((iRewardInfo.circulation_way == TGlobalEnum.REWARD_CIRCULATION_TYPE.NONE)
            && (lLoginDayTimes > iRewardInfo.set_reward[0].value.Count))
        {
            this.FadeOutFinish();
            return;
        }

        // Counts beyond 14 show no board and go straight to the next stage.
        if (lLoginDayTimes > REWARD_DAY)
        {
            this.FadeOutFinish();
            return;
        }

        gameObject.SetActive(true);

        int lStartDay = 1;
        int lRepeatIndex = 0;
        int lIndex = 1;

        // Tables longer than a week switch to the second week, labelled from day 8, once the count
        // exceeds the cell count. Under REPEAT_LAST the first cell draws entry 7, and the count
        // folds into 1..7: 10 becomes 3 and 14 becomes 7, where a plain modulo would give 0.
        if (iRewardInfo.set_reward[0].value.Count > NEXT_WEEK_DAY)
        {
            if (lLoginDayTimes > m_RewardInfo.Length)
            {
                lStartDay = 8;
                if (iRewardInfo.circulation_way == TGlobalEnum.REWARD_CIRCULATION_TYPE.REPEAT_LAST)
                {
                    lRepeatIndex = NEXT_WEEK_DAY;
                    if(lLoginDayTimes == REWARD_DAY)
                    {
                        lLoginDayTimes = NEXT_WEEK_DAY;
                    }
                    else
                    {
                        lLoginDayTimes %= NEXT_WEEK_DAY;  
                    }
                }
            }
            // Arguments are positional: lLoginDayTimes becomes iIndex, lIndex (1) becomes
            // iRepeatIndex and lRepeatIndex becomes iSpriteIndex. Trace for a 14-entry REPEAT_LAST
            // table, count 10 and 7 cells: labels 8 to 14, entries 7 to 13, positions 1 to 7
            // against 3, so day 10 animates.
            this.InitialData(iRewardInfo.set_reward[0] , iRewardInfo.circulation_way
                            , lStartDay ,   lLoginDayTimes , lIndex , lRepeatIndex);
        }
        else
        {
            // For a table of Count entries, a login count past its end starts labels at Count+1.
            // Under REPEAT_LAST every cell draws the last entry and the count folds into 1..Count.
            // Example: Count 5 and count 8 give labels 6 to 10, entry 4 in each cell, and iIndex
            // (7 % 5) + 1 = 3.
            if (lLoginDayTimes > iRewardInfo.set_reward[0].value.Count)
            {
                lStartDay = iRewardInfo.set_reward[0].value.Count + 1;
                if (iRewardInfo.circulation_way == TGlobalEnum.REWARD_CIRCULATION_TYPE.REPEAT_LAST)
                {
                    lRepeatIndex = iRewardInfo.set_reward[0].value.Count - 1;
                    if(lLoginDayTimes == REWARD_DAY)
                    {
                        lLoginDayTimes = (REWARD_DAY - 1) % iRewardInfo.set_reward[0].value.Count + 1;
                    }
                    else
                    {
                        lLoginDayTimes = (lLoginDayTimes - 1) % iRewardInfo.set_reward[0].value.Count + 1;
                    }
                }
            }
            this.InitialData(iRewardInfo.set_reward[0], iRewardInfo.circulation_way
                            , lStartDay, lLoginDayTimes, lIndex, lRepeatIndex);
        }

        // The panel starts invisible and fades in over 0.25; FadeInFinish is the completion
        // callback.
        m_Panel.alpha = 0;
        TCoreTools.BlendingToOne(m_Panel , "alpha"
                , 0.25f , EaseType.EaseOutSine , 0
                , 1 , true , this.FadeInFinish);
    }
    #endregion

    #region protected method
    /// <summary>
    /// iSpriteIndex is the entry drawn in the first cell in repeat mode; each later cell draws the
    /// next entry, and past the table's end the last entry repeats.
    /// </summary>
    protected void InitialData(TRewardSet iRewardSet
        , TGlobalEnum.REWARD_CIRCULATION_TYPE ieType
        , int iDay
        , int iIndex
        , int iRepeatIndex
        , int iSpriteIndex)
    {
        // Only cells below the table length are activated; the rest keep their hidden state.
        for(int i = 0 ; i < m_RewardInfo.Length ; i++)
        {
            if(i < iRewardSet.value.Count)
            {
                m_RewardInfo[i].gameObject.SetActive(true);
                if (ieType == TGlobalEnum.REWARD_CIRCULATION_TYPE.REPEAT_LAST)
                {
                    // Mathf.Min clamps the entry index, so cells past the table's end repeat the
                    // last entry.
                    m_RewardInfo[i].Initial(iRewardSet.value[Mathf.Min(iSpriteIndex + i, iRewardSet.value.Count - 1)], iDay, iIndex, true, iRepeatIndex);
                    // The 1-based position advances with each cell, so it lines up with the folded
                    // login count passed as iIndex.
                    iRepeatIndex++;
                }
                else
                    m_RewardInfo[i].Initial(iRewardSet.value[(iDay - 1) % iRewardSet.value.Count], iDay, iIndex, false, 0);

                iDay++;
            }
        }
    }
    /// <summary>
    /// Releases both flags; the current day's stamp also clears s_IsLock when its animation ends.
    /// </summary>
    protected void FadeInFinish()
    {
        TMaskUI.s_IsCanInput = true;
        s_IsLock = false;
    }

    public void FadeOut()
    {
        TMaskUI.s_IsCanInput = false;
        // Locks before fading out, so confirms during the fade are ignored.
        s_IsLock = true;
        TCoreTools.BlendingToZero(m_Panel, "alpha"
                , 0.25f, EaseType.EaseOutSine, 0, 1, true, FadeOutFinish);
    }

    protected void FadeOutFinish()
    {
        if(se_Type == TGlobalEnum.LOGIN_REWARD_TYPE.CONSECUTIVE)
        {
            TRewardInfo lInfo = TBOManager.Instance.GetRewardList(TGlobalEnum.LOGIN_REWARD_TYPE.TOTAL);
            // The type must be TOTAL before FadeIn is called, because FadeIn reads the title and
            // login count from se_Type.
            se_Type = TGlobalEnum.LOGIN_REWARD_TYPE.TOTAL;           

            if(lInfo != null && lInfo.set_reward.Count != 0)
            {
                this.FadeIn(lInfo);
            }
            else
            {
                se_Type = TGlobalEnum.LOGIN_REWARD_TYPE.TOTAL;
                // OnCheck returns early while locked, so the lock is cleared before handing off to
                // it.
                s_IsLock = false;
                this.OnCheck();
            }
        }
        else
        {
            // The total stage ends by destroying the board and giving input back to the mask.
            Destroy(this.gameObject);
            TMaskUI.s_IsCanInput = true;
        }
    }
    public void OnCheck()
    {
        if(s_IsLock == true)
        {
            return;
        }

        // Locks at once, so repeated taps during the transition are dropped.
        s_IsLock = true;

        if(se_Type == TGlobalEnum.LOGIN_REWARD_TYPE.CONSECUTIVE)
        {
            this.FadeOut();
        }
        else if(se_Type == TGlobalEnum.LOGIN_REWARD_TYPE.TOTAL)
        {
            TMainMenuButton lMailButton = TMainMenuUI.Instance.m_Mail.GetComponent<TMainMenuButton>();
            // Simulates a tap on the mail button; DontRequireReceiver keeps SendMessage from
            // logging an error when nothing handles OnClick.
            lMailButton.gameObject.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
            TMaskUI.Instance.DisableMaskUI(TMaskUI.MASK_TYPE.LOGIN_REWARD);

            // Reset so a later FadeIn starts with no stage selected.
            TLoginRewardUI.se_Type = TGlobalEnum.LOGIN_REWARD_TYPE.MAX;
        }
    }
    #endregion
}
