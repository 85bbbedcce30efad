/*
 * Drives the ranking-point exchange board. It slides in from the right, shows the two point
 * values, fills each reward slot from the player's exchange list, marks the slots already taken,
 * and slides back out. FadeIn and FadeOut hold the main menu mask while the board moves, and
 * FadeOutFinish hides the board and runs the callbacks queued by FadeOut. A slot's click stores
 * the slot in s_ExchangeData. Exchange then adds that slot's type to the e_ItemType flags and
 * saves them to PlayerPrefs.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class TPointActivity : MonoBehaviour 
{
	protected static TPointActivity s_Instance;
	public UILabel m_TotelPoint;
	public UILabel m_UsePoint;
	public TPointActivityRewardInfo[] m_PointSource;
	public Transform m_Board;
	public TLeaderboardItemInfo m_PlayerSource;
	protected Vector3 m_BoardPos = Vector3.zero;
	protected System.Action m_FadeOutCallback;
	protected Vector3 m_SourcePos;
	/// <summary>
	/// Slot chosen by the last click; Exchange reads it, so GetClickObject must run first.
	/// </summary>
	public static TPointActivityRewardInfo s_ExchangeData = null;

	protected List<TRankRewardDataCenter.TRankRewardData> m_RankRewardList;
	/// <summary>
	/// Flags of the exchange types already taken; FadeIn marks a slot as taken when its type is set
	/// in these flags.
	/// </summary>
	public static TGlobalEnum.EXCHANGE_TYPE e_ItemType = TGlobalEnum.EXCHANGE_TYPE.MAX;

	public TTimeCount m_Time;

	public static TPointActivity Instance
	{
		get
		{
			return s_Instance;
		}
	}
	
	void Awake()
	{
		if(s_Instance == null)
		{
			s_Instance = this;
			gameObject.SetActive(false);
			// Home position of the board; FadeIn and FadeOut slide relative to it.
			m_BoardPos = m_Board.transform.localPosition;
		}
		else
		{
			Destroy(gameObject);
		}
	}

	void FixedUpdate()
	{
		m_TotelPoint.text = TPlayer.Instance.PlayerData.m_LeaderboardPointData.m_TotalPoint.ToString();
		m_UsePoint.text = TPlayer.Instance.PlayerData.m_LeaderboardPointData.m_UsePoint.ToString();
	}

	void OnDisable()
	{
	}

	void OnDestroy()
	{
		m_FadeOutCallback = null;
		s_ExchangeData = null;
	}

	public void FadeIn()
	{
		TMainMenuUI.Instance.EnableMask();

		gameObject.transform.gameObject.SetActive(true);
		// Moves the board right by the larger of the target width and the screen width so it
		// starts off screen. The tween below brings it back to m_BoardPos after waiting half the
		// slider time.
		m_Board.transform.localPosition += new Vector3(Mathf.Max(TSystem.Instance.m_TargetResolution.x, Screen.width), 0.0f, 0.0f);

		m_TotelPoint.text = TPlayer.Instance.PlayerData.m_LeaderboardPointData.m_TotalPoint.ToString();
		m_UsePoint.text = TPlayer.Instance.PlayerData.m_LeaderboardPointData.m_UsePoint.ToString();

		List<TRankExchangeDataCenter.TRankExchangeData> iDataList = TPlayer.Instance.PlayerData.m_LeaderboardPointData.m_RankExchangeDataList;
		// With no exchange data, or an entry count that differs from the reward slots, the screen
		// closes at once instead of showing partial slots.
		if(iDataList == null || 0 == iDataList.Count)
		{
			FadeOutFinish();
			return;
		}
		else if( iDataList.Count != m_PointSource.Length )
		{
			TDebug.Log("獎勵數量異常");
			FadeOutFinish();
			return;
		}
		for(int i = 0; i < m_PointSource.Length; i++)
		{
			if(TCoreTools.Has(e_ItemType, m_PointSource[i].e_ExchangeType))
			{
				m_PointSource[i].GetOpen();
			}
			else
			{
				m_PointSource[i].GetClose();
			}
			m_PointSource[i].Initial(iDataList[i], i);
		}
		if(null == TPlayer.Instance.PlayerData.m_LeaderboardPointData.m_LaederboardList ||
		   TPlayer.Instance.PlayerData.m_LeaderboardPointData.m_LaederboardList.Count == 0)
		{
			m_PlayerSource.PlayerInitial(false);
		}
		else
		{
			m_PlayerSource.PlayerInitial(true);
		}
		float halfTime = TGlobal.s_UISliderTime * 0.5f;
		TCoreTools.LocalPositionTo(m_Board.transform, m_BoardPos, TGlobal.s_UISliderTime, Holoville.HOTween.EaseType.EaseOutSine, halfTime, 1, true, FadeInFinish);
	}
	
	protected void FadeInFinish()
	{
		TMainMenuUI.Instance.DisableMask();
		List<TLeaderboardAndPointInfo> iLeaderboard = TBOManager.Instance.GetTLeaderboardAndPointData();
		if(null != iLeaderboard)
		{
			// Only the first leaderboard entry's end date feeds the countdown.
			m_Time.Initial(iLeaderboard[0].to_date, TLocalizationSystem.Instance.GetText("LEADERBOARD") );
		}
		else{
			m_Time.Initial(0L, null);
		}
	}

	public void FadeOut(System.Action iCallback)
	{
		TMainMenuUI.Instance.EnableMask();
		
		Holoville.HOTween.HOTween.Kill(m_Board);
		
		TCoreTools.LocalPositionTo(m_Board, m_BoardPos + new Vector3(Mathf.Max(TSystem.Instance.m_TargetResolution.x, Screen.width), 0.0f, 0.0f), TGlobal.s_UISliderTime, Holoville.HOTween.EaseType.EaseOutSine, 0.0f, 1, true , FadeOutFinish);
		
		if(null != iCallback)
		{
			// Callbacks accumulate across FadeOut calls; FadeOutFinish calls all of them once and
			// then clears the list.
			m_FadeOutCallback += iCallback;
		}
	}
	
	protected void FadeOutFinish()
	{
		gameObject.transform.gameObject.SetActive(false);
		TMainMenuUI.Instance.DisableMask();

		if(null != m_FadeOutCallback)
		{
			m_FadeOutCallback();
			m_FadeOutCallback = null;
		}
	}

	public void GetClickObject(int iIndex)
	{
		s_ExchangeData = m_PointSource[iIndex];
	}

	public void Exchange()
	{
		m_UsePoint.text = TPlayer.Instance.PlayerData.m_LeaderboardPointData.m_UsePoint.ToString();
		// Adds the clicked slot's type to the flags and stores the combined value as an int under
		// "Exchange".
		e_ItemType = TCoreTools.Add(e_ItemType, s_ExchangeData.e_ExchangeType);
		PlayerPrefs.SetInt("Exchange", (int)e_ItemType);
		TPlayer.Instance.AchievementManager.CheckReachAchByType(TGlobalEnum.REACH_ACH.RANK_EXCHANGE);
	}
}
