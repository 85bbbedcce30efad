/*
 * Shows the store feedback board. FadeIn reads the first entry from TBOManager, prints the
 * player's count and the entry's date range, then builds one row per feedback item. The first row
 * reuses the m_Source widget and the others are clones placed below it. Rows up to the player's
 * stored m_Type are marked as owned, and drag scrolling is turned on only for more than three
 * rows. With no data, or no row built, FadeIn calls FadeOutFinish at once, which releases input
 * and deletes the STORE_FEEDBACK mask.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Holoville.HOTween;
using Holoville.HOTween.Core;
using Fenvelin.Network.T2048;
using Fenvelin.Network;

public class TStoreFeedbackUI : MonoBehaviour
{
    #region Variable Defind
    protected static TStoreFeedbackUI s_Instance = null;
    protected TGlobalEnum.PLATFORM_TYPE e_Type = TGlobalEnum.PLATFORM_TYPE.MAX;
    #endregion

    #region Extern Variable Defind
    public Transform m_Board;
    public UIPanel m_FramePanel;
    public UIWidget m_Source;
    public UIPanel m_Panel;
    public UILabel m_Count;
    public UILabel m_Date;
    public UIDragScrollView m_Drag;
    /// <summary>
    /// Only y is used, as the vertical gap between rows.
    /// </summary>
    public Vector3 m_Interval;
    protected Vector3 m_SourcePos;
    #endregion

    #region Normalization Function
    public TStoreFeedbackUI()
    {
    }
    public static TStoreFeedbackUI Instance
    {
        get { return s_Instance; }
    }
    #endregion

    #region Unity Funciton
    private void Awake()
    {
        if (s_Instance == null)
        {
            s_Instance = this;
            m_SourcePos = m_Source.transform.localPosition;
        }
        else
        {
            // Unlike the store dialogs, a duplicate destroys its whole GameObject.
            Destroy(gameObject);
        }
    }
    private void OnDestroy()
    {
        if (s_Instance == this)
        {
            s_Instance = null;
        }
        // Destroys each listed row, including the template m_Source, which FadeIn adds first.
        if (m_SourceList != null)
        {
            for (int i = 0; i < m_SourceList.Count; i++)
            {
                Destroy(m_SourceList[i].cachedGameObject);
            }
            m_SourceList.Clear();
            m_SourceList = null;
        }
    }
    #endregion

    #region Private Function
    #endregion

    #region Public Function
    /// <summary>
    /// Filled by FadeIn with the template widget first, then the clones; emptied in OnDestroy.
    /// </summary>
    protected List<UIWidget> m_SourceList = new List<UIWidget>();
    protected int platform;
    public void FadeIn()
    {
        TMaskUI.s_IsCanInput = false;
        // No data: skip the panel and go straight to FadeOutFinish so the mask is removed and
        // input is released.
        if (!TBOManager.Instance.IsHaveStoreFeedbackData())
        {
            FadeOutFinish();
            return;
        }
        // Resets the scroll clip offset so the list opens at its starting position.
        m_FramePanel.clipOffset = Vector3.zero;
        m_Panel.alpha = 0.0f;
        List<TStoreFeedbackDataInfo> FeedbackDataList = TBOManager.Instance.GetStoreFeedbackData();
        if (FeedbackDataList == null)
        {
            return;
        }

        m_Count.text = TPlayer.Instance.PlayerData.m_StoreFeedbackData.m_Count.ToString();
        m_Date.color = Color.red;
        DateTime endTime;
        // from_date and to_date are PHP timestamps converted with the system time zone. A to_date
        // of 0 means no end and is shown as an open-ended range.
        DateTime beginTime = TCoreTools.PHPTimeToCSharpTime(FeedbackDataList[0].from_date, TSystem.Instance.m_TimeZone);

        if (FeedbackDataList[0].to_date != 0)
        {
            endTime = TCoreTools.PHPTimeToCSharpTime(FeedbackDataList[0].to_date, TSystem.Instance.m_TimeZone);
            // Dates are written year/month/day without zero padding.
            m_Date.text = TLocalizationSystem.Instance.GetText("") + beginTime.Year.ToString() + "/" +
                                                                    beginTime.Month.ToString() + "/" +
                                                                    beginTime.Day.ToString() + " ~ " +
                                                                    endTime.Year.ToString() + "/" +
                                                                    endTime.Month.ToString() + "/" +
                                                                    endTime.Day.ToString();
        }
        else
        {
            m_Date.text = TLocalizationSystem.Instance.GetText("") + beginTime.Year.ToString() + "/" +
                                                                    beginTime.Month.ToString() + "/" +
                                                                    beginTime.Day.ToString() + " ~ " +
                                                                    "永遠";
        }

        int iHave = TPlayer.Instance.PlayerData.m_StoreFeedbackData.m_Type;
        for (int i = 0; i < FeedbackDataList[0].feedback.Count; i++)
        {
            bool iIsHave = false;
            // m_Type counts owned items from one. With m_Type 2, rows 0 and 1 are owned and row 2
            // is not; 0 marks none.
            if (iHave != 0 && iHave - 1 >= i)
            {
                iIsHave = true;
            }

            // The template itself becomes row 0 only while the list is empty. On a later FadeIn
            // every row, the first included, is a new clone.
            if (i == 0 && m_SourceList.Count == 0)
            {
                TStoreFeedbackUIInfo memberInfo = m_Source.GetComponent<TStoreFeedbackUIInfo>();
                if (memberInfo == null)
                {
                    continue;
                }
                m_SourceList.Add(m_Source);
                memberInfo.Initial(FeedbackDataList[0].feedback[i], iIsHave);
            }
            else
            {
                GameObject go = Instantiate(m_Source.gameObject, Vector3.zero, Quaternion.identity) as GameObject;
                if (go == null)
                {
                    continue;
                }
                TCoreTools.AddChild(m_Source.transform.parent, go.transform);
                // Each clone sits i intervals below the template. With template y 100 and interval
                // y 80, row 2 lands at y -60.
                go.transform.localPosition = new Vector3(m_Source.transform.localPosition.x, m_Source.transform.localPosition.y - m_Interval.y * i, 0.0f);
                UIWidget iWidget = go.GetComponent<UIWidget>();
                if (iWidget == null)
                {
                    continue;
                }
                m_SourceList.Add(iWidget);
                TStoreFeedbackUIInfo memberInfo = go.GetComponent<TStoreFeedbackUIInfo>();
                if (memberInfo != null)
                {
                    memberInfo.Initial(FeedbackDataList[0].feedback[i], iIsHave);
                }

            }
        }

        if (m_SourceList.Count == 0)
        {
            FadeOutFinish();
            return;
        }

        // Drag scrolling is enabled only for four or more rows.
        if (m_SourceList.Count > 3)
        {
            m_Drag.enabled = true;
        }
        else
        {
            m_Drag.enabled = false;
        }

        TCoreTools.BlendingToOne(m_Panel, "alpha", 0.3f, EaseType.EaseOutSine,
                                0.0f, 1, true, FadeInFinish, null, false, false);
    }

    protected void FadeInFinish()
    {
        TMaskUI.s_IsCanInput = true;
    }
    public void FadeOut()
    {
        TMaskUI.s_IsCanInput = false;
        TCoreTools.BlendingToZero(m_Panel, "alpha", 0.3f, EaseType.EaseOutSine,
                                  0.0f, 1, true, FadeOutFinish, null, false, false);
    }
    protected void FadeOutFinish()
    {
        TMaskUI.s_IsCanInput = true;
        TMaskUI.Instance.DeleteMaskUI(TMaskUI.MASK_TYPE.STORE_FEEDBACK);
    }

    /// <summary>
    /// Closing is handed to TMaskUI through DisableMaskUI rather than by calling FadeOut directly.
    /// </summary>
    public void OnCheck()
    {
        if (TMaskUI.s_IsCanInput == false) return;
        TMaskUI.Instance.DisableMaskUI(TMaskUI.MASK_TYPE.STORE_FEEDBACK);
        TAudioManager.Instance.PlaySound(TGlobalEnum.SE_TYPE.SE01002.ToString(), 1);
    }
    #endregion
}
