/*
 * Builds a list of story stages marked NEW, from the player's story-stage status and the role and
 * stage data centers. It reuses the template widget for the first entry and clones it for the
 * rest. FadeIn fills m_StoryStageItemList, and Resort turns it into m_StoryStageList with every
 * entry parked one screen width to the right. The next Update then slides the entries back in with
 * staggered delays and disables itself. FadeOut slides the entries right again, and FadeOutFinish
 * destroys the clones, hides the stage and runs the queued callback. Unlike the role stage, this
 * object is only deactivated, so it is reused by each FadeIn.
 */
using System.Collections.Generic;

using UnityEngine;

public class TEventStoryStage : MonoBehaviour
{
    /// <summary>
    /// With this many entries or fewer, the last entry ends the fade-in. With more, the entry at
    /// this index ends it and later entries move without delay.
    /// </summary>
    protected const int ITEM_FADE_TAIL = 8;

    public UIPanel m_Panel = null;
    public UIWidget m_Source = null;
    public Vector3 m_Offset = Vector3.zero;

    protected Vector3 m_SourcePos = Vector3.zero;

    protected List<UIWidget> m_StoryStageList = new List<UIWidget>();
    protected List<TEventStoryStageItem> m_StoryStageItemList = new List<TEventStoryStageItem>();

    protected bool m_IsReadyFadeIn = false;

    /// <summary>
    /// A horizontal shift of one target-resolution width. Entries wait at +m_Outpos, slide in by
    /// subtracting it, and slide out by adding it.
    /// </summary>
    protected Vector3 m_Outpos =Vector3.zero;

    protected event System.Action m_FadeOutCallBack;
    protected event System.Action m_FadeInCallBack;

    /// <summary>
    /// The template position is recorded before anything moves the template, and the stage stays
    /// inactive until FadeIn shows it.
    /// </summary>
    private void Awake()
    {
        m_SourcePos = m_Source.transform.localPosition;

        gameObject.SetActive(false);

        m_Outpos = new Vector3(TSystem.Instance.m_TargetResolution.x, 0, 0);

    }

    /// <summary>
    /// Resets the panel's scroll and clip offset so that each FadeIn starts unscrolled.
    /// </summary>
    private void OnDisable()
    {
        m_Panel.clipOffset = Vector2.zero;
        m_Panel.transform.localPosition = Vector3.zero;
    }

    private void OnDestroy()
    {
        m_StoryStageList.Clear();
        m_StoryStageList = null;
        m_StoryStageItemList.Clear();
        m_StoryStageItemList = null;

        m_FadeOutCallBack = null;
        m_FadeInCallBack = null;
    }

    private void Update()
    {
        // 做淡出淡入
        if (m_IsReadyFadeIn)
        {
            float _offsetTime = TGlobal.s_UISliderTime * 0.5f;

            if (m_StoryStageList.Count <= ITEM_FADE_TAIL)
            {
                for (int i = 0; i < m_StoryStageList.Count; i++)
                {
                    UIWidget _sprite_Item = m_StoryStageList[i];
                    _sprite_Item.alpha = 0;
                    // The tween targets are relative: the current position minus m_Outpos. Resort
                    // must therefore have parked the entry offscreen, or it would slide a screen
                    // width too far left.
                    if (i == m_StoryStageList.Count - 1)
                        TCoreTools.LocalPositionTo(_sprite_Item.transform, _sprite_Item.transform.localPosition - m_Outpos, TGlobal.s_UISliderTime, Holoville.HOTween.EaseType.EaseOutSine, i * _offsetTime, 1, true, FadeInFinish);
                    else
                        TCoreTools.LocalPositionTo(_sprite_Item.transform, _sprite_Item.transform.localPosition - m_Outpos, TGlobal.s_UISliderTime, Holoville.HOTween.EaseType.EaseOutSine, i * _offsetTime, 1, true);

                    TCoreTools.BlendingToOne(_sprite_Item, "alpha", TGlobal.s_UISliderTime, Holoville.HOTween.EaseType.EaseOutSine, i * _offsetTime, 1, true);
                }
            }
            else
            {
                for (int i = 0; i < m_StoryStageList.Count; i++)
                {
                    UIWidget _sprite_Item = m_StoryStageList[i];
                    _sprite_Item.alpha = 0;
                    // With more than eight entries, the ninth (index 8) carries FadeInFinish.
                    // Entries past it move with no delay, but their alpha still waits i × offset.
                    if (i == ITEM_FADE_TAIL)
                    {
                        TCoreTools.LocalPositionTo(_sprite_Item.transform, _sprite_Item.transform.localPosition - m_Outpos, TGlobal.s_UISliderTime, Holoville.HOTween.EaseType.EaseOutSine, i * _offsetTime, 1, true, FadeInFinish);
                    }
                    else if (i > ITEM_FADE_TAIL)
                    {
                        TCoreTools.LocalPositionTo(_sprite_Item.transform, _sprite_Item.transform.localPosition - m_Outpos, TGlobal.s_UISliderTime, Holoville.HOTween.EaseType.EaseOutSine, 0, 1, true);
                    }
                    else
                    {
                        TCoreTools.LocalPositionTo(_sprite_Item.transform, _sprite_Item.transform.localPosition - m_Outpos, TGlobal.s_UISliderTime, Holoville.HOTween.EaseType.EaseOutSine, i * _offsetTime, 1, true);
                    }

                    TCoreTools.BlendingToOne(_sprite_Item, "alpha", TGlobal.s_UISliderTime, Holoville.HOTween.EaseType.EaseOutSine, i * _offsetTime, 1, true);
                }
            }

            // Disabling the component stops Update until the next FadeIn sets enabled again.
            enabled = false;
            m_IsReadyFadeIn = false;
        }
    }

    public void FadeIn(System.Action iCallback)
    {
        // When a battle-friend sync is pending, its flag is removed and a synchronize request is
        // sent to the server.
        if (TCoreTools.Has(TGameManager.Instance.e_SynDataType, TGameManager.SYN_DATA_TYPE.BATTLE_FRIEND))
        {
            TGameManager.Instance.e_SynDataType = TCoreTools.Remove(TGameManager.Instance.e_SynDataType, TGameManager.SYN_DATA_TYPE.BATTLE_FRIEND);

            TConnectServer.Instance.SendAction(new Fenvelin.Network.T2048.TCSend_RequestSynchronizeBattleFriend());
        }

        gameObject.SetActive(true);
        m_Source.gameObject.SetActive(true);
        m_StoryStageList.Clear();
        m_StoryStageItemList.Clear();    

        TGlobal.s_SelectBuffStageData = null;
        TGlobal.s_SelectBuffStageInfo = null;
        
        // The first NEW stage reuses the template itself. The flag is cleared only when the
        // template has a TEventStoryStageItem, so otherwise the next stage tries the template
        // again.
        bool _isNew = true;
        int _index = 0;// 計算第幾個顯示的stage，用於load的偏移值

        foreach (KeyValuePair<string, TPlayerData.TStoryStageData> _kpv in TPlayer.Instance.PlayerData.m_StoryStageStatusData)
        {
            TRoleDataCenter.TRoleData _roleData = TRoleDataCenter.Instance.GetData(_kpv.Key);

            // Roles that have no role data are skipped for both stages.
            if (_roleData == null)
                continue;

            // Stage 1
            if (_kpv.Value.m_Stage1Status == TGlobalEnum.STAGE_STATUS.NEW)
            {
                TStageDataCenter.TStageData _stageData = TStageDataCenter.Instance.GetData(_roleData.SkillOnStage1.ToString());
                if (_stageData != null)
                {
                    if (_isNew)
                    {
                        m_Source.alpha = 1;
                        m_Source.transform.localPosition = m_SourcePos + m_Outpos;
                        TEventStoryStageItem _eventStoryStageItem = m_Source.GetComponent<TEventStoryStageItem>();
                        if (_eventStoryStageItem != null)
                        {
                            _eventStoryStageItem.Initial(_kpv.Value, _stageData, _kpv.Value.m_Stage1Status, TGlobalEnum.STORY_STAGE_TYPE.STAGE_1);
                            m_StoryStageItemList.Add(_eventStoryStageItem);
                            _index++;
                            _isNew = false;
                        }
                    }
                    else
                    {
                        // Clones share the template's parent. The position set here is replaced by
                        // Resort.
                        GameObject _item = (GameObject)Instantiate(m_Source.gameObject);
                        TCoreTools.AddChild(m_Source.transform.parent, _item.transform);
                        _item.transform.localPosition = m_Source.transform.localPosition + _index * m_Offset;
                        UIWidget _sprite = _item.GetComponent<UIWidget>();
                        TEventStoryStageItem _eventStoryStageItem = _sprite.GetComponent<TEventStoryStageItem>();
                        if (_eventStoryStageItem != null)
                        {
                            _eventStoryStageItem.Initial(_kpv.Value, _stageData, _kpv.Value.m_Stage1Status, TGlobalEnum.STORY_STAGE_TYPE.STAGE_1);
                            m_StoryStageItemList.Add(_eventStoryStageItem);
                            _index++;
                        }
                    }
                }
            }

            // Stage 2
            if (_kpv.Value.m_Stage2Status == TGlobalEnum.STAGE_STATUS.NEW)
            {
                TStageDataCenter.TStageData _stageData = TStageDataCenter.Instance.GetData(_roleData.SkillOnStage2.ToString());
                if (_stageData != null)
                {
                    if (_isNew)
                    {
                        m_Source.alpha = 1;
                        m_Source.transform.localPosition = m_SourcePos + m_Outpos;
                        TEventStoryStageItem _eventStoryStageItem = m_Source.GetComponent<TEventStoryStageItem>();
                        if (_eventStoryStageItem != null)
                        {
                            _eventStoryStageItem.Initial(_kpv.Value, _stageData, _kpv.Value.m_Stage2Status, TGlobalEnum.STORY_STAGE_TYPE.STAGE_2);
                            m_StoryStageItemList.Add(_eventStoryStageItem);
                            _index++;
                            _isNew = false;
                        }
                    }
                    else
                    {
                        GameObject _item = (GameObject)Instantiate(m_Source.gameObject);
                        TCoreTools.AddChild(m_Source.transform.parent, _item.transform);
                        _item.transform.localPosition = m_Source.transform.localPosition + _index * m_Offset;
                        UIWidget _sprite = _item.GetComponent<UIWidget>();
                        TEventStoryStageItem _eventStoryStageItem = _sprite.GetComponent<TEventStoryStageItem>();
                        if (_eventStoryStageItem != null)
                        {
                            _eventStoryStageItem.Initial(_kpv.Value, _stageData, _kpv.Value.m_Stage2Status, TGlobalEnum.STORY_STAGE_TYPE.STAGE_2);
                            m_StoryStageItemList.Add(_eventStoryStageItem);
                            _index++;
                        }
                    }
                }
            }
        }

        // With no NEW stage, hide the template and finish at once.
        if (m_StoryStageItemList.Count == 0)
        {
            m_Source.gameObject.SetActive(false);
            if (iCallback != null)
                m_FadeInCallBack += iCallback;
            // FadeInFinish invokes the queued callback immediately and calls DisableMask.
            FadeInFinish();
            return;
        }

        m_IsReadyFadeIn = true;
        enabled = true;

        // Resort fills m_StoryStageList, which was emptied above, from the items. The next Update
        // animates that list, so without this call nothing would fade in.
        Resort();

        if (iCallback != null)
            m_FadeInCallBack += iCallback;
    }

    /// <summary>
    /// Runs the queued callbacks once, clears them, and releases the main menu mask.
    /// </summary>
    public void FadeInFinish()
    {
        if (m_FadeInCallBack != null)
        {
            m_FadeInCallBack();
            m_FadeInCallBack = null;
        }

        TMainMenuUI.Instance.DisableMask();
    }

    public void FadeOut(System.Action iCallback)
    {
        // With no entries, teardown happens synchronously, and the callback is called directly
        // after it instead of being queued.
        if (m_StoryStageList.Count == 0)
        {
            FadeOutFinish();

            if (iCallback != null)
                iCallback();

            return;
        }
        float _offsetTime = TGlobal.s_UISliderTime * 0.5f;

        // find out max visible
        int _maxVisible = -1;
        for (int i = 0; i < m_StoryStageList.Count; i++)
        {
            UIWidget _sprite_Item = m_StoryStageList[i];
            // Only the index of the last panel-visible entry is kept. It ends last and carries
            // FadeOutFinish. If none is visible it stays -1.
            if (m_Panel.IsVisible(_sprite_Item))
            {
                _maxVisible = i;
            }
        }

        // This counts only visible entries, so the stagger skips entries that are clipped out.
        int _showSeq = 0;
        for (int i = 0; i < m_StoryStageList.Count; i++)
        {
            UIWidget _sprite_Item = m_StoryStageList[i];
            if (m_Panel.IsVisible(_sprite_Item))
            {
                if (i == _maxVisible)
                    TCoreTools.BlendingToZero(_sprite_Item, "alpha", TGlobal.s_UISliderTime, Holoville.HOTween.EaseType.EaseOutSine, _showSeq * _offsetTime, 1, true, FadeOutFinish);
                else
                    TCoreTools.BlendingToZero(_sprite_Item, "alpha", TGlobal.s_UISliderTime, Holoville.HOTween.EaseType.EaseOutSine, _showSeq * _offsetTime, 1, true);

                // The entry slides right by m_Outpos, back to where Resort parked it before the
                // fade-in.
                TCoreTools.LocalPositionTo(_sprite_Item.transform, _sprite_Item.transform.localPosition + m_Outpos, TGlobal.s_UISliderTime, Holoville.HOTween.EaseType.EaseOutSine, _showSeq * _offsetTime, 1, true);
                _showSeq++;
            }
            else
            {
                // Clipped entries fade with no delay. If no entry is visible, the last one carries
                // FadeOutFinish so that the stage still closes.
                TCoreTools.BlendingToZero(_sprite_Item, "alpha", TGlobal.s_UISliderTime, Holoville.HOTween.EaseType.EaseOutSine, 0, 1, true, (_maxVisible < 0 && i == m_StoryStageList.Count - 1) ? new Holoville.HOTween.Core.TweenDelegate.TweenCallback(FadeOutFinish) : null);
            }
        }

        if (iCallback != null)
            m_FadeOutCallBack += iCallback;
    }

    /// <summary>
    /// Destroys every entry except the template, which is kept for the next FadeIn. Both lists are
    /// emptied and the stage is deactivated before the queued callback runs.
    /// </summary>
    public void FadeOutFinish()
    {
        for (int i = 0; i < m_StoryStageList.Count; i++)
        {
            if (m_StoryStageList[i] == m_Source)
                continue;

            Destroy(m_StoryStageList[i].gameObject);
        }

        m_StoryStageList.Clear();
        m_StoryStageItemList.Clear();

        gameObject.SetActive(false);

        if (m_FadeOutCallBack != null)
        {
            m_FadeOutCallBack();
            m_FadeOutCallBack = null;
        }
    }

    /// <summary>
    /// Rebuilds m_StoryStageList in item order, placing item i at m_SourcePos + i * m_Offset +
    /// m_Outpos.
    /// </summary>
    public void Resort()
    {
        List<TEventStoryStageItem> _item = new List<TEventStoryStageItem>();
        List<TEventStoryStageItem> _item2 = new List<TEventStoryStageItem>();

        foreach (TEventStoryStageItem _tItem in m_StoryStageItemList)
            _item.Add(_tItem);

        m_StoryStageList.Clear();

        for (int i = 0; i < _item.Count; i++)
        {
            if (i == 0)
            {
                _item[i].transform.localPosition = m_SourcePos + m_Outpos;
            }
            else
            {
                // For example, with an m_Offset of (0,-120,0) and an m_Outpos of (1280,0,0), item
                // 2 waits at m_SourcePos + (1280,-240,0), and Update later slides it to
                // m_SourcePos + (0,-240,0).
                _item[i].transform.localPosition = m_SourcePos + i * m_Offset + m_Outpos;
            }
            // Each item's m_Root widget is what Update, FadeOut and FadeOutFinish operate on.
            m_StoryStageList.Add(_item[i].m_Root);
        }

        for (int i = 0; i < _item2.Count; i++)
        {
            _item2[i].transform.localPosition = m_SourcePos + (_item.Count + i) * m_Offset + m_Outpos;
            m_StoryStageList.Add(_item2[i].m_Root);
        }

        _item.Clear();
        _item = null;

        _item2.Clear();
        _item2 = null;
    }
}
