/*
 * Keeps a singleton grid of card tiles, one per member in the player's member list, ROW_COUNT per
 * row. Initial builds the grid, reusing m_CardSource as the first tile and cloning it for the
 * rest, then hides the panel. Refresh matches the tiles against the member list, adds and removes
 * tiles, and re-places them all. FadeIn shows the panel and flags Update to run a one-time scale
 * and alpha tween; the end of that tween fires the stored callbacks. FixedUpdate keeps off-screen
 * tiles inactive.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Holoville.HOTween;
using Holoville.HOTween.Plugins;

public class TCardPanel : MonoBehaviour
{
	public const int ROW_COUNT = 5;
	protected static TCardPanel s_Instance;
	
	public UIWidget m_CardSource;
	
	protected UIPanel m_Panel;
	
	protected List<UIWidget> m_CardList = new List<UIWidget>();
	protected List<TCardInfo> m_CardInfoList = new List<TCardInfo>();
	protected List<TPlayerData.TMember> m_AddCard = new List<TPlayerData.TMember>();
	protected List<TCardInfo> m_DeleteCard = new List<TCardInfo>();
	/// <summary>
	/// Grid step: each column moves a tile right by x and each row moves it down by y from the
	/// source tile.
	/// </summary>
	public Vector3 m_Offset = new Vector3(140, -140, 0);
	
	protected bool m_IsReadyFadeIn = false;
	protected Vector3 m_SourcePos;
	
	protected float m_RefreshTime = 10f;
	protected float m_Time = 0;
	
	public static TCardPanel Instance
	{
		get { return s_Instance; }
	}
	
	void Awake()
	{
		// A second instance removes only this component, not its GameObject; the panel stays
		// transparent until Initial sets alpha to 1.
		if(s_Instance == null)
		{
			s_Instance = this;
			m_SourcePos = m_CardSource.transform.localPosition;
			m_Panel = GetComponent<UIPanel>();
			m_Panel.alpha = 0;
            m_Time = 0;
		}else{
			Destroy(this);
		}
	}
	
	void OnDestroy()
	{
		if(s_Instance == this)
		{
			s_Instance = null;
		}
		m_CardList.Clear();
		m_CardList = null;
		m_CardInfoList.Clear();
		m_CardInfoList = null;
		m_DeleteCard.Clear();
		m_DeleteCard = null;
		m_AddCard.Clear();
		m_AddCard = null;
	}
	
	void FixedUpdate()
	{
		if(m_Panel != null)
		{
			// Visibility is rechecked every physics step, so tiles scrolled back into view are
			// reactivated.
			for(int i=0; i<m_CardList.Count; i++)
			{
				if(m_Panel.IsVisible(m_CardList[i]))
				{
					m_CardList[i].gameObject.SetActive(true);
				}else{
					m_CardList[i].gameObject.SetActive(false);
				}
			}
		}
	}
	
	void Update()
	{
		if(m_IsReadyFadeIn){
			// Rows appear in turn: alpha on row r is delayed by r times half the slider time. Only
			// the last tile's scale tween is given FadeInFinish as its completion callback.
			float _Offset = TGlobal.s_UISliderTime * 0.5f;
			for(int i=0; i<m_CardList.Count; i++)
			{
				UIWidget _Widget = m_CardList[i];
				_Widget.gameObject.SetActive(true);
				_Widget.transform.localScale = Vector3.zero;
				_Widget.alpha = 0;
				int _Row = i / ROW_COUNT;
				if(i == m_CardList.Count - 1){
					TCoreTools.LocalScaleTo(_Widget.transform, Vector3.one, TGlobal.s_UISliderTime * 2f, EaseType.EaseOutSine, 0, 1, true, FadeInFinish);
				}else{
					TCoreTools.LocalScaleTo(_Widget.transform, Vector3.one, TGlobal.s_UISliderTime * 2f, EaseType.EaseOutSine);
				}
				TCoreTools.BlendingToOne(_Widget, "alpha", TGlobal.s_UISliderTime * 2f, EaseType.EaseOutSine, _Row * _Offset);
			}
			m_IsReadyFadeIn = false;
		}
	}
	
	public void Initial()
	{
		if(TPlayer.Instance == null)
		{
			return;
		}
		m_CardList.Clear();
		m_CardInfoList.Clear();
		for (int i = 0; i < TPlayer.Instance.PlayerData.m_MemberList.Count; i++)
		{
			// Index 0 reuses the source tile itself, so the first member needs no clone.
			if (i == 0)
			{
				m_CardSource.alpha = 1;
				m_CardSource.transform.localScale = Vector3.one;
				m_CardList.Add(m_CardSource);
				TCardInfo _Card = m_CardSource.GetComponent<TCardInfo>();
				if (_Card != null)
				{
					m_CardInfoList.Add(_Card);
					_Card.Initial(TPlayer.Instance.PlayerData.m_MemberList[i]);
				}
			} else{
				GameObject _NewCard = (GameObject)Instantiate(m_CardSource.gameObject);
				TCoreTools.AddChild(m_CardSource.transform.parent, _NewCard.transform);
				// Example: member 7 gives column 2, row 1, so with the default offset its clone
				// sits at source + (280, -140).
				int _Col = i % ROW_COUNT;
				int _Row = i / ROW_COUNT;
				_NewCard.transform.localPosition = m_CardSource.transform.localPosition + new Vector3(_Col * m_Offset.x, _Row * m_Offset.y, 0);
				UIWidget _NewWidget = _NewCard.GetComponent<UIWidget>();
				if (_NewWidget != null)
				{
					m_CardList.Add(_NewWidget);
				}
				TCardInfo _NewCardInfo = _NewWidget.GetComponent<TCardInfo>();
				if(_NewCardInfo != null)
				{
					m_CardInfoList.Add(_NewCardInfo);
					_NewCardInfo.Initial(TPlayer.Instance.PlayerData.m_MemberList[i]);
				}
			}
		}
		TMainMenuUI.s_CardPanel = this;
		m_Panel.alpha = 1.0f;
		// The grid is built hidden; FadeIn shows it later.
		gameObject.SetActive(false);
	}
	
	public void Refresh()
	{
		bool _IsExist = false;
		TPlayerData.TMember _PlayerMember = null;
		//Add
		for(int i=0; i < TPlayer.Instance.PlayerData.m_MemberList.Count; i++)
		{
			_PlayerMember = TPlayer.Instance.PlayerData.m_MemberList[i];
			_IsExist = false;
			for(int j=0; j < m_CardInfoList.Count; j++)
			{
				// Tiles are matched to members by reference, in both the add pass and the delete
				// pass.
				if(_PlayerMember == m_CardInfoList[j].Member)
				{
					_IsExist = true;
					break;
				}
			}
			
			if(!_IsExist)
			{
				m_AddCard.Add(_PlayerMember);
				_IsExist = false;
			}
		}
		//Delete
		_IsExist = false;
		for(int i=0; i < m_CardInfoList.Count; i++)
		{
			_IsExist = false;
			for(int j=0; j < TPlayer.Instance.PlayerData.m_MemberList.Count; j++)
			{
				if(m_CardInfoList[i].Member == TPlayer.Instance.PlayerData.m_MemberList[j])
				{
					_IsExist = true;
					break;
				}
			}
			
			if(!_IsExist)
			{
				m_DeleteCard.Add(m_CardInfoList[i]);
			}
		}
		
		if(m_DeleteCard != null && m_DeleteCard.Count != 0)
		{
			for(int i=0; i < m_DeleteCard.Count; i++)
			{
				UIWidget _DWidget = m_DeleteCard[i].GetComponent<UIWidget>();
				m_CardList.Remove(_DWidget);
				m_CardInfoList.Remove(m_DeleteCard[i]);
				// The source tile is only hidden, because new tiles are cloned from it; every
				// other removed tile is destroyed.
				if(_DWidget == m_CardSource)
				{
					_DWidget.gameObject.SetActive(false);
				}else{
					Destroy(_DWidget.gameObject);
				}
			}
			m_DeleteCard.Clear();
		}
		
		if(m_AddCard != null && m_AddCard.Count != 0)
		{
			// New tiles are appended to the end of both lists, so ResetPos places them after the
			// existing tiles.
			for(int i=0; i < m_AddCard.Count; i++)
			{
				GameObject _NewCard = (GameObject)Instantiate(m_CardSource.gameObject);
				TCoreTools.AddChild(m_CardSource.transform.parent, _NewCard.transform);
				if(_NewCard == null)
				{
					return;
				}
				UIWidget _NewWidget = _NewCard.GetComponent<UIWidget>();
				m_CardList.Add(_NewWidget);
				TCardInfo _NewCardInfo = _NewCard.GetComponent<TCardInfo>();
				if (_NewCardInfo == null)
				{
					return;
				}
				_NewCardInfo.Initial(m_AddCard[i]);
				m_CardInfoList.Add(_NewCardInfo);
			}
			m_AddCard.Clear();
		}
		
		ResetPos();
	}
	
	/// <summary>
	/// Slot 0 returns to the position saved in Awake; every other slot is offset from where
	/// m_CardSource currently is.
	/// </summary>
	protected void ResetPos()
	{
		for(int i=0; i<m_CardList.Count; i++)
		{
			if(i == 0){
				m_CardList[i].transform.localPosition = m_SourcePos;
			}else{
				int _Col = i % ROW_COUNT;
				int _Row = i / ROW_COUNT;
				m_CardList[i].transform.localPosition = m_CardSource.transform.localPosition + new Vector3(_Col * m_Offset.x, _Row * m_Offset.y, 0);
			}
		}
	}
	
	public void FadeIn(Action iCallback)
	{
		// With no tiles, the panel is not shown and the callback is not registered.
		if(m_CardList.Count == 0)
		{
			return;
		}
		gameObject.SetActive(true);
		m_IsReadyFadeIn = true;
		if(iCallback != null){
			m_FadeInCallBack += iCallback;
		}
	}
	
	protected event Action m_FadeInCallBack;
	/// <summary>
	/// Callbacks added through FadeIn pile up, all run once when the fade ends, and are then
	/// cleared.
	/// </summary>
	protected void FadeInFinish()
	{
		if(m_FadeInCallBack != null){
			m_FadeInCallBack();
			m_FadeInCallBack = null;
		}
	}
	
	protected event Action m_FadeOutCallBack;
	/// <summary>
	/// Only registers the callback; FadeOutFinish runs the registered callbacks and clears them.
	/// </summary>
	public void FadeOut(Action iCallback)
	{
		if(iCallback != null){
			m_FadeOutCallBack += iCallback;
		}
	}
	
	protected void FadeOutFinish()
	{
		if(m_FadeOutCallBack != null){
			m_FadeOutCallBack();
			m_FadeOutCallBack = null;
		}
	}
}
