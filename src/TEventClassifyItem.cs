/*
 * One entry in the activity list. Initial checks an activity and one of its XML stage groups
 * against the stage data and the player's saved progress, then shows the group name, type, boss
 * portrait and a live countdown, and looks for a running stage buff aimed at that group. A click
 * publishes the activity, the group index and the buff through static and TGlobal fields that the
 * stage list reads next. Two coroutines refresh the activity and buff countdowns once a second,
 * and Update drops the entry from its group once the activity ends.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

public class TEventClassifyItem : MonoBehaviour
{
    #region FIELD
    #region STATIC
    /// <summary>
    /// Selection shared with the stage list; Initial resets it to null and 0, and OnClick sets it
    /// from the clicked entry.
    /// </summary>
    public static TActivityInfo s_SelectActivity;
    public static int s_SelectXMLIndex;
    #endregion STATIC

    public UIWidget m_Root;
    public UISprite m_Background;
    public UISprite m_BossFrame;
    public UISprite m_BossHead;
    public UILabel m_Status;
    public UILabel m_ClassifyName;
    public UILabel m_TypeName;
    public UILabel m_Time;
    public TEventActivityClassify m_Group;

    public GameObject m_EventRoot;
    public UILabel m_EventDesc;
    public UILabel m_EventTime;

    protected TActivityInfo m_ActivityInfo;
    protected int m_XMLIndex;
    protected DateTime m_ActivityDateTo;

    protected TBuffStageDataCenter.TBuffStageData m_BuffStageData;
    protected TBuffInfo m_BuffInfo;
    protected DateTime m_BuffDateTo;
    #endregion FIELD

    #region MONO
    private void Awake()
    {
        m_Status.gameObject.SetActive(false);
    }

    private void OnDisable()
    {
        StopAllCoroutines();
    }

    private void OnDestroy()
    {
        m_ActivityInfo = null;
        StopAllCoroutines();
    }

    /// <summary>
    /// Once a nonzero end date has passed, the entry removes itself from m_Group; setting enabled
    /// to false also triggers OnDisable, which stops both countdown coroutines.
    /// </summary>
    private void Update()
    {
        if (m_ActivityInfo != null)
        {
            long _Now = TTools.GetNowTimeTick();
            if (m_ActivityInfo.to_date != 0 && _Now > m_ActivityDateTo.Ticks)
            {
                m_Group.Remove(this);
                m_Time.text = "-";
                enabled = false;
            }
        }
    }
    #endregion MONO

    #region FUNCTION
    /// <summary>
    /// Returns false and leaves the entry unchanged when any link is missing: the activity, its
    /// xml_id list, an in-range index, the stage list for that group, or the player's stage list
    /// for it. The boss comes from the player's last stage record, looked up by its serial number,
    /// so that list must not be empty.
    /// </summary>
    public bool Initial(TActivityInfo iActivityInfo, int iXMLIndex)
    {
        if (iActivityInfo == null)
        {
            TDebug.Warning("No TActivityInfo");
            return false;
        }

        if (iActivityInfo.xml_id == null)
        {
            TDebug.Warning("No xml id list");
            return false;
        }

        if (iXMLIndex < 0 || iXMLIndex >= iActivityInfo.xml_id.Count)
        {
            TDebug.Warning("Index error");
            return false;
        }

        List<TSpecialStageDataCenter.TStageData> _StageList = TSpecialStageDataCenter.Instance.GetIslandStage(iActivityInfo.xml_id[iXMLIndex].id);
        if (_StageList == null)
        {
            TDebug.Warning("No _StageList : " + iActivityInfo.xml_id[iXMLIndex].id);
            return false;
        }

        if (!TPlayer.Instance.PlayerData.m_ActivityStageStatusData.ContainsKey(iActivityInfo.xml_id[iXMLIndex].id))
        {
            TDebug.Warning("No Activity ID : " + iActivityInfo.xml_id[iXMLIndex].id);
            return false;
        }

        List<TPlayerData.TStageData> _StageListInPlayer = TPlayer.Instance.PlayerData.m_ActivityStageStatusData[iActivityInfo.xml_id[iXMLIndex].id];
        if (_StageListInPlayer == null)
        {
            TDebug.Warning("No _StageListInPlayer");
            return false;
        }

        TSpecialStageDataCenter.TStageData _StageData = TSpecialStageDataCenter.Instance.GetData(_StageListInPlayer[_StageListInPlayer.Count - 1].m_SerialNumber.ToString());
        if (_StageData == null)
        {
            TDebug.Warning("No _StageData");
            return false;
        }

        m_ActivityInfo = iActivityInfo;
        m_XMLIndex = iXMLIndex;

        // Name and type come from the group's first stage; for example, StageType 2 looks up
        // "StageType_2".
        m_ClassifyName.text = TLocalizationSystem.Instance.GetText(_StageList[0].IslandID);
        m_TypeName.text = TLocalizationSystem.Instance.GetText("StageType_" + _StageList[0].StageType.ToString());

        string _BossId = _StageData.BossId;
        TRoleDataCenter.TRoleData _RoleData = TRoleDataCenter.Instance.GetData(_BossId);
        if (_RoleData != null)
        {
            var _HeadAtlas = TGameInitial.GetHeadAtlas(_RoleData.Rare);
            if (_HeadAtlas != null)
            {
                m_BossHead.atlas = _HeadAtlas;
            }
            m_BossHead.spriteName = _RoleData.DataID;
            m_BossFrame.spriteName = TTools.AttributeToFrameSpriteName(_RoleData.Property1);
        }

        // A to_date of 0 means no end and shows "-"; otherwise the remaining time shows its two
        // largest units, so 1 day 5 hours gives "1d-5h" and 90 minutes gives "1h-30m".
        if (iActivityInfo.to_date == 0)
        {
            m_Time.text = "-";
        }
        else
        {
            m_ActivityDateTo = TCoreTools.PHPTimeToCSharpTime(iActivityInfo.to_date, TSystem.Instance.m_TimeZone);
            TimeSpan _TimeSpan = new TimeSpan(m_ActivityDateTo.Ticks - TTools.GetNowTimeTick());
            if (_TimeSpan.Days > 0)
            {
                m_Time.text = _TimeSpan.Days.ToString() + "d-" + _TimeSpan.Hours.ToString() + "h";
            }
            else if (_TimeSpan.Hours > 0)
            {
                m_Time.text = _TimeSpan.Hours.ToString() + "h-" + _TimeSpan.Minutes.ToString() + "m";
            }
            else
            {
                m_Time.text = _TimeSpan.Minutes.ToString() + "m-" + _TimeSpan.Seconds.ToString() + "s";
            }
        }

        // StageType 1 picks the character-level background; every other type uses the event
        // background.
        if (_StageList[0].StageType == 1)
        {
            m_Background.spriteName = "bg_CharacterLevelList";
        }
        else
        {
            m_Background.spriteName = "bg_EventLevelList";
        }

        // StartCoroutine runs the first pass at once, so the label is rewritten in the D:H:M form
        // within this same call.
        StartCoroutine(RefreshTimeLabel());


        // Each successful Initial clears the static selection until an entry is clicked.
        s_SelectActivity = null;
        s_SelectXMLIndex = 0;

        // The buff fields are cleared before CheckBuff, so an entry without a matching buff hands
        // null buffs to TGlobal on click.
        m_EventRoot.SetActive(false);
        m_BuffInfo = null;
        m_BuffStageData = null;
        CheckBuff();

        return true;
    }

    /// <summary>
    /// The buff fields may be null; TEventActivityStageItem scales stamina only when
    /// s_SelectBuffStageData is set.
    /// </summary>
    void OnClick()
    {
        if (TEventUI.Instance == null)
            return;

        TAudioManager.Instance.PlaySound(TGlobalEnum.SE_TYPE.SE01003.ToString());

        s_SelectActivity = m_ActivityInfo;
        s_SelectXMLIndex = m_XMLIndex;

        TGlobal.s_SelectBuffStageInfo = m_BuffInfo;
        TGlobal.s_SelectBuffStageData = m_BuffStageData;

        TEventUI.Instance.ToActivityStage();
    }

    /// <summary>
    /// Loops until the coroutines are stopped. A passed date shows "-"; otherwise the three largest
    /// units are shown, so 1 day 5 hours 30 minutes gives "1D:5H:30M" and 30 minutes 10 seconds
    /// gives "30M:10S".
    /// </summary>
    IEnumerator RefreshTimeLabel()
    {
        while (true)
        {
            if (m_ActivityInfo.to_date == 0)
            {
                m_Time.text = "-";
            }
            else
            {
                long _Now = TTools.GetNowTimeTick();
                if (_Now > m_ActivityDateTo.Ticks)
                {
                    m_Time.text = "-";
                }
                else
                {
                    var _TimeSpan = new TimeSpan(m_ActivityDateTo.Ticks - _Now);
                    if (_TimeSpan.Days > 0)
                    {
                        m_Time.text = _TimeSpan.Days.ToString() + "D:" + _TimeSpan.Hours.ToString() + "H:" + _TimeSpan.Minutes.ToString() + "M";
                    }
                    else if (_TimeSpan.Hours > 0)
                    {
                        m_Time.text = _TimeSpan.Hours.ToString() + "H:" + _TimeSpan.Minutes.ToString() + "M:" + _TimeSpan.Seconds.ToString() + "S";
                    }
                    else
                    {
                        m_Time.text = _TimeSpan.Minutes.ToString() + "M:" + _TimeSpan.Seconds.ToString() + "S";
                    }
                }
            }
            yield return new WaitForSeconds(1.0f);
        }
    }

    /// <summary>
    /// Each buff that is inside its time window, or has no end date, is checked one buff ID at a
    /// time; a stage buff of target 3 whose TargetParameter equals this entry's XML group ID is
    /// enabled, and a later match overwrites an earlier one.
    /// </summary>
    protected void CheckBuff()
    {
        var _BuffList = TBOManager.Instance.GetBuff();
        if (_BuffList != null)
        {
            foreach (var _Item in _BuffList)
            {
                // 不在時間內
                if (_Item.m_To_date != 0 && !TTools.IsTimeOK(_Item.m_From_date, _Item.m_To_date, TSystem.Instance.m_TimeZone))
                    continue;

                foreach (var _BuffIDItem in _Item.m_Buff_id)
                {
                    var _BuffStageItem = TBuffStageDataCenter.Instance.GetData(_BuffIDItem.m_ID);
                    if (_BuffStageItem == null)
                        continue;

                    // 不是活動關卡
                    if (_BuffStageItem.Target != 3)
                        continue;

                    if (m_ActivityInfo.xml_id[m_XMLIndex].id.Equals(_BuffStageItem.TargetParameter))
                    {
                        EnableBuff(_Item, _BuffStageItem);
                    }
                }
            }
        }
    }

    protected void EnableBuff(TBuffInfo iBuffInfo, TBuffStageDataCenter.TBuffStageData iBuffData)
    {
        m_EventRoot.SetActive(true);
        m_EventDesc.text = TLocalizationSystem.Instance.GetText(iBuffData.BuffID);
        m_BuffInfo = iBuffInfo;
        m_BuffStageData = iBuffData;

        if (m_BuffInfo.m_To_date == 0)
        {
            m_EventTime.text = "-";
        }
        else
        {
            // A buff with an end date gets its own countdown; without one the label just shows
            // "-".
            m_BuffDateTo = TCoreTools.PHPTimeToCSharpTime(m_BuffInfo.m_To_date, TSystem.Instance.m_TimeZone);
            StartCoroutine(RefreshBuffTimeLabel());
        }
    }

    /// <summary>
    /// A buff already past its end hides the buff overlay and stops. Otherwise the label shows only
    /// the largest nonzero unit each second, so 2 days 3 hours gives "2D" and 45 seconds gives
    /// "45S".
    /// </summary>
    IEnumerator RefreshBuffTimeLabel()
    {
        if (m_BuffInfo == null)
            yield break;

        long _Now = TTools.GetNowTimeTick();
        if (_Now > m_BuffDateTo.Ticks)
        {
            m_EventTime.text = "-";
            m_EventRoot.SetActive(false);
            yield break;
        }

        while (true)
        {
            _Now = TTools.GetNowTimeTick();
            if (m_BuffInfo.m_To_date == 0)
            {
                m_EventTime.text = "-";
            }
            else
            {
                if (_Now > m_BuffDateTo.Ticks)
                {
                    m_EventTime.text = "-";
                }
                else
                {
                    var _TimeSpan = new TimeSpan(m_BuffDateTo.Ticks - _Now);
                    if (_TimeSpan.Days > 0)
                    {
                        m_EventTime.text = _TimeSpan.Days.ToString() + "D";
                    }
                    else if (_TimeSpan.Hours > 0)
                    {
                        m_EventTime.text =  _TimeSpan.Hours.ToString() + "H";
                    }
                    else if (_TimeSpan.Minutes > 0)
                    {
                        m_EventTime.text = _TimeSpan.Minutes.ToString() + "M";
                    }
                    else
                    {
                        m_EventTime.text = _TimeSpan.Seconds.ToString() + "S";
                    }
                }
            }

            yield return new WaitForSeconds(1.0f);
        }
    }
    #endregion FUNCTION
}
