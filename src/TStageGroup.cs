/*
 * Builds and animates the stage card list for the island selected in TGlobal. FadeIn reads the
 * player's stage records for that island in normal or hard mode, reuses m_Source for the first
 * card and clones it for the rest. Resort then orders the cards and places them one screen width
 * to the right, and the next Update slides them in with staggered tweens. FadeOut slides the
 * visible cards back out, and FadeOutFinish destroys the clones, hides the parent and runs the
 * caller's callback. Each fade's callback is held in an event that the matching Finish method
 * fires once, when the carrying tween ends.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Holoville.HOTween;

public class TStageGroup : MonoBehaviour
{
    /// <summary>
    /// Index past which the fade-in slide is no longer staggered; cards after it move together, and
    /// the card at this index carries the finish callback.
    /// </summary>
    protected const int ITEM_FADE_TAIL = 13;
    
    public UIPanel m_Panel = null;
    public UIWidget m_Source = null;
    /// <summary>
    /// Step between cards: card i sits at the source position plus i times this offset.
    /// </summary>
    public Vector3 m_Offset = Vector3.zero;
    /// <summary>
    /// The source card's layout position, taken in Awake; every layout is computed from it rather
    /// than from the current, tweened position.
    /// </summary>
    protected Vector3 m_SourcePos = Vector3.zero;
    /// <summary>
    /// Set by FadeIn; Update acts on it on the next frame and then clears it.
    /// </summary>
    protected bool m_IsReadyFadeIn = false;
    /// <summary>
    /// One target-resolution width along x. Cards are placed this far to the right, slide in by
    /// subtracting it and slide out by adding it.
    /// </summary>
    protected Vector3 m_Outpos = Vector3.zero;
    public UIDragScrollView m_Drag = null;

    /// <summary>
    /// Root widgets of the laid-out cards in display order, filled by Resort; these are the widgets
    /// the tweens animate.
    /// </summary>
    protected List<UIWidget> m_StageList = new List<UIWidget>();
    /// <summary>
    /// Initialized cards in creation order, used as the input to Resort.
    /// </summary>
    protected List<TStage> m_StageItemList = new List<TStage>();

    protected event Action m_FadeOutCallBack;
    protected event Action m_FadeInCallBack;

    private void Awake()
    {
        m_SourcePos = m_Source.transform.localPosition;
        // The list's parent starts hidden; FadeIn shows it and FadeOutFinish hides it again.
        this.transform.parent.gameObject.SetActive(false);

        m_Outpos = new Vector3(TSystem.Instance.m_TargetResolution.x, 0);
    }

    private void OnDisable()
    {
        // Resets the panel's scroll so the list opens at its start next time.
        m_Panel.clipOffset = Vector2.zero;
        m_Panel.transform.localPosition = Vector3.zero;
    }

    private void OnDestroy()
    {
        m_StageList.Clear();
        m_StageList = null;
        m_StageItemList.Clear();
        m_StageItemList = null;
        m_FadeOutCallBack = null;
        m_FadeInCallBack = null;
    }

    private void Update()
    {
        if (m_IsReadyFadeIn)
        {
            // The stagger step is half the slide time: with s_UISliderTime 0.4, card 3 waits 0.6
            // seconds.
            float _Unit = TGlobal.s_UISliderTime * 0.5f;
            // With up to ITEM_FADE_TAIL cards, every card is staggered and the last one carries
            // FadeInFinish.
            if (m_StageList.Count <= ITEM_FADE_TAIL)
            {
                for (int i = 0; i < m_StageList.Count; ++i)
                {
                    UIWidget _iWidget = m_StageList[i];
                    // Alpha is set to 0 before the tweens so each card blends in from invisible.
                    _iWidget.alpha = 0;
                    // Fade
                    if (i == m_StageList.Count - 1)
                    {
                        _iWidget.transform.LocalPositionTo(_iWidget.transform.localPosition - m_Outpos, TGlobal.s_UISliderTime, EaseType.EaseOutSine, i * _Unit, 1, true, FadeInFinish);
                    }
                    else
                    {
                        _iWidget.transform.LocalPositionTo(_iWidget.transform.localPosition - m_Outpos, TGlobal.s_UISliderTime, EaseType.EaseOutSine, i * _Unit);
                    }
                    _iWidget.BlendingToOne("alpha", TGlobal.s_UISliderTime, EaseType.EaseOutSine, i * _Unit);
                }
            }
            else
            {
                // Fade with the animation.
                for (int i = 0; i < m_StageList.Count; ++i)
                {
                    UIWidget _iWidget = m_StageList[i];
                    _iWidget.alpha = 0;
                    // Fade
                    if (i == ITEM_FADE_TAIL)
                    {
                        // With more cards, the card at ITEM_FADE_TAIL carries FadeInFinish, so the
                        // callback fires without waiting for later cards.
                        _iWidget.transform.LocalPositionTo(_iWidget.transform.localPosition - m_Outpos, TGlobal.s_UISliderTime, EaseType.EaseOutSine, i * _Unit, 1, true, FadeInFinish);
                    }
                    else if (i > ITEM_FADE_TAIL)
                    {
                         // Cards past ITEM_FADE_TAIL slide with no wait, while their alpha blend
                         // keeps the i * _Unit stagger.
                         _iWidget.transform.LocalPositionTo(_iWidget.transform.localPosition - m_Outpos, TGlobal.s_UISliderTime, EaseType.EaseOutSine, 0);
                    }
                    else
                    {
                        _iWidget.transform.LocalPositionTo(_iWidget.transform.localPosition - m_Outpos, TGlobal.s_UISliderTime, EaseType.EaseOutSine, i * _Unit);
                    }
                    _iWidget.BlendingToOne("alpha", TGlobal.s_UISliderTime, EaseType.EaseOutSine, i * _Unit);
                }
            }

            // Disabling the component stops Update, so the animation starts once per FadeIn.
            this.enabled = false;
            m_IsReadyFadeIn = false;
        }
    }

    /// <summary>
    /// iCallback runs once the fade-in has finished, or at once when there is no record or no stage
    /// list.
    /// </summary>
    public void FadeIn(Action iCallback)
    {
        // Dragging stays off until the tutorial is finished.
        if (TPlayer.Instance.PlayerData.m_ToturialType != TGlobalEnum.TUTORIAL_TYPE.FINISH)
        {
            m_Drag.enabled = false;
        }

        // Clears a pending battle-friend sync flag and sends a synchronize request.
        if (TGameManager.Instance.e_SynDataType.Has(TGameManager.SYN_DATA_TYPE.BATTLE_FRIEND))
        {
            // Battale friend is changing.
            TGameManager.Instance.e_SynDataType = TGameManager.Instance.e_SynDataType.Remove(TGameManager.SYN_DATA_TYPE.BATTLE_FRIEND);
			TConnectServer.Instance.SendAction(new Fenvelin.Network.T2048.TCSend_RequestSynchronizeBattleFriend());
        }

        List<TStageDataCenter.TStageData> _StageDataList = null;
        if (TGlobal.s_BattleType == TGlobalEnum.BATTLE_TYPE.HARD)
        {
            // When there is no record for the island, the callback runs at once and the list stays
            // hidden.
            if (TPlayer.Instance.PlayerData.m_HardStageStatusData.ContainsKey(TGlobal.s_SelectIslandID) == false)
            {
                if (iCallback != null)
                {
                    iCallback();
                }
                return;
            }
            _StageDataList = THardStageDataCenter.Instance.GetIslandStage(TGlobal.s_SelectIslandID);
        }
        else
        {
            if (TPlayer.Instance.PlayerData.m_StageStatusData.ContainsKey(TGlobal.s_SelectIslandID) == false)
            {
                if (iCallback != null)
                {
                    iCallback();
                }
                return;
            }
            _StageDataList = TStageDataCenter.Instance.GetIslandStage(TGlobal.s_SelectIslandID);
        }

        if (_StageDataList == null)
        {
            if (iCallback != null)
            {
                iCallback();
            }
            return;
        }

        if (TPlayer.Instance.PlayerData.m_ToturialType == TGlobalEnum.TUTORIAL_TYPE.TUTORIAL_2 &&
            TTutorial2.Instance != null)
        {
            // During tutorial 2, dragging on the source card is turned off as well.
            UIDragScrollView _iDrag = m_Source.GetComponent<UIDragScrollView>();
            _iDrag.enabled = false;
        } 

        this.transform.parent.gameObject.SetActive(true);

        m_StageList.Clear();
        m_StageItemList.Clear();

        // Get the Player stage data.
        List<TPlayerData.TStageData> _PlayerStageDataList = null;

        if (TGlobal.s_BattleType == TGlobalEnum.BATTLE_TYPE.HARD)
        {
            _PlayerStageDataList = TPlayer.Instance.PlayerData.m_HardStageStatusData[TGlobal.s_SelectIslandID];
        }
        else
        {
            _PlayerStageDataList = TPlayer.Instance.PlayerData.m_StageStatusData[TGlobal.s_SelectIslandID];
        }

        // Player stage buff reset.
        TGlobal.s_SelectBuffStageData = null;
        // Clears the buff selection; clicking a card sets it again.
        TGlobal.s_SelectBuffStageInfo = null;

        bool _FirstSetup = true;
        // Once the tutorial is finished, island I001 in normal mode leaves out records with a
        // serial number below 3.
        for (int i = 0; i < _PlayerStageDataList.Count; i++)
        {
            // Check the tutorial.
            if (TPlayer.Instance.PlayerData.m_ToturialType == TGlobalEnum.TUTORIAL_TYPE.FINISH &&
                TGlobal.s_BattleType != TGlobalEnum.BATTLE_TYPE.HARD &&
                TGlobal.s_SelectIslandID.Equals(TGlobalEnum.ISLAND_TYPE.I001.ToString()) &&
                _PlayerStageDataList[i].m_SerialNumber < 3)
            {
                // Don't make the 1-1 and 1-2 stage.
                continue;
            }

            // The first kept record reuses m_Source itself, which is why FadeOutFinish does not
            // destroy it; each later record gets a clone. Records are matched to definitions by
            // StageNumber equal to m_SerialNumber, and a record with no match gets no card.
            if (_FirstSetup)
            {
                m_Source.alpha = 1;
                m_Source.transform.localPosition = m_SourcePos + m_Outpos;
                TStage _Item = m_Source.GetComponent<TStage>();
                if (_Item != null)
                {
                    foreach (TStageDataCenter.TStageData _iStageData in _StageDataList)
                    {
                        if (_iStageData.StageNumber == _PlayerStageDataList[i].m_SerialNumber)
                        {
                            _Item.Initial(_iStageData, _PlayerStageDataList[i]);
                            m_StageItemList.Add(_Item);
                            break;
                        }
                    }
                }
                _FirstSetup = false;
            }
            else
            {
                GameObject _ItemNew = GameObject.Instantiate(m_Source.gameObject) as GameObject;
                m_Source.transform.parent.AddChild(_ItemNew.transform);
                // Resort replaces this position.
                _ItemNew.transform.localPosition = m_Source.transform.localPosition
                                                 + (float)i * m_Offset;
                UIWidget _iWidget = _ItemNew.GetComponent<UIWidget>();
                TStage _iStage = _iWidget.GetComponent<TStage>();
                if (_iStage != null)
                {
                    foreach (TStageDataCenter.TStageData _iStageData in _StageDataList)
                    {
                        if (_iStageData.StageNumber == _PlayerStageDataList[i].m_SerialNumber)
                        {
                            _iStage.Initial(_iStageData, _PlayerStageDataList[i]);
                            m_StageItemList.Add(_iStage);
                            break;
                        }
                    }
                }
            }
        }

        // The fade starts on the next Update, after Resort has placed the cards.
        m_IsReadyFadeIn = true;
        this.enabled = true;
        Resort();

        if (iCallback != null)
        {
            // This is invoked and cleared by FadeInFinish when the carrying tween completes. With
            // no cards, FadeInFinish is called here at once.
            m_FadeInCallBack += iCallback;
        }
        if (m_StageList.Count == 0)
        {
            FadeInFinish();
        }
    }

	public void FadeInFinish()
	{
		// The event is invoked once and then cleared, so a later call does nothing.
		if (m_FadeInCallBack != null)
		{
			m_FadeInCallBack();
			m_FadeInCallBack = null;
		}
	}

    /// <summary>
    /// iCallback runs after the carrying tween calls FadeOutFinish, or at once when there are no
    /// cards.
    /// </summary>
    public void FadeOut(Action iCallback)
    {
        if (m_StageList.Count == 0)
        {
            if (iCallback != null)
            {
                iCallback();
            }
            return;
        }

        float _Unit = TGlobal.s_UISliderTime * 0.5f;
        int _MaxLimit = -1;
        // Finds the last card currently inside the panel's view. That card gets the longest delay
        // and carries the finish callback; with none in view, the last card's fade carries it.
        for (int i = 0; i < m_StageList.Count; ++i)
        {
            UIWidget _iWidget = m_StageList[i];
            if (m_Panel.IsVisible(_iWidget))
            {
                _MaxLimit = i;
            }
        }

        // _Count counts only visible cards, so the stagger starts at 0 for the first visible one:
        // visible indices 4, 5 and 6 wait 0, 1 and 2 times _Unit.
        int _Count = 0;
        for (int i = 0; i < m_StageList.Count; ++i)
        {
            UIWidget _iWidget = m_StageList[i];
            if (m_Panel.IsVisible(_iWidget))
            {
                // Fade
                if (i == _MaxLimit)
                {
                    _iWidget.BlendingToZero("alpha", TGlobal.s_UISliderTime, EaseType.EaseOutSine, _Count * _Unit, 1, true, FadeOutFinish);
                }
                else
                {
                    _iWidget.BlendingToZero("alpha", TGlobal.s_UISliderTime, EaseType.EaseOutSine, _Count * _Unit);
                }
                _iWidget.transform.LocalPositionTo(_iWidget.transform.localPosition + m_Outpos, TGlobal.s_UISliderTime, EaseType.EaseOutSine, _Count * _Unit);
                _Count++;
            }
            else
            {
                // Cards out of view fade at once without sliding. Only when no card is visible
                // does the last card call FadeOutFinish.
                _iWidget.BlendingToZero("alpha", TGlobal.s_UISliderTime, EaseType.EaseOutSine, 0, 1, true, (_MaxLimit < 0 && i == m_StageList.Count - 1) ? new Holoville.HOTween.Core.TweenDelegate.TweenCallback(FadeOutFinish) : null);
            }
        }
        
        // The callback is subscribed after the tweens have started, which relies on FadeOutFinish
        // being called later by a tween.
        if (iCallback != null)
        {
            m_FadeOutCallBack += iCallback;
        }
    }

    public void FadeOutFinish()
    {
        // m_Source is kept for reuse; every clone is destroyed.
        for (int i = 0; i < m_StageList.Count; ++i)
        {
            if (m_StageList[i] == m_Source)
            {
                continue;
            }
            Destroy(m_StageList[i].gameObject);
        }
        m_StageList.Clear();
        m_StageItemList.Clear();
        this.transform.parent.gameObject.SetActive(false);

        if (m_FadeOutCallBack != null)
        {
            m_FadeOutCallBack();
            m_FadeOutCallBack = null;
        }
    }

    public void Resort()
    {
        // Sorts into descending StageNumber order by insertion: 3, 5, 4 become [3], then [5, 3],
        // then [5, 4, 3]. An equal number goes after the existing ones. StageType 1 cards come
        // first, then type 2; cards of any other type are left out of m_StageList and keep their
        // positions.
        List<TStage> _VisibleList = new List<TStage>();
        List<TStage> _OtherList = new List<TStage>();
        
        foreach (TStage _iItem in m_StageItemList)
        {
            if (_iItem.StageData.StageType == 1)
            {
                if (_VisibleList.Count == 0)
                {
                    _VisibleList.Add(_iItem);
                }
                else
                {
                    bool _Inserted = false;
                    for (int i = 0; i < _VisibleList.Count; ++i)
                    {
                        if (_iItem.StageData.StageNumber > _VisibleList[i].StageData.StageNumber)
                        {
                            _VisibleList.Insert(i, _iItem);
                            _Inserted = true;
                            break;
                        }
                    }
                    if (_Inserted == false)
                    {
                        _VisibleList.Add(_iItem);
                    }
                }
            }
            else if (_iItem.StageData.StageType == 2)
            {
                if (_OtherList.Count == 0)
                {
                    _OtherList.Add(_iItem);
                }
                else
                {
                    bool _Inserted = false;
                    for (int i = 0; i < _OtherList.Count; ++i)
                    {
                        if (_iItem.StageData.StageNumber > _OtherList[i].StageData.StageNumber)
                        {
                            _OtherList.Insert(i, _iItem);
                            _Inserted = true;
                            break;
                        }
                    }
                    if (_Inserted == false)
                    {
                        _OtherList.Add(_iItem);
                    }
                }
            }
        }

        m_StageList.Clear();
        for (int i = 0; i < _VisibleList.Count; ++i)
        {
            if (i == 0)
            {
                // Same result as the general formula with i = 0.
                _VisibleList[i].transform.localPosition = m_SourcePos + m_Outpos;
            }
            else
            {
                _VisibleList[i].transform.localPosition = m_SourcePos + i * m_Offset + m_Outpos;
            }
            // The card's m_Root widget, not the TStage itself, is what the fade tweens move.
            m_StageList.Add(_VisibleList[i].m_Root);
        }

        for (int i = 0; i < _OtherList.Count; ++i)
        {
            // Type 2 cards continue the spacing after the last type 1 card.
            _OtherList[i].transform.localPosition = m_SourcePos + (_VisibleList.Count + i) * m_Offset + m_Outpos;
            m_StageList.Add(_OtherList[i].m_Root);
        }

        _VisibleList.Clear();
        _VisibleList = null;
        _OtherList.Clear();
        _OtherList = null;
    }
}
