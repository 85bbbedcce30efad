/*
 * Builds and lays out the backpack grid of member cells from one template widget, one cell per
 * member taken from the filtered sequence list when it exists, or otherwise from the player's full
 * member list. FadeIn and Refresh both clear the old cells and clone the template for every entry
 * after the first. They initialize each cell's info component and then call ReSort, which moves
 * team members to the front. FadeIn also fades the panel in and then runs the queued callbacks.
 * m_MonsterList and m_MonsterInfoList are filled together and read by the same index in
 * FixedUpdate, so they must stay aligned.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class TBackbagMonsterGroup : MonoBehaviour
{
	/// <summary>
	/// Cells per grid line: entry i lands in horizontal slot i % 5 and on vertical line i / 5.
	/// </summary>
	public const int ROW_COUNT = 5;
	protected UIPanel m_Panel;
	public UIWidget m_MonsterSource;
	/// <summary>
	/// Widget of each cell in build order; element 0 is the template itself, which Clear hides
	/// instead of destroying.
	/// </summary>
	protected List<UIWidget> m_MonsterList = new List<UIWidget>();
	public Vector3 m_Offset = new Vector3(140, -140, 0);
	public UIDragScrollView m_Drag;
	protected List<TBackbagMonsterInfo> m_MonsterInfoList = new List<TBackbagMonsterInfo>();
	protected bool m_IsReadyFadeIn;
	/// <summary>
	/// Template position captured in Awake, before any clone exists; ReSort lays out every cell
	/// from this point rather than from the template's current position.
	/// </summary>
	protected Vector3 m_SourcePos;
	
	/// <summary>
	/// FadeOut and FadeIn add to these callbacks, and the finish methods invoke them and then null
	/// them, so each queued callback runs once.
	/// </summary>
	protected event Action m_FadeOutCallBack;
	protected event Action m_FadeInCallBack;

	// Use this for initialization
	void Awake()
	{
		m_Panel = GetComponent<UIPanel>();

		m_SourcePos = m_MonsterSource.transform.localPosition;
		
		// PlayerPrefs.GetInt returns 0 for a missing key, so a first run casts 0 to the sort type;
		// a stored 15 is replaced by TIME instead of being cast.
		if (PlayerPrefs.GetInt("BagsSortType") != 15)
		{
			TSequenceAndFilter.se_SequenceType = (TGlobalEnum.SEQUENCE_TYPE)PlayerPrefs.GetInt("BagsSortType");
		}
		else
		{
			TSequenceAndFilter.se_SequenceType = TGlobalEnum.SEQUENCE_TYPE.TIME;
		}
	}

	void OnDestroy()
	{
		m_MonsterList.Clear();
		m_MonsterList = null;

		m_MonsterInfoList.Clear();
		m_MonsterInfoList = null;
		
		m_MonsterSource = null;

		Resources.UnloadUnusedAssets();
	}
	
	/// <summary>
	/// Turns on the data root only for cells the panel reports as visible and hides the rest. Cell
	/// i in m_MonsterList and info i in m_MonsterInfoList must be the same cell.
	/// </summary>
	void FixedUpdate()
	{
		if (m_Panel != null)
		{
			for (int i = 0; i < m_MonsterList.Count; i++)
			{
				if (m_Panel.IsVisible(m_MonsterList[i]) == true)
				{
					m_MonsterInfoList[i].m_DataRoot.SetActive(true);
				}
				else
				{
					m_MonsterInfoList[i].m_DataRoot.SetActive(false);
				}
			}
		}
	}

	// Update is called once per frame
	void Update()
	{
	}
	
	public void FadeIn(Action iCallback)
	{
		if (TPlayer.Instance == null)
			return;

		// Until the tutorial finishes, scrolling is switched off and sorting is forced to TIME,
		// which keeps the order fixed.
		if (TPlayer.Instance.PlayerData.m_ToturialType != TGlobalEnum.TUTORIAL_TYPE.FINISH)
		{
			m_Drag.enabled = false;
			TSequenceAndFilter.se_SequenceType = TGlobalEnum.SEQUENCE_TYPE.TIME;
		}

		// The sort type is saved before rebuilding, so Awake restores the same order next time.
		PlayerPrefs.SetInt("BagsSortType", (int)TSequenceAndFilter.se_SequenceType);
		
		if (iCallback != null)
		{
			m_FadeInCallBack += iCallback;
		}

		// Removes the previous clones and hides the template; without this, a second FadeIn would
		// stack new cells on the old ones.
		Clear();
		TBackbagUI.Instance.m_SortText.text = TLocalizationSystem.Instance.GetText(TGlobal.s_SortNameAry[(int)TSequenceAndFilter.se_SequenceType]);
		
		// The panel starts transparent; the tween at the end raises alpha back to 1.
		m_Panel.alpha = 0;

		if (TSequenceAndFilter.s_SequenceMemberList != null)
		{
			if (TSequenceAndFilter.s_SequenceMemberList.Count == 0)
			{
				// With an empty filtered list, the template stays hidden. The caller's callback is
				// taken back out of the queue and run at once, so it does not wait for a fade that
				// never starts and cannot fire a second time later. Panel alpha stays at 0 in this
				// case.
				m_MonsterSource.gameObject.SetActive(false);

				if (iCallback != null)
				{
					m_FadeInCallBack -= iCallback;
					iCallback();
				}
				
				return;
			}

			m_MonsterSource.gameObject.SetActive(true);
			m_MonsterSource.alpha = 1;
			m_MonsterSource.transform.localScale = Vector3.one;
			
			// Entry 0 reuses the template; every later entry gets a clone parented under the
			// template's parent.
			for (int i = 0; i < TSequenceAndFilter.s_SequenceMemberList.Count; i++)
			{
				if (i == 0)
				{
					m_MonsterList.Add(m_MonsterSource);

					TBackbagMonsterInfo tBackbagMonsterInfo = m_MonsterSource.GetComponent<TBackbagMonsterInfo>();
					if (tBackbagMonsterInfo != null)
					{
						m_MonsterInfoList.Add(tBackbagMonsterInfo);
						tBackbagMonsterInfo.Initial(TSequenceAndFilter.s_SequenceMemberList[i]);
					}
				}
				else
				{
					GameObject tGameObject = UnityEngine.Object.Instantiate(m_MonsterSource.gameObject) as GameObject;
					TCoreTools.AddChild(m_MonsterSource.transform.parent, tGameObject.transform);
					
					// Positions set here are relative to the template's current position; ReSort
					// overwrites them from m_SourcePos afterwards.
					int tRowIndex = (i % ROW_COUNT);
					int tColIndex = (i / ROW_COUNT);
					
					tGameObject.transform.localPosition = m_MonsterSource.transform.localPosition +
						new Vector3(tRowIndex * m_Offset.x, tColIndex * m_Offset.y, 0);

					UIWidget tWidget = tGameObject.GetComponent<UIWidget>();
					if (tWidget != null)
					{
						m_MonsterList.Add(tWidget);
					}
					
					TBackbagMonsterInfo tBackbagMonsterInfo = tWidget.GetComponent<TBackbagMonsterInfo>();
					if (tBackbagMonsterInfo != null)
					{
						m_MonsterInfoList.Add(tBackbagMonsterInfo);
						tBackbagMonsterInfo.Initial(TSequenceAndFilter.s_SequenceMemberList[i]);
					}
				}
			}
		}
		else
		{
			// Fallback path when no filtered list exists. It uses the full member list and also
			// moves the template back to m_SourcePos.
			for (int i = 0; i < TPlayer.Instance.PlayerData.m_MemberList.Count; i++)
			{
				if (i == 0)
				{
					m_MonsterSource.alpha = 1;
					m_MonsterSource.transform.localScale = Vector3.one;
					
					m_MonsterList.Add(m_MonsterSource);
	
					m_MonsterSource.transform.localPosition = m_SourcePos;
					m_MonsterSource.gameObject.SetActive(true);
					
					TBackbagMonsterInfo tBackbagMonsterInfo = m_MonsterSource.GetComponent<TBackbagMonsterInfo>();
					if (tBackbagMonsterInfo != null)
					{
						m_MonsterInfoList.Add(tBackbagMonsterInfo);
						tBackbagMonsterInfo.Initial(TPlayer.Instance.PlayerData.m_MemberList[i]);
					}
				}
				else
				{
					GameObject tGameObject = UnityEngine.Object.Instantiate(m_MonsterSource.gameObject) as GameObject;
					TCoreTools.AddChild(m_MonsterSource.transform.parent, tGameObject.transform);

					int tRowIndex = (i % ROW_COUNT);
					int tColIndex = (i / ROW_COUNT);

					tGameObject.transform.localPosition = m_MonsterSource.transform.localPosition +
						new Vector3(tRowIndex * m_Offset.x, tColIndex * m_Offset.y, 0);
					
					UIWidget tWidget = tGameObject.GetComponent<UIWidget>();
					if (tWidget != null)
					{
						m_MonsterList.Add(tWidget);
					}
					
					TBackbagMonsterInfo tBackbagMonsterInfo = tWidget.GetComponent<TBackbagMonsterInfo>();
					if (tBackbagMonsterInfo != null)
					{
						m_MonsterInfoList.Add(tBackbagMonsterInfo);
						tBackbagMonsterInfo.Initial(TPlayer.Instance.PlayerData.m_MemberList[i]);
					}
				}
			}
		}

		// Must run after all cells are added, because it places cells by walking
		// m_MonsterInfoList.
		ReSort();
		
		// Alpha goes from 0 to 1 over twice the slider time, then FadeInFinish runs the queued
		// callbacks.
		TCoreTools.BlendingToOne(m_Panel, "alpha", TGlobal.s_UISliderTime * 2, Holoville.HOTween.EaseType.EaseInOutSine, 0f, 1, true, FadeInFinish);
	}
	
	protected void FadeInFinish()
	{
		if (m_FadeInCallBack != null)
		{
			m_FadeInCallBack();
			m_FadeInCallBack = null;
		}
	}
	
	/// <summary>
	/// Only queues the callback; it runs when FadeOutFinish is invoked.
	/// </summary>
	public void FadeOut(Action iCallback)
	{
		if (iCallback != null)
		{
			m_FadeOutCallBack += iCallback;
		}
	}
	
	protected void FadeOutFinish()
	{
		if (m_FadeOutCallBack != null)
		{
			m_FadeOutCallBack();
			m_FadeOutCallBack = null;
		}
	}
	
	/// <summary>
	/// Puts every cell into the given mode; statuses other than NORMAL, SELL and SELECT leave the
	/// cells as they are.
	/// </summary>
	public void ChangeStatus(TBackbagUI.STATUS_TYPE iType)
	{
		foreach (UIWidget iWidget in m_MonsterList)
		{
			TBackbagMonsterInfo tBackbagMonsterInfo = iWidget.GetComponent<TBackbagMonsterInfo>();
			if (tBackbagMonsterInfo == null)
				continue;

			switch (iType)
			{
			case TBackbagUI.STATUS_TYPE.NORMAL:
				tBackbagMonsterInfo.ChangeToNormal();
				break;
			case TBackbagUI.STATUS_TYPE.SELL:
				tBackbagMonsterInfo.ChangeToSell();
				break;
			case TBackbagUI.STATUS_TYPE.SELECT:
				tBackbagMonsterInfo.ChangeToSelect();
				break;
			default:
				break;
			}
		}
	}

	/// <summary>
	/// Index 0 is the template, so it is hidden and kept for the next build; the clones are
	/// destroyed. Unity destroys them at the end of the frame.
	/// </summary>
	public void Clear()
	{
		if (m_MonsterList != null)
		{
			for (int i = 0; i < m_MonsterList.Count; i++)
			{
				if (i == 0)
				{
					m_MonsterSource.gameObject.SetActive(false);
				}
				else
				{
					UnityEngine.Object.Destroy(m_MonsterList[i].gameObject);
				}
			}
			
			m_MonsterList.Clear();

			if(m_MonsterInfoList != null)
			{
				m_MonsterInfoList.Clear();
			}
		}
	}

	/// <summary>
	/// Same rebuild as FadeIn but without alpha changes, fading or callbacks. An empty filtered
	/// list returns before ReSort.
	/// </summary>
	public void Refresh()
	{
		if (TPlayer.Instance == null)
			return;
		
		if (TPlayer.Instance.PlayerData.m_ToturialType != TGlobalEnum.TUTORIAL_TYPE.FINISH)
		{
			m_Drag.enabled = false;
			TSequenceAndFilter.se_SequenceType = TGlobalEnum.SEQUENCE_TYPE.TIME;
		}

		PlayerPrefs.SetInt("BagsSortType", (int)TSequenceAndFilter.se_SequenceType);
		
		Clear();
		TBackbagUI.Instance.m_SortText.text = TLocalizationSystem.Instance.GetText(TGlobal.s_SortNameAry[(int)TSequenceAndFilter.se_SequenceType]);

		if (TSequenceAndFilter.s_SequenceMemberList != null)
		{
			if (TSequenceAndFilter.s_SequenceMemberList.Count == 0)
			{
				m_MonsterSource.gameObject.SetActive(false);
				
				return;
			}
			
			m_MonsterSource.gameObject.SetActive(true);
			m_MonsterSource.alpha = 1;
			m_MonsterSource.transform.localScale = Vector3.one;
			
			for (int i = 0; i < TSequenceAndFilter.s_SequenceMemberList.Count; i++)
			{
				if (i == 0)
				{
					m_MonsterList.Add(m_MonsterSource);
					
					TBackbagMonsterInfo tBackbagMonsterInfo = m_MonsterSource.GetComponent<TBackbagMonsterInfo>();
					if (tBackbagMonsterInfo != null)
					{
						m_MonsterInfoList.Add(tBackbagMonsterInfo);
						tBackbagMonsterInfo.Initial(TSequenceAndFilter.s_SequenceMemberList[i]);
					}
				}
				else
				{
					GameObject tGameObject = UnityEngine.Object.Instantiate(m_MonsterSource.gameObject) as GameObject;
					TCoreTools.AddChild(m_MonsterSource.transform.parent, tGameObject.transform);
					
					int tRowIndex = (i % ROW_COUNT);
					int tColIndex = (i / ROW_COUNT);
					
					tGameObject.transform.localPosition = m_MonsterSource.transform.localPosition +
						new Vector3(tRowIndex * m_Offset.x, tColIndex * m_Offset.y, 0);
					
					UIWidget tWidget = tGameObject.GetComponent<UIWidget>();
					if (tWidget != null)
					{
						m_MonsterList.Add(tWidget);
					}
					
					TBackbagMonsterInfo tBackbagMonsterInfo = tWidget.GetComponent<TBackbagMonsterInfo>();
					if (tBackbagMonsterInfo != null)
					{
						m_MonsterInfoList.Add(tBackbagMonsterInfo);
						tBackbagMonsterInfo.Initial(TSequenceAndFilter.s_SequenceMemberList[i]);
					}
				}
			}
		}
		else
		{
			for (int i = 0; i < TPlayer.Instance.PlayerData.m_MemberList.Count; i++)
			{
				if (i == 0)
				{
					m_MonsterSource.alpha = 1;
					m_MonsterSource.transform.localScale = Vector3.one;
					
					m_MonsterList.Add(m_MonsterSource);

					m_MonsterSource.transform.localPosition = m_SourcePos;
					m_MonsterSource.gameObject.SetActive(true);

					TBackbagMonsterInfo tBackbagMonsterInfo = m_MonsterSource.GetComponent<TBackbagMonsterInfo>();
					if (tBackbagMonsterInfo != null)
					{
						m_MonsterInfoList.Add(tBackbagMonsterInfo);
						tBackbagMonsterInfo.Initial(TPlayer.Instance.PlayerData.m_MemberList[i]);
					}
				}
				else
				{
					GameObject tGameObject = UnityEngine.Object.Instantiate(m_MonsterSource.gameObject) as GameObject;
					TCoreTools.AddChild(m_MonsterSource.transform.parent, tGameObject.transform);
					
					int tRowIndex = (i % ROW_COUNT);
					int tColIndex = (i / ROW_COUNT);
					
					tGameObject.transform.localPosition = m_MonsterSource.transform.localPosition +
						new Vector3(tRowIndex * m_Offset.x, tColIndex * m_Offset.y, 0);
					
					UIWidget tWidget = tGameObject.GetComponent<UIWidget>();
					if (tWidget != null)
					{
						m_MonsterList.Add(tWidget);
					}
					
					TBackbagMonsterInfo tBackbagMonsterInfo = tWidget.GetComponent<TBackbagMonsterInfo>();
					if (tBackbagMonsterInfo != null)
					{
						m_MonsterInfoList.Add(tBackbagMonsterInfo);
						tBackbagMonsterInfo.Initial(TPlayer.Instance.PlayerData.m_MemberList[i]);
					}
				}
			}
		}
		
		ReSort();
	}

	/// <summary>
	/// Assigns grid slots in display order. Members of each team whose first slot is in use come
	/// first, in team and then slot order, followed by the remaining cells in list order. For
	/// example, two full teams of three fill indices 0 to 5, so the sixth team member starts the
	/// second line at (0, -140).
	/// </summary>
	public void ReSort()
	{
		int tIndex = 0;

		// Resetting the panel position and clip offset scrolls the view back to its start.
		m_Panel.transform.localPosition = Vector3.zero;
		m_Panel.clipOffset = Vector2.zero;
		
		// Working copy, so placed cells can be removed without changing m_MonsterInfoList.
		List<TBackbagMonsterInfo> tTempMonsterList = new List<TBackbagMonsterInfo>();
		
		for (int i = 0; i < m_MonsterInfoList.Count; i++)
		{
			tTempMonsterList.Add(m_MonsterInfoList[i]);
		}
		
		foreach (TPlayerData.TTeam tTeam in TPlayer.Instance.PlayerData.m_TeamArray)
		{
			for (int i = 0; i < 3; i++)
			{
				// Teams whose first slot holds serial -1 are skipped for all three slots.
				if (tTeam.m_TeamMember[0].m_SerialNumber == -1)
				{
					continue;
				}
				
				foreach (TBackbagMonsterInfo tInfo in tTempMonsterList)
				{
					if (tInfo.Member.m_SerialNumber == tTeam.m_TeamMember[i].m_SerialNumber)
					{
						int tRowIndex = (tIndex % ROW_COUNT);
						int tColIndex = (tIndex / ROW_COUNT);

						tInfo.transform.localPosition = m_SourcePos + new Vector3(tRowIndex * m_Offset.x, tColIndex * m_Offset.y, 0);
						
						// The break right after Remove is required, because continuing a foreach
						// over a changed list throws. A placed member is gone from the copy, so a
						// member found in two teams takes only one slot.
						tTempMonsterList.Remove(tInfo);
						
						tIndex++;
						
						break;
					}
				}
			}
		}
		
		// Cells not on any team follow on directly after the team members, continuing from the
		// current index.
		foreach (TBackbagMonsterInfo tInfo in tTempMonsterList)
		{
			int tRowIndex = (tIndex % ROW_COUNT);
			int tColIndex = (tIndex / ROW_COUNT);

			tInfo.transform.localPosition = m_SourcePos + new Vector3(tRowIndex * m_Offset.x, tColIndex * m_Offset.y, 0);
			
			tIndex++;
		}
	}

	/// <summary>
	/// Updates favourite marks without a rebuild. For each member of the active source list, it
	/// finds the cell with the same serial number and passes that member to SetFavorite. The work
	/// grows with the number of members times the number of cells.
	/// </summary>
	public void RefreshFavourite()
	{
		if (TSequenceAndFilter.s_SequenceMemberList != null)
		{
			if (TSequenceAndFilter.s_SequenceMemberList.Count == 0)
			{
				return;
			}
			
			for (int i = 0; i < TSequenceAndFilter.s_SequenceMemberList.Count; i++)
			{
				foreach (UIWidget iWidget in m_MonsterList)
				{
					TBackbagMonsterInfo tBackbagMonsterInfo = iWidget.GetComponent<TBackbagMonsterInfo>();
					if (tBackbagMonsterInfo.Member.m_SerialNumber == TSequenceAndFilter.s_SequenceMemberList[i].m_SerialNumber)
					{
						tBackbagMonsterInfo.SetFavorite(TSequenceAndFilter.s_SequenceMemberList[i]);
						break;
					}
				}
			}
		}
		else
		{
			for (int i = 0; i < TPlayer.Instance.PlayerData.m_MemberList.Count; i++)
			{
				foreach (UIWidget iWidget in m_MonsterList)
				{
					TBackbagMonsterInfo tBackbagMonsterInfo = iWidget.GetComponent<TBackbagMonsterInfo>();
					if (tBackbagMonsterInfo.Member.m_SerialNumber == TPlayer.Instance.PlayerData.m_MemberList[i].m_SerialNumber)
					{
						tBackbagMonsterInfo.SetFavorite(TPlayer.Instance.PlayerData.m_MemberList[i]);
						break;
					}
				}
			}
		}
	}
}
