/*
 * Builds a scrollable list of friend entries by reusing one source widget as the first entry and
 * cloning it for every further friend, with entry i placed at the source position plus i times
 * m_Offset, and animates the list sliding and fading in and out. FadeIn calls Online, which sets
 * the sort type from the battle type and fills the parallel lists m_FriendList and
 * m_FriendScriptList through FriendListSort or NoSort; the next Update then starts the staggered
 * tweens. FadeOut tweens entries away, and one tween calls FadeOutFinish, which destroys the
 * clones, clears both lists, hides the parent, releases the masks and runs the queued callback.
 * FixedUpdate shows each entry's data only while the panel can see it, and Offline and Refresh
 * rebuild the same lists from other sources.
 */
using Holoville.HOTween;
using Holoville.HOTween.Core;
using Fenvelin.Network.T2048;
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;
/// <summary>
/// 對戰好友群物件
/// </summary>
public class TFriendGroup : MonoBehaviour
{
    /// <summary>
    /// Index threshold for the fade-in in Update: with more than 5 entries, the entry at index 5
    /// and every entry after it attach FadeInFinish, and entries past index 5 slide with no delay.
    /// </summary>
    protected const int ITEM_FADE_TAIL = 5;      //Item 動畫時間長度

    public UIPanel m_Panel;                      //Grid的UIPanel
    /// <summary>
    /// Template for every entry: it is itself the first entry of a build, and every other entry is
    /// a clone of it.
    /// </summary>
    public UIWidget m_Source;                    //原始Prefab物件
    /// <summary>
    /// Step between entries: entry i is placed at the base position plus i * m_Offset, so
    /// (0,-100,0) puts entry 2 at 200 units below entry 0.
    /// </summary>
    public Vector3 m_Offset = Vector3.zero;      //每個Cell的偏移值

    /// <summary>
    /// Captured in Awake before any build shifts m_Source off-screen; fade-in tweens target
    /// m_SourcePos + i * m_Offset, so entries land in their rows regardless of where they start.
    /// </summary>
    protected Vector3 m_SourcePos; //原始座標
    /// <summary>
    /// Set by FadeIn after the entries are built; the next Update starts the tweens once and clears
    /// it.
    /// </summary>
    protected bool m_IsReadyFadeIn = false;
    /// <summary>
    /// While true, Update polls the sync state each frame and runs a deferred FadeIn with
    /// m_CallBack once the battle-friend data is flagged.
    /// </summary>
    protected bool m_IsWait = false;
    /// <summary>
    /// Callback held for the deferred FadeIn started from Update; cleared after that call.
    /// </summary>
    protected System.Action m_CallBack = null;
    /// <summary>
    /// Parallel to m_FriendScriptList: every build adds to both in the same step, so index i refers
    /// to the same entry in each, which FixedUpdate relies on.
    /// </summary>
    protected List<UIWidget> m_FriendList = new List<UIWidget>(); //存放UIWidget成員清單
    protected List<TFriend> m_FriendScriptList = new List<TFriend>(); //存放TFriend成員清單
    /// <summary>
    /// Turned off by FadeIn while the tutorial is not finished, so the list cannot be dragged then.
    /// </summary>
    public UIDragScrollView m_Drag; //拖移

    #region Public function

    // Constructor
    public TFriendGroup()
    {
    }

    void Awake()
    {
        // Stores the template's resting position before any build moves it, then hides the parent
        // so the group starts inactive until a build turns it on.
        m_SourcePos = m_Source.transform.localPosition;
        transform.parent.gameObject.SetActive(false);
    }

    void OnDisable()
    {
        // Resets the panel's scroll so the list starts at its top the next time it is enabled.
        m_Panel.clipOffset = Vector2.zero;
        m_Panel.transform.localPosition = Vector3.zero;
    }

    void OnDestroy()
    {
        m_FriendList.Clear();
        m_FriendList = null;
        m_FriendScriptList.Clear();
        m_FriendScriptList = null;
        m_FadeOutCallBack = null;
        m_FadeInCallBack = null;
    }

    void FixedUpdate()
    {
        // Each fixed step, only entries inside the panel's clip area keep their data root active;
        // indexes both lists with the same i, so they must stay the same length.
        if (m_Panel != null)
        {
            for (int i = 0; i < m_FriendScriptList.Count; i++)
            {
                if (m_Panel.IsVisible(m_FriendList[i]) == true)
                    m_FriendScriptList[i].m_DataRoot.gameObject.SetActive(true);
                else
                    m_FriendScriptList[i].m_DataRoot.gameObject.SetActive(false);
            }
        }
    }

    void Update()
    {
        if (m_IsReadyFadeIn == true)
        {
            // Each entry's start is delayed by half the slide time per index; with s_UISliderTime
            // 0.4, fixTime is 0.2 and entry 3 waits 0.6 seconds.
            float fixTime = TGlobal.s_UISliderTime * 0.5f;

            // For short lists, the last entry starts latest, so its tween carries FadeInFinish;
            // with 3 entries and a 0.4 slide, delays are 0, 0.2, 0.4 and the last ends at 0.8.
            if (m_FriendList.Count <= ITEM_FADE_TAIL)
            {
                for (int i = 0; i < m_FriendList.Count; ++i)
                {
                    UIWidget item = m_FriendList[i];

                    // Zeroes alpha before the tweens start so each entry stays invisible until its
                    // delayed fade begins.
                    item.alpha = 0.0f;

                    if (i == m_FriendList.Count - 1)
                        TCoreTools.LocalPositionTo(item.transform, m_SourcePos + (i * m_Offset), TGlobal.s_UISliderTime, EaseType.EaseOutSine, i * fixTime, 1, true, FadeInFinish);
                    else
                        TCoreTools.LocalPositionTo(item.transform, m_SourcePos + (i * m_Offset), TGlobal.s_UISliderTime, EaseType.EaseOutSine, i * fixTime);

                    // The alpha fade uses the same delay and duration as the slide, so position
                    // and fade finish together.
                    TCoreTools.BlendingToOne(item, "alpha", TGlobal.s_UISliderTime, EaseType.EaseOutSine, i * fixTime);
                }
            }
            else
            {
                for (int i = 0; i < m_FriendList.Count; ++i)
                {
                    UIWidget item = m_FriendList[i];

                    item.alpha = 0.0f;

                    // For long lists, the entry at index 5 and each entry after it carry
                    // FadeInFinish, so it can run several times; FadeInFinish clears its event
                    // after the first run, so later calls only release the mask again.
                    if (i == ITEM_FADE_TAIL)
                        TCoreTools.LocalPositionTo(item.transform, m_SourcePos + (i * m_Offset), TGlobal.s_UISliderTime, EaseType.EaseOutSine, i * fixTime, 1, true, FadeInFinish);
                    else if (i > ITEM_FADE_TAIL)
                        TCoreTools.LocalPositionTo(item.transform, m_SourcePos + (i * m_Offset), TGlobal.s_UISliderTime, EaseType.EaseOutSine, 0.0f, 1, true, FadeInFinish);
                    else
                        TCoreTools.LocalPositionTo(item.transform, m_SourcePos + (i * m_Offset), TGlobal.s_UISliderTime, EaseType.EaseOutSine, i * fixTime);

                    // Unlike the slide, the fade keeps the i * fixTime delay even past index 5, so
                    // those entries appear later than they arrive.
                    TCoreTools.BlendingToOne(item, "alpha", TGlobal.s_UISliderTime, EaseType.EaseOutSine, i * fixTime);
                }
            }

            // Cleared so the tweens start only once per FadeIn.
            m_IsReadyFadeIn = false;
        }

        if (m_IsWait == true)
        {
            // Waits until the sync screen allows closing and the BATTLE_FRIEND bit is present in
            // the sync data flags before running the deferred fade-in and removing the sync mask.
            if (TSynchronizeUI.s_IsCanFadeOut == true)
            {
                if (TCoreTools.Has(TGameManager.Instance.e_SynDataType, TGameManager.SYN_DATA_TYPE.BATTLE_FRIEND) == true)
                {
                    m_IsWait = false;
                    FadeIn(m_CallBack);
                    m_CallBack = null;
                    TMaskUI.Instance.DisableMaskUI(TMaskUI.MASK_TYPE.SYNCHRONIZE_UI);
                }
            }
        }
    }

    //表格淡入--------------------------------------------
    public void FadeIn(System.Action iCallback)
    {
        //TMask - 生成
        TMainMenuUI.Instance.EnableMask(null); //生成遮罩

        // During the tutorial, dragging the list is turned off; FadeIn never turns it back on.
        if (TPlayer.Instance.PlayerData.m_ToturialType != TGlobalEnum.TUTORIAL_TYPE.FINISH)
            m_Drag.enabled = false;

        // Reset first so a callback from an earlier call is not reused when iCallback is null.
        m_CallBack = null;

        if (iCallback != null)
            m_CallBack = iCallback;

        // Builds the entries; when the server list is empty, Online calls FadeOutFinish and
        // iCallback itself, and the count check below then returns without queuing it again.
        Online(iCallback);

        // With no entries there is nothing to animate, so release the mask here.
        if (m_FriendList.Count == 0)
        {
            TMainMenuUI.Instance.DisableMask();
            return;
        }

        // Tweens start on the next Update, after the new entries exist.
        m_IsReadyFadeIn = true;

        //完成動作
        if (iCallback != null)
            m_FadeInCallBack += iCallback;
    }

    //表格淡入完成------
    public void FadeInFinish()
    {
        //TMask - 消滅
        TMainMenuUI.Instance.DisableMask(); //遮罩消滅，讓Player可以點擊按鈕

        // Invoked and then cleared, so only the first FadeInFinish call in a long list runs the
        // callback.
        if (m_FadeInCallBack != null)
        {
            m_FadeInCallBack();
            m_FadeInCallBack = null;
        }
    }

    //表格淡出--------------------------------------------
    public void FadeOut(System.Action iCallback)
    {
        // Same half-duration stagger as the fade-in, but counted only over visible entries.
        float fixTime = TGlobal.s_UISliderTime * 0.5f;
        // Stays -1 when no entry is inside the panel's clip area; the second loop then gives
        // FadeOutFinish to the last entry.
        int lastVisibleIndex = -1;

        //TMask - 生成
        TMainMenuUI.Instance.EnableMask(null); //生成遮罩

        // With no entries nothing can call FadeOutFinish from a tween, so the callback is queued
        // and FadeOutFinish runs at once, releasing the mask just enabled.
        if (m_FriendList.Count == 0)
        {
            //完成動作
            if (iCallback != null)
                m_FadeOutCallBack += iCallback;

            FadeOutFinish();
            return;
        }

        // Find the last visible entry. That entry's tween is the one that calls FadeOutFinish; with
        // none visible, the last entry's fade calls it.
        for (int i = 0; i < m_FriendList.Count; ++i)
        {
            UIWidget group = m_FriendList[i];

            if (m_Panel.IsVisible(group) == true)
            {
                lastVisibleIndex = i;
            }
        }

        // Counts visible entries only, so visible indices 2, 3, 4 get delays 0, fixTime and 2 *
        // fixTime.
        int count = 0;

        for (int i = 0; i < m_FriendList.Count; ++i)
        {
            UIWidget group = m_FriendList[i];

            if (m_Panel.IsVisible(group) == true)
            {
                // The last visible entry has the largest delay, so its fade ends last and triggers
                // FadeOutFinish.
                if (i == lastVisibleIndex)
                    TCoreTools.BlendingToZero(group, "alpha", TGlobal.s_UISliderTime, EaseType.EaseOutSine, count * fixTime, 1, true, FadeOutFinish);
                else
                    TCoreTools.BlendingToZero(group, "alpha", TGlobal.s_UISliderTime, EaseType.EaseOutSine, count * fixTime);

                // Slides right by the larger of the target width and the screen width, so the
                // entry leaves the view at any resolution.
                TCoreTools.LocalPositionTo(group.transform, group.transform.localPosition + new Vector3(Mathf.Max(TSystem.Instance.m_TargetResolution.x, Screen.width), 0.0f, 0.0f), TGlobal.s_UISliderTime, EaseType.EaseOutSine, count * fixTime);

                ++count;
            }
            else
            {
                // Entries outside the clip area fade at once without sliding; only when none is
                // visible does the last one carry FadeOutFinish.
                TCoreTools.BlendingToZero(group, "alpha", TGlobal.s_UISliderTime, EaseType.EaseOutSine, 0.0f, 1, true, (lastVisibleIndex < 0 && i == m_FriendList.Count - 1) ? new Holoville.HOTween.Core.TweenDelegate.TweenCallback(FadeOutFinish) : null);
            }
        }

        // Queued after the tweens have been started; FadeOutFinish reads it when the carrying
        // tween completes.
        if (iCallback != null)
            m_FadeOutCallBack += iCallback;
    }

    //表格淡出完成------
    public void FadeOutFinish()
    {
        for (int i = 0; i < m_FriendList.Count; ++i)
        {
            // m_Source is kept rather than destroyed because it is the template for the next
            // build.
            if (m_FriendList[i] == m_Source)
                continue;

            GameObject.Destroy(m_FriendList[i].gameObject);
        }

        // Both lists are cleared together so they stay the same length.
        m_FriendList.Clear();
        m_FriendScriptList.Clear();
        transform.parent.gameObject.SetActive(false);
        TSortAndFilterBtnManagre.Clear();
        TMaskUI.Instance.DeleteMaskUI(TMaskUI.MASK_TYPE.SORT);              //消滅 - 排序選單遮罩
        TMaskUI.Instance.DisableMaskUI(TMaskUI.MASK_TYPE.FILTER_BOARD);     //消滅 - 過濾選單遮罩

        TMainMenuUI.Instance.DisableMask(); //遮罩消滅，讓Player可以點擊按鈕

        //完成動作
        if (m_FadeOutCallBack != null)
        {
            // Invoked and then cleared, so the callback runs once per fade-out.
            m_FadeOutCallBack();
            m_FadeOutCallBack = null;
        }
    }

    public void Offline(System.Action iCallBcak)
    {
        // Returns early when the data center has no friends; FadeOutFinish runs its queued
        // callback, not iCallBcak.
        List<TFriendDataCenter.TFriendData> friendList = TFriendDataCenter.Instance.GetFriendList();

        if (friendList == null || friendList.Count == 0)
        {
            m_Source.gameObject.SetActive(false);
            FadeOutFinish();
            return;
        }

        // Resets the sort order to the preset before the sort and filter step runs.
        TSequenceAndFilter.se_SequenceType = TGlobalEnum.SEQUENCE_TYPE.PRESET;

        //一般冒險或困難冒險特有選項

        if ((TGlobal.s_BattleType == TGlobalEnum.BATTLE_TYPE.NORMAL) || (TGlobal.s_BattleType == TGlobalEnum.BATTLE_TYPE.HARD))
        {
            // Sorting and filtering runs before s_OfflineFriendList is read; the result is used
            // when it is non-null.
            TSequenceAndFilter.SequenceAndFilter(false);
            TAdventureUI.Instance.m_TopBaner.RefreshSortLabel();    //更新排序接鈕名稱與圖片

            transform.parent.gameObject.SetActive(true);
            m_FriendList.Clear();
            m_FriendScriptList.Clear();

            if (TSequenceAndFilter.s_OfflineFriendList != null)
            {
                // The filter left no entries: the template is hidden and the caller is told at
                // once, since no fade will follow.
                if (TSequenceAndFilter.s_OfflineFriendList.Count == 0)
                {
                    m_Source.gameObject.SetActive(false);
                    if (iCallBcak != null)
                        iCallBcak();
                    return;
                }

                for (int i = 0; i < TSequenceAndFilter.s_OfflineFriendList.Count; ++i)
                {
                    if (i == 0)
                    {
                        // The first entry reuses the template: it is made visible and shifted
                        // right by the larger of the target width and the screen width, so the
                        // fade-in slides it back to m_SourcePos.
                        m_Source.gameObject.SetActive(true);
                        m_Source.alpha = 1.0f;
                        m_Source.transform.localPosition += new Vector3(Mathf.Max(TSystem.Instance.m_TargetResolution.x, Screen.width), 0.0f, 0.0f);
                        m_FriendList.Add(m_Source);
                        m_FriendScriptList.Add(m_Source.GetComponent<TFriend>());
                        TFriend friend = m_Source.GetComponent<TFriend>();
                        if (friend != null)
                            friend.Initial(TSequenceAndFilter.s_OfflineFriendList[i]);
                        continue;
                    }

                    GameObject cityobj = GameObject.Instantiate(m_Source.gameObject);
                    TCoreTools.AddChild(m_Source.transform.parent, cityobj.transform);
                    // Clones are placed from the template's shifted position, so every clone
                    // starts the same off-screen distance right of its final row.
                    cityobj.transform.localPosition = m_Source.transform.localPosition + (i * m_Offset);
                    UIWidget group = cityobj.GetComponent<UIWidget>();
                    m_FriendList.Add(group);
                    m_FriendScriptList.Add(group.GetComponent<TFriend>());
                    TFriend baseFriend = group.GetComponent<TFriend>();
                    if (baseFriend != null)
                        baseFriend.Initial(TSequenceAndFilter.s_OfflineFriendList[i]);
                }
            }
            else
            {
                // When no filtered list exists, the unsorted data center list is built through
                // NoSort instead.
                NoSort(false);
            }
        }
        //活動或角色任務冒險外有選項
        else if ((TGlobal.s_BattleType == TGlobalEnum.BATTLE_TYPE.ACTIVITY) || (TGlobal.s_BattleType == TGlobalEnum.BATTLE_TYPE.ROLE))
        {
            // Same build as the adventure branch, with the sort label refreshed on the event UI;
            // other battle types build nothing here.
            TSequenceAndFilter.SequenceAndFilter(false);
            TEventUI.Instance.m_TopBaner.RefreshSortLabel();    //更新排序接鈕名稱與圖片

            transform.parent.gameObject.SetActive(true);
            m_FriendList.Clear();
            m_FriendScriptList.Clear();

            if (TSequenceAndFilter.s_OfflineFriendList != null)
            {
                if (TSequenceAndFilter.s_OfflineFriendList.Count == 0)
                {
                    m_Source.gameObject.SetActive(false);
                    if (iCallBcak != null)
                        iCallBcak();
                    return;
                }

                for (int i = 0; i < TSequenceAndFilter.s_OfflineFriendList.Count; ++i)
                {
                    if (i == 0)
                    {
                        m_Source.gameObject.SetActive(true);
                        m_Source.alpha = 1.0f;
                        m_Source.transform.localPosition += new Vector3(Mathf.Max(TSystem.Instance.m_TargetResolution.x, Screen.width), 0.0f, 0.0f);
                        m_FriendList.Add(m_Source);
                        m_FriendScriptList.Add(m_Source.GetComponent<TFriend>());
                        TFriend friend = m_Source.GetComponent<TFriend>();
                        if (friend != null)
                            friend.Initial(TSequenceAndFilter.s_OfflineFriendList[i]);
                        continue;
                    }

                    GameObject cityobj = GameObject.Instantiate(m_Source.gameObject);
                    TCoreTools.AddChild(m_Source.transform.parent, cityobj.transform);
                    cityobj.transform.localPosition = m_Source.transform.localPosition + (i * m_Offset);
                    UIWidget group = cityobj.GetComponent<UIWidget>();
                    m_FriendList.Add(group);
                    m_FriendScriptList.Add(group.GetComponent<TFriend>());
                    TFriend baseFriend = group.GetComponent<TFriend>();
                    if (baseFriend != null)
                        baseFriend.Initial(TSequenceAndFilter.s_OfflineFriendList[i]);
                }
            }
            else
            {
                NoSort(false);
            }
        }
    }

    public void Online(System.Action iCallBack)
    {
        // Reads the server's battle-friend list; when it is null or empty, the group is torn down
        // through FadeOutFinish and then the callback runs.
        List<TBattleFriend> onlineList = TSSend_BattleFriend.s_BattleFriendList;

        if (onlineList == null || onlineList.Count == 0)
        {
            m_Source.gameObject.SetActive(false);
            FadeOutFinish();
            if (iCallBack != null)
                iCallBack();
            return;
        }

        // Resets the scroll before building so the new list starts at its top.
        m_Panel.transform.localPosition = Vector3.zero;
        m_Panel.clipOffset = Vector2.zero;

        TSequenceAndFilter.se_SequenceType = TGlobalEnum.SEQUENCE_TYPE.PRESET;

        //一般冒險或困難冒險有特製情內容
        if ((TGlobal.s_BattleType == TGlobalEnum.BATTLE_TYPE.NORMAL) || (TGlobal.s_BattleType == TGlobalEnum.BATTLE_TYPE.HARD))
        {
            // The sort category follows the battle type; COMPETE uses the event category but
            // refreshes no sort label, and other battle types build nothing.
            TSequenceAndFilter.se_Type = TSequenceAndFilter.BAGS_TYPE.ADVENTUR;
            TAdventureUI.Instance.m_TopBaner.RefreshSortLabel();    //更新排序接鈕名稱與圖片

            FriendListSort(iCallBack);
        }
        //活動或角色任務冒險外有選項
        else if ((TGlobal.s_BattleType == TGlobalEnum.BATTLE_TYPE.ACTIVITY) || (TGlobal.s_BattleType == TGlobalEnum.BATTLE_TYPE.ROLE))
        {
            TSequenceAndFilter.se_Type = TSequenceAndFilter.BAGS_TYPE.EVENT;
            TEventUI.Instance.m_TopBaner.RefreshSortLabel();    //更新排序接鈕名稱與圖片

            FriendListSort(iCallBack);
        }
        else if (TGlobal.s_BattleType == TGlobalEnum.BATTLE_TYPE.COMPETE)   //競技場冒險外的
        {
            TSequenceAndFilter.se_Type = TSequenceAndFilter.BAGS_TYPE.EVENT;

            FriendListSort(iCallBack);
        }
    }

    #endregion

    #region Protected member

    /// <summary>
    /// Multicast events: every callback added since the last finish runs once, and then the event
    /// is cleared.
    /// </summary>
    protected event System.Action m_FadeOutCallBack;    //淡出事件
    protected event System.Action m_FadeInCallBack;     //淡入事件
    protected void FriendListSort(System.Action iCallBack)
    {
        // Sorting and filtering runs only after the tutorial is finished; before that, whatever
        // s_OnlineFriendList already holds is used.
        if (TPlayer.Instance.PlayerData.m_ToturialType == TGlobalEnum.TUTORIAL_TYPE.FINISH)
            TSequenceAndFilter.SequenceAndFilter(false);
        
        transform.parent.gameObject.SetActive(true);
        m_FriendList.Clear();
        m_FriendScriptList.Clear();

        if (TSequenceAndFilter.s_OnlineFriendList != null)
        {
            // The filtered list is empty: the template is hidden and the callback runs at once, so
            // FadeIn will find no entries and release its mask.
            if (TSequenceAndFilter.s_OnlineFriendList.Count == 0)
            {
                m_Source.gameObject.SetActive(false);
                if (iCallBack != null)
                    iCallBack();
                return;
            }

            for (int i = 0; i < TSequenceAndFilter.s_OnlineFriendList.Count; ++i)
            {
                if (i == 0)
                {
                    m_Source.gameObject.SetActive(true);
                    m_Source.alpha = 1.0f;
                    // Shifted off-screen to the right, like the first entry in Offline, so the
                    // fade-in can slide it back to m_SourcePos.
                    m_Source.transform.localPosition += new Vector3(Mathf.Max(TSystem.Instance.m_TargetResolution.x, Screen.width), 0.0f, 0.0f);
                    m_FriendList.Add(m_Source);
                    m_FriendScriptList.Add(m_Source.GetComponent<TFriend>());
                    TFriend friend = m_Source.GetComponent<TFriend>();
                    if (friend != null)
                        friend.Initial(TSequenceAndFilter.s_OnlineFriendList[i]);
                    continue;
                }

                GameObject cityobj = GameObject.Instantiate(m_Source.gameObject);
                TCoreTools.AddChild(m_Source.transform.parent, cityobj.transform);
                // Clone i sits at the shifted template position plus i * m_Offset.
                cityobj.transform.localPosition = m_Source.transform.localPosition + (i * m_Offset);
                UIWidget group = cityobj.GetComponent<UIWidget>();
                m_FriendList.Add(group);
                m_FriendScriptList.Add(group.GetComponent<TFriend>());
                TFriend baseFriend = group.GetComponent<TFriend>();
                if (baseFriend != null)
                    baseFriend.Initial(TSequenceAndFilter.s_OnlineFriendList[i]);
            }
        }
        else
        {
            // With no sorted list, the adventure UI's sort label is refreshed whatever the battle
            // type, and the unsorted server list is used.
            TAdventureUI.Instance.m_TopBaner.RefreshSortLabel();    //更新排序接鈕名稱與圖片
            NoSort(true);
        }
    }

    /// <summary>
    /// true builds the server battle-friend list, false the data center list; both then append
    /// local friends whose m_UseTime is not after m_LoginTime.
    /// </summary>
    protected void NoSort(bool iISConnect)
    {
        List<TBattleFriend> onlineList = TSSend_BattleFriend.s_BattleFriendList;

        if (iISConnect == true)
        {
            transform.parent.gameObject.SetActive(true);
            m_FriendList.Clear();
            m_FriendScriptList.Clear();

            // When the server list is empty this loop adds nothing, so m_Source is neither
            // activated nor added and only local friends are listed.
            for (int i = 0; i < onlineList.Count; ++i)
            {
                if (i == 0)
                {
                    m_Source.gameObject.SetActive(true);
                    m_Source.alpha = 1.0f;
                    m_Source.transform.localPosition += new Vector3(Mathf.Max(TSystem.Instance.m_TargetResolution.x, Screen.width), 0.0f, 0.0f);
                    m_FriendList.Add(m_Source);
                    m_FriendScriptList.Add(m_Source.GetComponent<TFriend>());
                    TFriend friend = m_Source.GetComponent<TFriend>();
                    if (friend != null)
                        friend.Initial(onlineList[i]);
                    continue;
                }

                GameObject cityobj = GameObject.Instantiate(m_Source.gameObject);
                TCoreTools.AddChild(m_Source.transform.parent, cityobj.transform);
                cityobj.transform.localPosition = m_Source.transform.localPosition + (i * m_Offset);
                UIWidget group = cityobj.GetComponent<UIWidget>();
                m_FriendList.Add(group);
                m_FriendScriptList.Add(group.GetComponent<TFriend>());
                TFriend baseFriend = group.GetComponent<TFriend>();
                if (baseFriend != null)
                    baseFriend.Initial(onlineList[i]);
            }

            for (int i = 0; i < TPlayer.Instance.PlayerData.m_FriendList.Count; ++i)
            {
                // Friends whose m_UseTime is later than their m_LoginTime are left out.
                if (TPlayer.Instance.PlayerData.m_FriendList[i].m_UseTime > TPlayer.Instance.PlayerData.m_FriendList[i].m_LoginTime)
                    continue;
                GameObject cityobj = GameObject.Instantiate(m_Source.gameObject);

                TCoreTools.AddChild(m_Source.transform.parent, cityobj.transform);
                // Row number is i plus the server list count, so skipped friends leave gaps; with
                // 3 server entries and local friend 0 skipped, friend 1 takes row 4 and row 3
                // stays empty.
                cityobj.transform.localPosition = m_Source.transform.localPosition + ((i + onlineList.Count) * m_Offset);
                UIWidget group = cityobj.GetComponent<UIWidget>();
                m_FriendList.Add(group);
                m_FriendScriptList.Add(group.GetComponent<TFriend>());
                TFriend baseFriend = group.GetComponent<TFriend>();
                if (baseFriend != null)
                {
                    TBattleFriend temp = new TBattleFriend();
                    if (temp == null)
                        continue;
                    // Copies the stored friend's fields into a TBattleFriend so the entry is
                    // initialized in the same form as server entries.
                    temp.m_FriendType = TPlayer.Instance.PlayerData.m_FriendList[i].m_FriendType;
                    temp.m_OfferRoleID = TPlayer.Instance.PlayerData.m_FriendList[i].m_RoleID;
                    temp.m_OfferRoleLV = TPlayer.Instance.PlayerData.m_FriendList[i].m_RoleLV;
                    temp.m_PlayerID = TPlayer.Instance.PlayerData.m_FriendList[i].m_PlayerID;
                    temp.m_PlayerName = TPlayer.Instance.PlayerData.m_FriendList[i].m_Name;
                    temp.m_Rank = TPlayer.Instance.PlayerData.m_FriendList[i].m_Rank;
                    baseFriend.Initial(temp);
                }
            }
        }
        else
        {
            List<TFriendDataCenter.TFriendData> friendList = TFriendDataCenter.Instance.GetFriendList();

            transform.parent.gameObject.SetActive(true);
            m_FriendList.Clear();
            m_FriendScriptList.Clear();

            // Same layout as the server branch, fed from the data center list.
            for (int i = 0; i < friendList.Count; ++i)
            {
                if (i == 0)
                {
                    m_Source.gameObject.SetActive(true);
                    m_Source.alpha = 1.0f;
                    m_Source.transform.localPosition += new Vector3(Mathf.Max(TSystem.Instance.m_TargetResolution.x, Screen.width), 0.0f, 0.0f);
                    m_FriendList.Add(m_Source);
                    m_FriendScriptList.Add(m_Source.GetComponent<TFriend>());
                    TFriend friend = m_Source.GetComponent<TFriend>();
                    if (friend != null)
                        friend.Initial(friendList[i]);
                    continue;
                }

                GameObject cityobj = GameObject.Instantiate(m_Source.gameObject);

                TCoreTools.AddChild(m_Source.transform.parent, cityobj.transform);
                cityobj.transform.localPosition = m_Source.transform.localPosition + (i * m_Offset);
                UIWidget group = cityobj.GetComponent<UIWidget>();
                m_FriendList.Add(group);
                m_FriendScriptList.Add(group.GetComponent<TFriend>());
                TFriend baseFriend = group.GetComponent<TFriend>();
                if (baseFriend != null)
                    baseFriend.Initial(friendList[i]);
            }

            for (int i = 0; i < TPlayer.Instance.PlayerData.m_FriendList.Count; ++i)
            {
                if (TPlayer.Instance.PlayerData.m_FriendList[i].m_UseTime > TPlayer.Instance.PlayerData.m_FriendList[i].m_LoginTime)
                    continue;
                GameObject cityobj = GameObject.Instantiate(m_Source.gameObject);

                TCoreTools.AddChild(m_Source.transform.parent, cityobj.transform);
                // Rows continue after the data center entries, with gaps for skipped local friends
                // as in the server branch.
                cityobj.transform.localPosition = m_Source.transform.localPosition + ((i + friendList.Count) * m_Offset);
                UIWidget group = cityobj.GetComponent<UIWidget>();
                m_FriendList.Add(group);
                m_FriendScriptList.Add(group.GetComponent<TFriend>());
                TFriend baseFriend = group.GetComponent<TFriend>();
                if (baseFriend != null)
                {
                    TBattleFriend temp = new TBattleFriend();
                    if (temp == null)
                        continue;
                    temp.m_FriendType = TPlayer.Instance.PlayerData.m_FriendList[i].m_FriendType;
                    temp.m_OfferRoleID = TPlayer.Instance.PlayerData.m_FriendList[i].m_RoleID;
                    temp.m_OfferRoleLV = TPlayer.Instance.PlayerData.m_FriendList[i].m_RoleLV;
                    temp.m_PlayerID = TPlayer.Instance.PlayerData.m_FriendList[i].m_PlayerID;
                    temp.m_PlayerName = TPlayer.Instance.PlayerData.m_FriendList[i].m_Name;
                    temp.m_Rank = TPlayer.Instance.PlayerData.m_FriendList[i].m_Rank;
                    baseFriend.Initial(temp);
                }
            }
        }
    }
    #endregion

    /// <summary>
    /// Rebuilds the list in place without tweens; it neither moves entries off-screen nor resets
    /// alpha, so they appear directly at their rows.
    /// </summary>
    public void Refresh()
    {
        if (m_FriendList.Count != 0)
        {
            for (int i = 0; i < m_FriendList.Count; ++i)
            {
                // Index 0 is deactivated, not destroyed, since it is normally the template itself.
                if (i == 0)
                {
                    m_FriendList[i].gameObject.SetActive(false);
                    continue;
                }
                GameObject.Destroy(m_FriendList[i].gameObject);
            }
            m_FriendList.Clear();
            m_FriendScriptList.Clear();
        }
      
        // NORMAL and HARD refresh the adventure UI's sort label; every other battle type refreshes
        // the event UI's.
        if ((TGlobal.s_BattleType == TGlobalEnum.BATTLE_TYPE.NORMAL) || (TGlobal.s_BattleType == TGlobalEnum.BATTLE_TYPE.HARD))
        {
            TAdventureUI.Instance.m_TopBaner.RefreshSortLabel();    //更新排序接鈕名稱與圖片
        }
        else
        {
            TEventUI.Instance.m_TopBaner.RefreshSortLabel();    //更新排序接鈕名稱與圖片
        }

        //訊息更新回來後要初始化ClipOffset
        m_Panel.transform.localPosition = Vector3.zero;
        m_Panel.clipOffset = Vector2.zero;

        // Prefers the sorted online list and falls back to the offline list; with both null, the
        // list stays empty.
        if (TSequenceAndFilter.s_OnlineFriendList != null)
        {
            if (TSequenceAndFilter.s_OnlineFriendList.Count == 0)
            {
                // An empty sorted list leaves the template hidden and nothing shown.
                m_Source.gameObject.SetActive(false);
                return;
            }

            for (int i = 0; i < TSequenceAndFilter.s_OnlineFriendList.Count; ++i)
            {
                if (i == 0)
                {
                    m_Source.gameObject.SetActive(true);
                    m_FriendList.Add(m_Source);
                    m_FriendScriptList.Add(m_Source.GetComponent<TFriend>());
                    TFriend friend = m_Source.GetComponent<TFriend>();
                    if (friend != null)
                        friend.Initial(TSequenceAndFilter.s_OnlineFriendList[i]);
                    continue;
                }

                GameObject cityobj = GameObject.Instantiate(m_Source.gameObject);
                TCoreTools.AddChild(m_Source.transform.parent, cityobj.transform);
                // Clones are placed from the template's current position plus i * m_Offset, with
                // no off-screen shift.
                cityobj.transform.localPosition = m_Source.transform.localPosition + (i * m_Offset);
                UIWidget group = cityobj.GetComponent<UIWidget>();
                m_FriendList.Add(group);
                m_FriendScriptList.Add(group.GetComponent<TFriend>());
                TFriend baseFriend = group.GetComponent<TFriend>();
                if (baseFriend != null)
                    baseFriend.Initial(TSequenceAndFilter.s_OnlineFriendList[i]);
            }
        }
        else if (TSequenceAndFilter.s_OfflineFriendList != null)
        {
            // The offline fallback is built the same way as the online list above.
            if (TSequenceAndFilter.s_OfflineFriendList.Count == 0)
            {
                m_Source.gameObject.SetActive(false);
                return;
            }

            for (int i = 0; i < TSequenceAndFilter.s_OfflineFriendList.Count; ++i)
            {
                if (i == 0)
                {
                    m_Source.gameObject.SetActive(true);
                    m_FriendList.Add(m_Source);
                    m_FriendScriptList.Add(m_Source.GetComponent<TFriend>());
                    TFriend friend = m_Source.GetComponent<TFriend>();
                    if (friend != null)
                        friend.Initial(TSequenceAndFilter.s_OfflineFriendList[i]);
                    continue;
                }

                GameObject cityobj = GameObject.Instantiate(m_Source.gameObject);
                TCoreTools.AddChild(m_Source.transform.parent, cityobj.transform);
                cityobj.transform.localPosition = m_Source.transform.localPosition + (i * m_Offset);
                UIWidget group = cityobj.GetComponent<UIWidget>();
                m_FriendList.Add(group);
                m_FriendScriptList.Add(group.GetComponent<TFriend>());
                TFriend baseFriend = group.GetComponent<TFriend>();
                if (baseFriend != null)
                    baseFriend.Initial(TSequenceAndFilter.s_OfflineFriendList[i]);
            }
        }
    }
}
