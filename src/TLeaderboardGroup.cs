/*
 * Shows a leaderboard panel. FadeIn picks the reward tier that matches the player's rank, fills up
 * to 20 rank rows by reusing m_Source and cloning it, and sets a flag so that Update starts
 * staggered slide-and-fade tweens on the next frame. FadeOut tweens the rows back out.
 * FadeOutFinish then destroys the clones, hides the source row, clears m_RankList and deactivates
 * the group. Both directions enable the main menu mask at the start and disable it in their finish
 * method, which also runs the queued caller callbacks once and clears them. Rows added by FadeIn
 * stay in m_RankList until FadeOutFinish removes them.
 */
using UnityEngine;
using System.Collections.Generic;
using Holoville.HOTween;

public class TLeaderboardGroup : MonoBehaviour 
{
	/// <summary>
	/// Five reward slots for the matched tier. LeaderRewardInit writes indexes 0 to 4, so the array
	/// needs at least five entries.
	/// </summary>
	public TLeaderboardRewardInfo[]		m_LeaderboardSource;
	public UILabel						m_LeaderboardTitle;
	public UILabel						m_NoRewardTips;
	/// <summary>
	/// Reward tiers loaded in FadeIn. ToLeaderboardDetail also hands them to the detail view.
	/// </summary>
	protected List<TRankRewardDataCenter.TRankRewardData>	m_RankRewardList;
	
	public UIPanel				m_Panel;
	/// <summary>
	/// Template row: it becomes row 0 itself and is cloned for every later row.
	/// </summary>
	public UIWidget				m_Source;
	/// <summary>
	/// Spacing between rows: clone i is placed at the source position plus i times this offset.
	/// </summary>
	public Vector3				m_Offset;
	/// <summary>
	/// Rows up to this index get a staggered slide-in when the list is longer; rows past it snap
	/// into place.
	/// </summary>
	protected const int			ITEM_FADE_TAIL	= 4;
	protected bool				m_IsInList		= false;
	
	protected Vector3			m_SourcePos;
	protected List<UIWidget>	m_RankList		= new List<UIWidget>();
	/// <summary>
	/// Set at the end of FadeIn and consumed by the next Update, which starts all fade-in tweens in
	/// one pass.
	/// </summary>
	protected bool				m_IsReadyFadeIn	= false;
	
	/// <summary>
	/// Shift of one target-resolution width along x. Rows start displaced by it and slide back by
	/// subtracting it.
	/// </summary>
	protected Vector3 			m_Outpos;

	
	/// <summary>
	/// Callbacks queued by FadeOut and FadeIn. Each finish method invokes its event once and then
	/// sets it to null.
	/// </summary>
	protected event System.Action		m_FadeOutCallBack;
	protected event System.Action		m_FadeInCallBack;
	
	// Use this for initialization
	void Start () 
	{
		// Remembered so that every FadeIn can place row 0 at its layout position plus m_Outpos.
		m_SourcePos = m_Source.transform.localPosition;
		
		gameObject.SetActive(false);
		
		m_Outpos = new Vector3(TSystem.Instance.m_TargetResolution.x,0f,0f);
		
		// Hides all reward slots so that none show before a tier has been matched.
		LeaderRewardClose();

	}
	
	void OnDisable()
	{
		// Resets the panel scroll so the list reopens at its top after being hidden.
		m_Panel.clipOffset				= Vector2.zero;
		m_Panel.transform.localPosition = Vector3.zero;
	}
	
	void OnDestroy()
	{
		m_RankList.Clear();
		m_RankList					= null;
		m_FadeOutCallBack			= null;
		m_FadeInCallBack			= null;
	}
	
	// Update is called once per frame
	protected void Update () 
	{
		// FadeIn placed the rows displaced by m_Outpos. Each tween moves a row back by that amount
		// while its alpha blends from 0 to 1, starting i half-slider-times later. With a slider
		// time of 0.4 the interval is 0.2, so row 3 starts after 0.6 seconds.
		if(m_IsReadyFadeIn)
		{
			float intervalTime = TGlobal.s_UISliderTime * 0.5f;
			
			// With four rows or fewer, the last row ends last and carries FadeInFinish.
			if(m_RankList.Count <= ITEM_FADE_TAIL)
			{
				for(int i = 0;i < m_RankList.Count;i++)
				{
					UIWidget widget = m_RankList[i];
					widget.alpha = 0f;
					
					if(i == m_RankList.Count - 1)
					{
						TCoreTools.LocalPositionTo(widget.transform,widget.transform.localPosition - m_Outpos, TGlobal.s_UISliderTime, EaseType.EaseInOutBack,i * intervalTime,1,true,FadeInFinish);
					}
					else
					{
						TCoreTools.LocalPositionTo(widget.transform,widget.transform.localPosition - m_Outpos, TGlobal.s_UISliderTime, EaseType.EaseInOutBack,i * intervalTime);	
					}
					
					TCoreTools.BlendingToOne(widget,"alpha", TGlobal.s_UISliderTime, EaseType.EaseInOutBack,i * intervalTime);
				}
			}
			else
			{
				// With more rows, index 4 carries FadeInFinish. Later rows jump straight into
				// place and only their alpha tweens, still delayed by i times the interval.
				for(int i = 0;i < m_RankList.Count;i++)
				{
					UIWidget widget = m_RankList[i];
					widget.alpha = 0f;
					
					if(i == ITEM_FADE_TAIL)
					{
						TCoreTools.LocalPositionTo(widget.transform,widget.transform.localPosition - m_Outpos, TGlobal.s_UISliderTime, EaseType.EaseInOutBack,i * intervalTime,1,true,FadeInFinish);
					}
					else if(i > ITEM_FADE_TAIL)
					{
						widget.transform.localPosition -= m_Outpos;
					}
					else
					{
						TCoreTools.LocalPositionTo(widget.transform,widget.transform.localPosition - m_Outpos, TGlobal.s_UISliderTime, EaseType.EaseInOutBack,i * intervalTime);	
					}
					
					TCoreTools.BlendingToOne(widget,"alpha", TGlobal.s_UISliderTime, EaseType.EaseInOutBack,i * intervalTime);
				}
			}
			
			m_IsReadyFadeIn = false;
		}
	}
	
	public void FadeIn(System.Action iCallback)
	{
		// The mask is released in FadeInFinish.
		TMainMenuUI.Instance.EnableMask();
		m_Panel.transform.localPosition = Vector3.zero;
		m_Panel.clipOffset 				= Vector2.zero;
		transform.gameObject.SetActive(true);
		
		// Only the first entry's xml_id_2 is read. An empty list is treated like a missing one.
		List<TLeaderboardAndPointInfo>			leaderboard		= TBOManager.Instance.GetTLeaderboardAndPointData();
		// The tip stays visible unless a tier matching the player's rank is found below.
		m_NoRewardTips.cachedGameObject.SetActive(true);
		if(leaderboard != null && leaderboard.Count > 0)
		{
			string	iDataID				= leaderboard[0].xml_id_2;
			
			m_RankRewardList			= TRankRewardDataCenter.Instance.GetData(iDataID);
			bool	isFind				= true;
			
			if(m_RankRewardList != null && m_RankRewardList.Count != 0)
			{
				for(int i = 0;i < m_RankRewardList.Count;i++)
				{
					// A tier matches when the player's rank number lies between UpLimit and
					// LowLimit inclusive. For UpLimit 4 and LowLimit 10, rank 7 matches and rank
					// 11 does not. The first match wins.
					if(TPlayer.Instance.PlayerData.m_LeaderboardPointData.m_NO >= m_RankRewardList[i].UpLimit && TPlayer.Instance.PlayerData.m_LeaderboardPointData.m_NO <= m_RankRewardList[i].LowLimit)
					{
						m_LeaderboardTitle.text		= TLocalizationSystem.Instance.GetText(m_RankRewardList[i].RankKey);
						LeaderRewardInit(m_RankRewardList[i]);
						
						isFind						= false;
						break;
					}
				}
				
				if(isFind)
				{
					// No tier matched, so dis is how many points the player lacks to reach the
					// first tier's threshold. A threshold of 500 and 320 points give 180, which is
					// shown with the threshold. At zero or below, a plain not-ranked text is shown
					// instead.
					int dis	= m_RankRewardList[0].Threshold - TPlayer.Instance.PlayerData.m_LeaderboardPointData.m_TotalPoint;
					m_LeaderboardTitle.text		= TLocalizationSystem.Instance.GetText("REWARD_NULL");
					if(dis > 0)
					{
						m_NoRewardTips.text		= TLocalizationSystem.Instance.GetText("RANK_THRESHOLD") + m_RankRewardList[0].Threshold.ToString() + "\n" + TLocalizationSystem.Instance.GetText("RNAK_LACK_OF") + dis.ToString() + TLocalizationSystem.Instance.GetText("RANK_POINT");
					}
					else
					{
						m_NoRewardTips.text		= TLocalizationSystem.Instance.GetText("LEADERBOARD_NO_IN");
					}
					LeaderRewardClose();
				}
				else
				{
					m_NoRewardTips.cachedGameObject.SetActive(false);	
				}
			}
			else
			{
				m_LeaderboardTitle.text		= TLocalizationSystem.Instance.GetText("RANK_NOT_YET_STARTED");
				m_NoRewardTips.text			= TLocalizationSystem.Instance.GetText("RANK_NOT_YET_STARTED");
				LeaderRewardClose();
			}
		}
		else
		{
			m_LeaderboardTitle.text		= TLocalizationSystem.Instance.GetText("RANK_NOT_YET_STARTED");
			m_NoRewardTips.text			= TLocalizationSystem.Instance.GetText("RANK_NOT_YET_STARTED");
			LeaderRewardClose();
		}
		
		// With no ranking entries, the source row is hidden and the fade-in finishes at once,
		// without waiting for Update.
		if(TPlayer.Instance.PlayerData.m_LeaderboardPointData.m_LaederboardList == null || TPlayer.Instance.PlayerData.m_LeaderboardPointData.m_LaederboardList.Count == 0)
		{
			m_Source.cachedGameObject.SetActive(false);
			if(iCallback != null)
			{
				m_FadeInCallBack += iCallback;
			}
			
			FadeInFinish();
			return;
		}
		
		int maxCount 	= 0;
		// At most 20 rows are built, so a list of 35 entries shows 20.
		if(TPlayer.Instance.PlayerData.m_LeaderboardPointData.m_LaederboardList.Count <= 20)
		{
			maxCount		= TPlayer.Instance.PlayerData.m_LeaderboardPointData.m_LaederboardList.Count;
		}
		else
		{
			maxCount		= 20;	
		}
		
		for(int i = 0;i < maxCount;i++)
		{
			if(i == 0)
			{
				m_Source.cachedGameObject.SetActive(true);
				// Row 0 starts one m_Outpos to the side so the Update tween can slide it back.
				m_Source.transform.localPosition	= m_SourcePos + m_Outpos;
				m_RankList.Add(m_Source);

				TLeaderboardItemInfo card   = m_Source.GetComponent<TLeaderboardItemInfo>();
				
				if(card != null)
				{
					card.Initial(TPlayer.Instance.PlayerData.m_LeaderboardPointData.m_LaederboardList[i]);
				}
			}
			else
			{
				GameObject clone 	= Instantiate(m_Source.gameObject) as GameObject;
	        	TCoreTools.AddChild(m_Source.parent.transform,clone.transform);
				
				// Clones are placed relative to the already displaced source, so they share the
				// same m_Outpos shift.
				clone.transform.localPosition		= m_Source.transform.localPosition + i * m_Offset;
				
				UIWidget wg 		= clone.GetComponent<UIWidget>();
				
				m_RankList.Add(wg);
				
				TLeaderboardItemInfo card   		= wg.GetComponent<TLeaderboardItemInfo>();
				
				if(card != null)
				{
					card.Initial(TPlayer.Instance.PlayerData.m_LeaderboardPointData.m_LaederboardList[i]);
				}
			}
		}
		
		if(iCallback != null)
		{
			m_FadeInCallBack += iCallback;
		}
		
		// The tweens are started by the next Update rather than here.
		m_IsReadyFadeIn				= true;
	}
	
	protected void LeaderRewardClose()
	{
		// Hides every reward slot. It runs whenever no tier applies.
		for(int i = 0;i < m_LeaderboardSource.Length;i++)
		{
			m_LeaderboardSource[i].gameObject.SetActive(false);	
		}
	}
	
	protected void LeaderRewardInit(TRankRewardDataCenter.TRankRewardData iRewardData)
	{
		// Each slot receives one reward column group, A to E, as type, parameter and count. A slot
		// with an unknown type hides itself in TLeaderboardRewardInfo.Initial.
		m_LeaderboardSource[0].Initial(iRewardData.RewardTypeA,iRewardData.RewParameterA1,iRewardData.RewParameterA2);
		m_LeaderboardSource[1].Initial(iRewardData.RewardTypeB,iRewardData.RewParameterB1,iRewardData.RewParameterB2);
		m_LeaderboardSource[2].Initial(iRewardData.RewardTypeC,iRewardData.RewParameterC1,iRewardData.RewParameterC2);
		m_LeaderboardSource[3].Initial(iRewardData.RewardTypeD,iRewardData.RewParameterD1,iRewardData.RewParameterD2);
		m_LeaderboardSource[4].Initial(iRewardData.RewardTypeE,iRewardData.RewParameterE1,iRewardData.RewParameterE2);
	}
	
	protected void FadeInFinish()
	{
		// Runs from the fade-in tween that carries it, or directly when there are no rows, and
		// releases the mask taken in FadeIn.
		TMainMenuUI.Instance.DisableMask();
		if(m_FadeInCallBack != null)
		{
			m_FadeInCallBack();
			m_FadeInCallBack	= null;
		}
	}
	
	public void FadeOut(System.Action iCallback)
	{
		float intervalTime 		= TGlobal.s_UISliderTime * 0.5f;
		int   lastIndex			= -1;
		
		TMainMenuUI.Instance.EnableMask();
		
		// With no rows there is nothing to tween, so the group finishes immediately.
		if(m_RankList.Count == 0)
		{
			if(iCallback != null)
			{
				m_FadeOutCallBack += iCallback;
			}
			
			FadeOutFinish();
			return;
		}
		
		// The first pass finds the last visible row so the finish callback is attached to the
		// tween that ends last. If nothing is visible, the last hidden row carries it instead.
		for(int i = 0;i < m_RankList.Count;i++)
		{
			UIWidget widget = m_RankList[i];
			if(m_Panel.IsVisible(widget))
			{
				lastIndex = i;
			}
		}
		
		int idx = 0;
		// idx counts visible rows only, so clipped rows leave no gaps in the stagger. If rows 0 to
		// 2 are visible, they start at 0, 1 and 2 intervals and row 2 carries FadeOutFinish.
		for(int i = 0;i < m_RankList.Count;i++)
		{
			UIWidget widget = m_RankList[i];
			
			if(m_Panel.IsVisible(widget))
			{
				if(i == lastIndex)
				{
					TCoreTools.BlendingToZero(widget,"alpha", TGlobal.s_UISliderTime, EaseType.EaseInOutBack,idx * intervalTime,1,true,FadeOutFinish);
				}
				else 
				{
					TCoreTools.BlendingToZero(widget,"alpha", TGlobal.s_UISliderTime, EaseType.EaseInOutBack,idx * intervalTime);
				}
				
				TCoreTools.LocalPositionTo(widget.transform,widget.transform.localPosition + m_Outpos, TGlobal.s_UISliderTime, EaseType.EaseInOutBack,idx * intervalTime);
				idx++;
			}
			else if(lastIndex < 0 && i == m_RankList.Count - 1)
			{
				TCoreTools.BlendingToZero(widget,"alpha", TGlobal.s_UISliderTime, EaseType.EaseInOutBack,0f,1,true,FadeOutFinish);
			}
			else
			{
				// Rows clipped by the panel only fade, immediately and without moving.
				TCoreTools.BlendingToZero(widget,"alpha", TGlobal.s_UISliderTime, EaseType.EaseInOutBack);
			}
		}

		// The caller's callback is added after the tweens are scheduled and is invoked by
		// FadeOutFinish when the carrying tween ends.
		if(iCallback != null)
		{
			m_FadeOutCallBack += iCallback;
		}
	}
	
	protected void FadeOutFinish()
	{	
		if(m_RankList != null)
		{
			for(int i = 0;i < m_RankList.Count;i++)
			{
				// Index 0 is m_Source itself, so it is hidden and kept for reuse; every other row
				// is a clone and is destroyed.
				if(i == 0)
				{
					m_Source.cachedGameObject.SetActive(false);
				}
				else
				{
					Destroy(m_RankList[i].gameObject);	
				}
			}
			
			m_RankList.Clear();
		}	
		
		TMainMenuUI.Instance.DisableMask();
		// Deactivating the group triggers OnDisable, which resets the panel scroll.
		transform.gameObject.SetActive(false);
		if(m_FadeOutCallBack != null)
		{
			m_FadeOutCallBack();
			m_FadeOutCallBack			= null;
		}
	}
	
	public void ToLeaderboardDetail()
	{
		// m_RankRewardList stays null until FadeIn has loaded a non-empty leaderboard. After that,
		// the whole tier list goes to the reward mask view.
		if(m_RankRewardList == null)
			return;
		
		TMaskUI.Instance.EnableMaskUI(TMaskUI.MASK_TYPE.LEADERBOARD_REWARD,m_RankRewardList);
	}
}
