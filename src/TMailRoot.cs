/*
 * Builds and animates the scrolling mail list. FadeIn merges the player's mail with converted
 * system mail, sorted newest first. It then clones the hidden template row m_Source once per mail,
 * off-screen to the right, and sets a flag. On the next frame Update slides the rows into place
 * with a staggered delay, and FadeInFinish fires the stored callback. CheckMail sends a request
 * and sets m_IsWaitServer. Update polls for the reply and calls DestroyMailItem, which removes the
 * row and relays out the rest through Refresh. FadeOut slides the rows away, and FadeOutFinish
 * destroys them and this whole object.
 */
using System;
using Fenvelin.Network.T2048;
using Holoville.HOTween;
using Holoville.HOTween.Core;
using UnityEngine;

/// <summary>
/// 處理郵件信件實體的類別
/// </summary>
public class TMailRoot : TSubMenu
{
    /// <summary>
    /// Update's cut-off for the staggered slide-in.
    /// </summary>
    protected const int SHOW_NUM = 5;

    /// <summary>
    /// Singleton reference. Awake sets it for the first instance and destroys any later duplicate.
    /// </summary>
    protected static TMailRoot s_Instance;

    public UIWidget m_Source;
    public Vector3 m_Offset;
    /// <summary>
    /// The template's original position. Row i's resting position is m_SourcePos + i * m_Offset.
    /// </summary>
    protected Vector3 m_SourcePos;
    /// <summary>
    /// Set by FadeIn and consumed once by Update, which starts the slide-in tweens and clears it.
    /// </summary>
    protected bool m_IsReadyFadeIn;

    public UIPanel m_Panel;
    public UILabel m_Count;

    public UIDragScrollView m_Drag;

    //for check_mail
    public static TPlayerData.TMailInfo s_MailInfo = null;
    public static GameObject s_MailItem = null;

    /// <summary>
    /// One cloned row widget per mail, in the same order as m_MailInfoList.
    /// </summary>
    protected System.Collections.Generic.List<UIWidget> m_RewardList = new System.Collections.Generic.List<UIWidget>();

    protected System.Collections.Generic.List<TPlayerData.TMailInfo> m_MailInfoList = new System.Collections.Generic.List<TPlayerData.TMailInfo>();

    /// <summary>
    /// Each callback is invoked once by the matching finish method and then cleared.
    /// </summary>
    protected event Action m_FadeOutCallBack;
    protected event Action m_FadeInCallBack;

    public static TMailRoot Instance { get { return s_Instance; } }

    /// <summary>
    /// True from CheckMail until Update sees the server reply.
    /// </summary>
    protected bool m_IsWaitServer = false;
    public bool IsWaitServer { get { return m_IsWaitServer; } }

    private void Awake()
    {
        if (s_Instance == null)
        {
            s_Instance = this;

            // Captured before anything moves the template, so Refresh and Update can compute row
            // positions from it.
            m_SourcePos = m_Source.transform.localPosition;
            m_Source.gameObject.SetActive(false);
        }
        else
        {
            UnityEngine.Object.Destroy(gameObject);
        }
    }

    private void OnDestroy()
    {
        if (s_Instance == this)
        {
            UnityEngine.Object.Destroy(gameObject);
        }

        m_RewardList.Clear();
        m_RewardList = null;
        m_MailInfoList.Clear();
        m_MailInfoList = null;

        m_FadeOutCallBack = null;
        m_FadeInCallBack = null;
    }

    private void Update()
    {
        if (m_IsReadyFadeIn)
        {
            // Each row starts half a slide-time after the previous one. For example, with
            // s_UISliderTime 0.4, row 3 begins after 0.6 seconds.
            float slideTimeAddOffset = TGlobal.s_UISliderTime * 0.5f;
            // With at most SHOW_NUM rows, the last row's move tween carries FadeInFinish.
            if (m_RewardList.Count <= SHOW_NUM)
            {
                for (int i = 0; i < m_RewardList.Count; i++)//全部做動畫
                {
                    UIWidget tRewardUI = m_RewardList[i];
                    tRewardUI.alpha = 0;
                    if (i == m_RewardList.Count - 1)
                    {
                        TCoreTools.LocalPositionTo(tRewardUI.transform, m_SourcePos + i * m_Offset, TGlobal.s_UISliderTime, EaseType.EaseOutSine, i * slideTimeAddOffset, 1, true, new TweenDelegate.TweenCallback(FadeInFinish));
                    }
                    else
                    {
                        TCoreTools.LocalPositionTo(tRewardUI.transform, m_SourcePos + i * m_Offset, TGlobal.s_UISliderTime, EaseType.EaseOutSine, i * slideTimeAddOffset);
                    }
                    TCoreTools.BlendingToOne(tRewardUI, "alpha", TGlobal.s_UISliderTime, EaseType.EaseOutSine, i * slideTimeAddOffset);
                }
            }
            else
            {
                for (int i = 0; i < m_RewardList.Count; i++)
                {
                    UIWidget tRewardUI = m_RewardList[i];
                    tRewardUI.alpha = 0;
                    // With more rows, the row at index SHOW_NUM carries the completion callback.
                    // Rows after it move with no delay, though their alpha fades are still
                    // staggered by index.
                    if (i == SHOW_NUM)
                    {
                        TCoreTools.LocalPositionTo(tRewardUI.transform, m_SourcePos + i * m_Offset, TGlobal.s_UISliderTime, EaseType.EaseOutSine, i * slideTimeAddOffset, 1, true, new TweenDelegate.TweenCallback(FadeInFinish));
                    }
                    else if (i > SHOW_NUM)
                    {
                        TCoreTools.LocalPositionTo(tRewardUI.transform, m_SourcePos + i * m_Offset, TGlobal.s_UISliderTime, EaseType.EaseOutSine, 0);
                    }
                    else
                    {
                        TCoreTools.LocalPositionTo(tRewardUI.transform, m_SourcePos + i * m_Offset, TGlobal.s_UISliderTime, EaseType.EaseOutSine, i * slideTimeAddOffset);
                    }
                    TCoreTools.BlendingToOne(tRewardUI, "alpha", TGlobal.s_UISliderTime, EaseType.EaseOutSine, i * slideTimeAddOffset);
                }
            }

            m_IsReadyFadeIn = false;
        }

        if (m_IsWaitServer)
        {
            // Both flags must be set: the synchronize UI allows closing, and the check-mail reply
            // has arrived. Only then is the checked row removed and the mask lifted.
            if (TSynchronizeUI.s_IsCanFadeOut && TSSend_CheckMail.s_IsReceive)
            {
                m_IsWaitServer = false;

                // The receive flag is reset so this reply is not counted for the next request.
                TSSend_CheckMail.s_IsReceive = false;
                DestroyMailItem();
                TMaskUI.Instance.DisableMaskUI(TMaskUI.MASK_TYPE.SYNCHRONIZE_UI);
            }
        }
    }

    public override void FadeIn(Action iCallback)
    {
        // The list is rebuilt from player data on every open.
        m_MailInfoList.Clear();
        GetSysMail(ref m_MailInfoList);

        if (TPlayer.Instance.PlayerData.m_ToturialType != TGlobalEnum.TUTORIAL_TYPE.FINISH)
        {
            // Scrolling is disabled until the tutorial is finished.
            m_Drag.enabled = false;
        }

        if (m_MailInfoList.Count == 0)
        {
            // With no mail, the panel is hidden and the method returns. Neither the ready flag nor
            // iCallback is stored on this path.
            m_Count.text = "0 / " + TFenvelinCloudData.MAIL_MAX;
            m_Panel.gameObject.SetActive(false);
            return;
        }
        else
        {
            m_Count.text = m_MailInfoList.Count.ToString() + "/" + TFenvelinCloudData.MAIL_MAX;
        }

        TMainMenuUI.Instance.EnableMask();
        m_Panel.transform.localPosition = Vector3.zero;
        m_Panel.clipOffset = Vector2.zero;
        m_RewardList.Clear();

        TMainMenuUI.Instance.HideTeadGroup();
        m_Source.gameObject.SetActive(true);

        // All rows are created off-screen to the right. Update later slides each one to its
        // resting slot.
        for (int i = 0; i < m_MailInfoList.Count; i++)
        {
            if (i == 0)
            {
                //複製的目標需在還沒移動資料前就複製
                m_Source.alpha = 1.0f;
                // The template is shifted right by the larger of the target-resolution width and
                // the screen width before the first clone. Later clones add i * m_Offset to this
                // shifted position.
                m_Source.transform.localPosition += new Vector3(Mathf.Max(TSystem.Instance.m_TargetResolution.x, Screen.width), 0, 0);
                GameObject iMailItemCopy = UnityEngine.Object.Instantiate(m_Source.gameObject) as GameObject;
                TCoreTools.AddChild(m_Source.transform.parent, iMailItemCopy.transform);
                iMailItemCopy.transform.localPosition = m_Source.transform.localPosition;
                UIWidget iMailWidgetCopy = iMailItemCopy.GetComponent<UIWidget>();
                m_RewardList.Add(iMailWidgetCopy);
                TMailItem tMailItemCopy = iMailWidgetCopy.GetComponent<TMailItem>();
                if (tMailItemCopy != null)
                {
                    tMailItemCopy.Initial(m_MailInfoList[i]);
                }
            }
            else
            {
                GameObject iMailItem = UnityEngine.Object.Instantiate(m_Source.gameObject) as GameObject;
                TCoreTools.AddChild(m_Source.transform.parent, iMailItem.transform);
                iMailItem.transform.localPosition = m_Source.transform.localPosition + i * m_Offset;
                UIWidget iMailWidget = iMailItem.GetComponent<UIWidget>();
                m_RewardList.Add(iMailWidget);
                TMailItem tMailItem = iMailWidget.GetComponent<TMailItem>();
                if (tMailItem != null)
                {
                    tMailItem.Initial(m_MailInfoList[i]);
                }
            }
        }

        // The template is hidden again and returned to its saved position, so it only serves as a
        // prototype.
        m_Source.cachedGameObject.SetActive(false);
        m_Source.transform.localPosition = m_SourcePos;

        //預設待機準備
        m_IsReadyFadeIn = true;

        if (iCallback != null)
        {
            // Kept until FadeInFinish, which runs when the slide-in tween that carries it
            // completes.
            m_FadeInCallBack += iCallback;
        }
    }

    /// <summary>
    /// Fills iMailInfoList with the player's m_MailList and with system mail whose platform is 2 or
    /// 3, converted to TMailInfo. The combined list is then sorted by m_DateTime, newest first.
    /// </summary>
    protected void GetSysMail(ref System.Collections.Generic.List<TPlayerData.TMailInfo> iMailInfoList)
    {
        System.Collections.Generic.List<TSysMailInfo> tSysMailInfoList = TPlayer.Instance.PlayerData.m_SysMailInfoList;
        System.Collections.Generic.List<TSysMailInfo> tPlatformRepair = new System.Collections.Generic.List<TSysMailInfo>();//階段性平台解決方式 因不是使用邏輯解上線不需修改邏輯區的判斷處理

        //mailInfo轉換處理服與信件是一樣的
        if (tSysMailInfoList != null)
        {
            #region 階段性平台解決方式 因不是使用邏輯解上線不需修改邏輯區的判斷處理
            for (int i = 0; i < tSysMailInfoList.Count; i++)
            {
                if (tSysMailInfoList[i].platform == 2 || tSysMailInfoList[i].platform == 3)
                {
                    tPlatformRepair.Add(tSysMailInfoList[i]);
                }
            }

            #endregion
        }
        // Regular mail is copied first. Converted system mail is appended after it, and the final
        // sort sets the order.
        for (int i = 0; i < TPlayer.Instance.PlayerData.m_MailList.Count; i++)
        {
            iMailInfoList.Add(TPlayer.Instance.PlayerData.m_MailList[i]);
        }

        if (tPlatformRepair.Count != 0)
        {
            for (int i = 0; i < tPlatformRepair.Count; i++)
            {
                TPlayerData.TMailInfo iSysMail = new TPlayerData.TMailInfo();
                iSysMail.m_ID = tPlatformRepair[i].mail_id;
                iSysMail.m_MailTitle = tPlatformRepair[i].title;
                iSysMail.m_MailDesc = tPlatformRepair[i].content;
                // A mail with no items is a text mail (type 0). Otherwise it is a reward mail
                // (type 1) and gets one TRewardInfo per item.
                if (tPlatformRepair[i].item.Count == 0)
                {
                    iSysMail.m_MailType = 0;//文章信
                }
                else
                {
                    iSysMail.m_MailType = 1;//獎勵信
                    for (int j = 0; j < tPlatformRepair[i].item.Count; j++)
                    {
                        TPlayerData.TRewardInfo iRewardItem = new TPlayerData.TRewardInfo();

                        //--------------------------------------------------
                        //item_id = 1(金幣) 
                        //item_id = 2(粉鑽) 
                        //item_id = 3(鑽石)
                        //item_id = 4(角色)
                        //item_id = 5(粉鑽抽張數)
                        //item_id = 6(鑽石抽張數)
                        //--------------------------------------------------
                        if (tPlatformRepair[i].item[j].item_id == 1)//fate_coin
                        {
                            //前：獎勵物件種類
                            //後：數量
                            iRewardItem.m_RewardType = 1;
                            // Items 1 to 3 map to reward type 1, with P1 equal to the item_id and
                            // P2 the count.
                            iRewardItem.m_RewardP1 = 1;
                            iRewardItem.m_RewardP2 = tPlatformRepair[i].item[j].item_count;
                            iRewardItem.m_RewardP3 = "0";
                        }
                        else if (tPlatformRepair[i].item[j].item_id == 2)//fate_salt
                        {
                            //前：獎勵物件種類
                            //後：獎勵物件的ID(角色中放ID)
                            iRewardItem.m_RewardType = 1;
                            iRewardItem.m_RewardP1 = 2;//粉末
                            iRewardItem.m_RewardP2 = tPlatformRepair[i].item[j].item_count;
                            iRewardItem.m_RewardP3 = "0";
                        }
                        else if (tPlatformRepair[i].item[j].item_id == 3)
                        {
                            //前：獎勵物件種類
                            //後：獎勵物件的ID(角色中放ID)
                            iRewardItem.m_RewardType = 1;
                            iRewardItem.m_RewardP1 = 3;//鑽石
                            iRewardItem.m_RewardP2 = tPlatformRepair[i].item[j].item_count;
                            iRewardItem.m_RewardP3 = "0";
                        }
                        else if (tPlatformRepair[i].item[j].item_id == 4)
                        {
                            // Item 4 is a role reward. item_note holds the role key looked up in
                            // TRoleDataCenter, and P3 receives the role's DataID.
                            iRewardItem.m_RewardType = 2;
                            iRewardItem.m_RewardP2 = tPlatformRepair[i].item[j].item_count;
                            if (!string.IsNullOrEmpty(tPlatformRepair[i].item[j].item_note))
                            {
                                TRoleDataCenter.TRoleData tRoleData = TRoleDataCenter.Instance.GetData(tPlatformRepair[i].item[j].item_note);
                                if (tRoleData.Rare <= 3)//rare3以下直接解放
                                {
                                    iRewardItem.m_RewardP1 = 2;
                                }
                                else
                                {
                                    iRewardItem.m_RewardP1 = 1;
                                }
                                iRewardItem.m_RewardP3 = tRoleData.DataID;
                            }
                            else
                            {
                                iRewardItem.m_RewardP3 = "0";
                                TDebug.Log("角色獎勵,未填寫角色id!!!");
                            }
                        }
                        else if (tPlatformRepair[i].item[j].item_id == 5)
                        {
                            //前：獎勵物件種類
                            //後：獎勵物件的ID(角色中放ID)
                            iRewardItem.m_RewardType = 3;
                            // Items 5 to 7 map to reward type 3, with P1 = item_id - 4. For
                            // example, item_id 6 with count 2 gives P1 2 and P2 2.
                            iRewardItem.m_RewardP1 = 1;//粉鑽單抽
                            //RewardP1 -- 1.抽卡券 2.sp抽卡券 3.鑽石抽張數
                            iRewardItem.m_RewardP2 = tPlatformRepair[i].item[j].item_count;
                            iRewardItem.m_RewardP3 = "0";
                        }
                        else if (tPlatformRepair[i].item[j].item_id == 6)
                        {
                            //前：獎勵物件種類
                            //後：獎勵物件的ID(角色中放ID)
                            iRewardItem.m_RewardType = 3;
                            iRewardItem.m_RewardP1 = 2;//鑽石單抽
                            //RewardP1 -- 1.抽卡券 2.sp抽卡券 3.鑽石抽張數
                            iRewardItem.m_RewardP2 = tPlatformRepair[i].item[j].item_count;
                            iRewardItem.m_RewardP3 = "0";
                        }
                        else if (tPlatformRepair[i].item[j].item_id == 7)
                        {
                            //前：獎勵物件種類
                            //後：獎勵物件的ID(角色中放ID)
                            iRewardItem.m_RewardType = 3;
                            iRewardItem.m_RewardP1 = 3;//粉鑽十抽
                            //RewardP1 -- 1.抽卡券 2.sp抽卡券 3.鑽石抽張數
                            iRewardItem.m_RewardP2 = tPlatformRepair[i].item[j].item_count;
                            iRewardItem.m_RewardP3 = "0";
                        }
                        // An item_id outside 1 to 7 still adds a TRewardInfo holding only its
                        // default field values.
                        iSysMail.m_RewardList.Add(iRewardItem);
                    }
                }

                //---剩餘時間計算-----
                System.DateTime tEndDateTime = TCoreTools.PHPTimeToCSharpTime(tPlatformRepair[i].to_date, TSystem.Instance.m_TimeZone);
                // to_date is read into tEndDateTime and from_date into tStartDateTime, so the span
                // below is to_date minus from_date.
                System.DateTime tStartDateTime = TCoreTools.PHPTimeToCSharpTime(tPlatformRepair[i].from_date, TSystem.Instance.m_TimeZone);

                long tTotalDaySecond = tEndDateTime.Ticks - tStartDateTime.Ticks;

                // The start time is the sort key. With from_date to to_date spanning 7.5 days, the
                // integer division below gives m_LimitDay 7.
                iSysMail.m_DateTime = tStartDateTime.Ticks;
                // The tick span is converted to whole days before the cast to int.
                iSysMail.m_LimitDay = (int)(tTotalDaySecond / TimeSpan.TicksPerDay);
                iMailInfoList.Add(iSysMail);
                //--------------------
            }
        }

        #region 時間排序
        // For each i, the inner loop scans from the end and swaps any later mail with a larger
        // m_DateTime into slot i. This leaves the list in descending order. For example, [1,3,2]
        // becomes [2,3,1] and then [3,2,1].
        for (int i = 0; i < iMailInfoList.Count; i++)
        {
            for (int j = iMailInfoList.Count - 1; j > i; j--)
            {
                if (iMailInfoList[i].m_DateTime < iMailInfoList[j].m_DateTime)
                {
                    TPlayerData.TMailInfo iTempMail = iMailInfoList[i];
                    iMailInfoList[i] = iMailInfoList[j];
                    iMailInfoList[j] = iTempMail;
                    continue;
                }
            }
        }
        #endregion
        #region 刪除資料
        tPlatformRepair.Clear();
        tPlatformRepair = null;

        #endregion
    }

    protected void FadeInFinish()
    {
        // The mask was enabled in FadeIn to block input during the slide-in.
        TMainMenuUI.Instance.DisableMask();

        if (m_FadeInCallBack != null)
        {
            m_FadeInCallBack();
            m_FadeInCallBack = null;
        }
    }

    public override void FadeOut(Action iCallback)
    {
        TMainMenuUI.Instance.EnableMask();
        float slideTimeAddOffset = TGlobal.s_UISliderTime * 0.5f;

        // With no rows, the callback is registered before calling FadeOutFinish directly, so it
        // still fires.
        if (m_RewardList.Count == 0)
        {
            if (iCallback != null)
            {
                m_FadeOutCallBack += iCallback;
            }
            FadeOutFinish();
            return;
        }

        // Finds the last row visible in the panel. Its fade tween receives FadeOutFinish, so
        // teardown starts after the last staggered animation.
        int fadeOutFinishIndex = -1;
        //抓出最後做Fade Out動畫的物件
        for (int i = 0; i < m_RewardList.Count; i++)
        {
            UIWidget child = m_RewardList[i];
            // If no row is visible, fadeOutFinishIndex stays -1 and the last row's fade calls
            // FadeOutFinish.
            if (m_Panel.IsVisible(child))
            {
                fadeOutFinishIndex = i;
            }
        }

        //Fade Out動畫同時比對是否Show在Panel上，Show在Panel上的物件會做移動Fade out的動作，否則只做alpha值的Fade Out
        if (m_Panel != null)
        {
            // Index counts only visible rows, so the first visible row starts at once even when it
            // is not row 0.
            int Index = 0;
            for (int i = 0; i < m_RewardList.Count; i++)
            {
                UIWidget tRewardUI = m_RewardList[i];
                if (m_Panel.IsVisible(tRewardUI))
                {
                    if (i == fadeOutFinishIndex)
                    {
                        TCoreTools.BlendingToZero(tRewardUI, "alpha", TGlobal.s_UISliderTime, EaseType.EaseOutSine, Index * slideTimeAddOffset, 1, true, new TweenDelegate.TweenCallback(FadeOutFinish));
                    }
                    else
                    {
                        TCoreTools.BlendingToZero(tRewardUI, "alpha", TGlobal.s_UISliderTime, EaseType.EaseOutSine, Index * slideTimeAddOffset);
                    }
                    TCoreTools.LocalPositionTo(tRewardUI.transform, tRewardUI.transform.localPosition + new Vector3(Mathf.Max(TSystem.Instance.m_TargetResolution.x, Screen.width), 0, 0), TGlobal.s_UISliderTime, EaseType.EaseOutSine, Index * slideTimeAddOffset);
                    Index++;
                }
                else
                {
                    // Off-screen rows fade in place with no delay.
                    TCoreTools.BlendingToZero(tRewardUI, "alpha", TGlobal.s_UISliderTime, EaseType.EaseOutSine, 0, 1, true, (fadeOutFinishIndex < 0 && i == m_RewardList.Count - 1) ? new TweenDelegate.TweenCallback(FadeOutFinish) : null);
                }
            }
        }

        if (iCallback != null)
        {
            m_FadeOutCallBack += iCallback;
        }
    }

    protected void FadeOutFinish()
    {
        for (int i = 0; i < m_RewardList.Count; i++)
        {
            // A row can be the template itself only if that reference was added to the list. The
            // template is skipped so it is not destroyed here.
            if (m_RewardList[i] == m_Source)
            {
                continue;
            }
            UnityEngine.Object.Destroy(m_RewardList[i].gameObject);
        }
        m_MailInfoList.Clear();
        m_RewardList.Clear();

        TMainMenuUI.Instance.DisableMask();

        if (m_FadeOutCallBack != null)
        {
            m_FadeOutCallBack();
            m_FadeOutCallBack = null;
        }

        // Destroys this entire menu object and then unloads unused assets. A later FadeIn needs a
        // fresh instance.
        UnityEngine.Object.Destroy(gameObject);
        Resources.UnloadUnusedAssets();
    }
    #region 郵件確認
    protected void DestroyMailItem()
    {
        // Reads the statics for the checked mail. Both are nulled below, so each check is
        // processed once.
        UIWidget checkMail = s_MailItem.GetComponent<UIWidget>();
        m_RewardList.Remove(checkMail);
        m_MailInfoList.Remove(s_MailInfo);
        // If the checked row is the template, it is only hidden because it serves as the clone
        // prototype.
        if (checkMail == m_Source)
        {
            m_Source.gameObject.SetActive(false);
        }
        else
        {
            Destroy(checkMail.gameObject);
        }
        TPlayer.Instance.RemoveReward(s_MailInfo.m_ID);
        TPlayer.Instance.RemoveSysReward(s_MailInfo.m_ID);
        // The count here comes from the player's m_MailList. Refresh then overwrites it from
        // m_RewardList.
        m_Count.text = TPlayer.Instance.PlayerData.m_MailList.Count.ToString() + " / " + TFenvelinCloudData.MAIL_MAX;
        s_MailItem = null;
        s_MailInfo = null;
        Refresh();
        TMaskUI.Instance.DisableMaskUI(TMaskUI.MASK_TYPE.MAIL_CHECK);
    }

    /// <summary>
    /// Re-lays out the remaining rows without animation and resets the panel scroll. For example,
    /// with m_Offset (0,-120,0), row 2 moves to m_SourcePos plus (0,-240,0).
    /// </summary>
    protected void Refresh()
    {
        if (m_RewardList == null || m_RewardList.Count == 0)
        {
            m_Count.text = "0 / " + TFenvelinCloudData.MAIL_MAX;
            m_Panel.gameObject.SetActive(false);
            return;
        }
        else
        {
            m_Count.text = m_RewardList.Count.ToString() + " / " + TFenvelinCloudData.MAIL_MAX;
        }

        m_Panel.transform.localPosition = Vector3.zero;
        m_Panel.clipOffset = Vector2.zero;

        TMainMenuUI.Instance.HideTeadGroup();

        for (int i = 0; i < m_RewardList.Count; i++)
        {
            m_RewardList[i].transform.localPosition = m_SourcePos + i * m_Offset;
        }
    }

    public void CheckMail()
    {
        // The method does nothing unless a mail has been selected into s_MailInfo.
        if (s_MailInfo == null)
        {
            return;
        }
        TMaskUI.Instance.EnableMaskUI(TMaskUI.MASK_TYPE.SYNCHRONIZE_UI, null);
        m_IsWaitServer = true;//避免跳出UI後接受指令而壞了記憶體

        // The flag is cleared before sending, so only the reply to this request ends the wait in
        // Update.
        TSSend_CheckMail.s_IsReceive = false;
        TConnectServer.Instance.SendAction(new TCSend_CheckMail(s_MailInfo));
    }
    #endregion
}
