/*
 * Builds a vertical list of friend rows from TSequenceAndFilter.s_VillageFriendList. The m_Source
 * widget is reused as row 0 and cloned for the other rows, and each row is placed at m_SourcePos
 * plus m_Offset times its index. FadeIn builds the rows off-screen and raises a flag, and the next
 * Update starts staggered slide-and-fade tweens; one of those tweens carries FadeInFinish, which
 * lifts the menu mask and runs the queued callback. FadeOut slides the rows away, and
 * FadeOutFinish destroys the clones and this object. When AcceptFriend or
 * RemoveDeleteOrRejectFriend drops a row, ReSetPos closes the gap and keeps m_FriendList and
 * m_FriendInfoList index-aligned.
 */
using UnityEngine;
using System.Collections.Generic;
using Fenvelin.Network;
using Fenvelin.Network.T2048;
using Holoville.HOTween;

public class TFriendListGroup : MonoBehaviour
{
	/// <summary>
	/// With more than SHOW_NUM rows, Update hangs FadeInFinish on the row at index SHOW_NUM instead
	/// of the last row. The mask then lifts when that row's tween ends, while rows with larger
	/// delays may still be moving.
	/// </summary>
	protected const int SHOW_NUM = 5;
	
	protected static TFriendListGroup s_Instance = null;
	
	public UIWidget m_Source;
	public Vector3 m_Offset;
	
	/// <summary>
	/// Rows in display order: index 0 is m_Source after a fill, the rest are clones. Entry i here
	/// and entry i of m_FriendInfoList belong to the same row, which FixedUpdate and ReSetPos
	/// depend on.
	/// </summary>
	protected List<UIWidget> m_FriendList = new List<UIWidget>();
	
	protected List<TFriendInfo> m_FriendInfoList = new List<TFriendInfo>();
	
	/// <summary>
	/// Static switch read by RemoveDeleteOrRejectFriend: true removes and deletes an existing
	/// friend, false removes and rejects an invite. Other code must set it before the call.
	/// </summary>
	public static bool s_IsFriend = false;
	
	/// <summary>
	/// Layout position of the source row, captured in Awake before anything moves it; slot i always
	/// targets m_SourcePos + m_Offset*i.
	/// </summary>
	protected Vector3 m_SourcePos = Vector3.zero;
	
	/// <summary>
	/// Set by FadeIn and consumed by the next Update, so the tweens start only after all rows for
	/// that fill exist.
	/// </summary>
	protected bool m_IsReadyFadeIn = false;
	
	public UIPanel m_Panel;
	
	/// <summary>
	/// Callbacks accumulate with += and are run once, then cleared, by FadeOutFinish and
	/// FadeInFinish respectively.
	/// </summary>
	protected event System.Action	m_FadeOutCallBack;
	protected event System.Action	m_FadeInCallBack;
	public static TFriendListGroup Instance
	{
		get { return s_Instance;}
	}
	public static void LoadData()
	{
		TPrefabLoader.LoadPrefabWithInstance("FriendListRoot",
			"UI",
			null,
			string.Empty,
			true);
	}
	private static void LoadFinish(GameObject iObj)
	{
		if(iObj == null)
			return;
	}
	/// <summary>
	/// The first instance records the source row's position and hides the template; any later
	/// instance destroys its own GameObject, so only one list is live. m_Source must be assigned
	/// before Awake runs.
	/// </summary>
	private void Awake()
	{
		if(s_Instance == null)
		{
			s_Instance = this;
			m_SourcePos = m_Source.transform.localPosition;
			m_Source.cachedGameObject.SetActive(false);
		}
		else
		{
			GameObject.Destroy(gameObject);
		}
	}
	/// <summary>
	/// s_Instance is cleared only when it points at this object, so destroying a duplicate does not
	/// unregister the live list.
	/// </summary>
	private void OnDestroy()
	{
		if(s_Instance == this)s_Instance = null;
		m_FriendList.Clear();
		m_FriendList = null;
		m_FriendInfoList.Clear();
		m_FriendInfoList = null;
		m_FadeOutCallBack = null;
		m_FadeInCallBack = null;
	}
	/// <summary>
	/// Runs once per FadeIn. iOffset is half the slide time and row i starts after i*iOffset; with
	/// s_UISliderTime 0.4, iOffset is 0.2 and row 3 starts at 0.6 s and ends at 1.0 s. Each row's
	/// alpha is zeroed first so its blend to one is seen.
	/// </summary>
	private void Update()
	{
		if(m_IsReadyFadeIn == true)
		{
			m_IsReadyFadeIn = false;
			float iOffset = TGlobal.s_UISliderTime * 0.5f;
			// With at most SHOW_NUM rows, the last row has the largest delay and finishes last, so
			// its position tween carries FadeInFinish.
			if(m_FriendList.Count <= SHOW_NUM)
			{
				for(int i=0; i<m_FriendList.Count; i++)
				{
					UIWidget iWidget = m_FriendList[i];
					iWidget.alpha = 0.0f;
					if(i == m_FriendList.Count -1)
					{
						TCoreTools.LocalPositionTo(
							iWidget.transform,//Obj
							m_SourcePos+m_Offset*i, //To
							TGlobal.s_UISliderTime, //Time
							EaseType.EaseOutSine,
							i*iOffset,
							1, //LoopTimes
							true,
							FadeInFinish,
							null,
							false,
							false);
						
						TCoreTools.BlendingToOne(iWidget,
							"alpha", //OptionName
							TGlobal.s_UISliderTime,//Time
							EaseType.EaseOutSine,//Ease
							i*iOffset,
							1, //LoopTimes
							true,//LocalPosition
							null,//Callback
							null,//FinishCallback
							false,//LoopCallbackFinish
							false); //MapPosition
					}
					else
					{
						TCoreTools.LocalPositionTo(
							iWidget.transform,//Obj
							m_SourcePos+m_Offset*i, //To
							TGlobal.s_UISliderTime, //Time
							EaseType.EaseOutSine,
							i*iOffset);
						
						TCoreTools.BlendingToOne(iWidget,
							"alpha", //OptionName
							TGlobal.s_UISliderTime,//Time
							EaseType.EaseOutSine,//Ease
							i*iOffset,
							1, //LoopTimes
							true,//LocalPosition
							null,//Callback
							null,//FinishCallback
							false,//LoopCallbackFinish
							false); //MapPosition
					}
				}
			}
			else
			{
				for(int i=0; i<m_FriendList.Count; i++)
				{
					UIWidget iWidget = m_FriendList[i];
					iWidget.alpha = 0.0f;
					// Row SHOW_NUM (the sixth row) carries FadeInFinish here, whatever the list
					// length.
					if(i == SHOW_NUM)
					{
						TCoreTools.LocalPositionTo(
							iWidget.transform,//Obj
							m_SourcePos+m_Offset*i, //To
							TGlobal.s_UISliderTime, //Time
							EaseType.EaseOutSine,
							i*iOffset,
							1, //LoopTimes
							true,
							FadeInFinish,
							null,
							false,
							false);
						
						TCoreTools.BlendingToOne(iWidget,
							"alpha", //OptionName
							TGlobal.s_UISliderTime,//Time
							EaseType.EaseOutSine,//Ease
							i*iOffset,
							1, //LoopTimes
							true,//LocalPosition
							null,//Callback
							null,//FinishCallback
							false,//LoopCallbackFinish
							false); //MapPosition
					}
					else
					{
						TCoreTools.LocalPositionTo(
							iWidget.transform,//Obj
							m_SourcePos+m_Offset*i, //To
							TGlobal.s_UISliderTime, //Time
							EaseType.EaseOutSine,
							i*iOffset);
						
						TCoreTools.BlendingToOne(iWidget,
							"alpha", //OptionName
							TGlobal.s_UISliderTime,//Time
							EaseType.EaseOutSine,//Ease
							i*iOffset,
							1, //LoopTimes
							true,//LocalPosition
							null,//Callback
							null,//FinishCallback
							false,//LoopCallbackFinish
							false); //MapPosition
					}
				}	
			}
		}
	}
	/// <summary>
	/// Turns each row's m_DataRoot on only while the panel's clip area shows that row's widget.
	/// Index i in m_FriendList is read against index i in m_FriendInfoList, so both lists must
	/// match in length and order.
	/// </summary>
	private void FixedUpdate()
	{
		if(m_Panel != null)
		{
			for(int i=0; i<m_FriendList.Count; i++)
			{
				if(m_Panel.IsVisible(m_FriendList[i]))
				{
					m_FriendInfoList[i].m_DataRoot.SetActive(true);
				}
				else
				{
					m_FriendInfoList[i].m_DataRoot.SetActive(false);
				}
			}
		}	
	}
	/// <summary>
	/// Rebuilds the rows from the village friend list and arms the Update animation. When the
	/// tutorial is finished, TSequenceAndFilter.SequenceAndFilter(false) runs first. The panel's
	/// position and clip offset are reset so the list starts scrolled to the top.
	/// </summary>
	public void FadeIn(System.Action iCallback = null)
	{
		if(TPlayer.Instance.PlayerData.m_ToturialType == TGlobalEnum.TUTORIAL_TYPE.FINISH)
			TSequenceAndFilter.SequenceAndFilter(false);
		
		List<TPlayerData.TFriendData> iFriendList = null;
		
		if(m_Panel != null)
		{
			m_Panel.transform.localPosition = Vector2.zero;
			m_Panel.clipOffset = Vector2.zero;
		}		
		iFriendList = TSequenceAndFilter.s_VillageFriendList;
		// Rows of an earlier fade-in are taken down first: the clones are destroyed and the source
		// row hidden.
		for(int i=0; i<m_FriendList.Count; i++)
		{
			if(m_FriendList[i] == m_Source)
			{
				m_Source.gameObject.SetActive(false);
			}
			else
			{
				GameObject.Destroy(m_FriendList[i].gameObject);
			}
		}
		// With a null or empty list, both lists are cleared, this object is hidden and iCallback
		// runs at once. No mask was enabled on this path, so none is lifted.
		if(iFriendList == null || iFriendList.Count == 0)
		{
			m_FriendList.Clear();
			m_FriendInfoList.Clear();
			if(gameObject != null)
				gameObject.SetActive(false);
			if(iCallback != null)
				iCallback();
			return;
		}
		// The mask stays on until FadeInFinish calls DisableMask.
		TMainMenuUI.Instance.EnableMask(null);
		m_FriendList.Clear();
		m_FriendInfoList.Clear();
		for(int i=0; i<iFriendList.Count; i++)
		{
			if(i == 0)
			{
				m_Source.gameObject.SetActive(true);
				m_Source.alpha = 1.0f;
				// Row 0 is pushed right by the larger of the target resolution width and
				// Screen.width so it starts off-screen. With a target of 1280 and a screen of
				// 1920, it moves +1920 on x. Update then tweens it back to m_SourcePos.
				m_Source.transform.localPosition += new Vector3(Mathf.Max(TSystem.Instance.m_TargetResolution.x, Screen.width), 0, 0);
				m_FriendList.Add(m_Source);
				m_FriendInfoList.Add(m_Source.GetComponent<TFriendInfo>());
				TFriendInfo iFriendInfo = m_Source.GetComponent<TFriendInfo>();
				if(iFriendInfo != null)
				{
					iFriendInfo.Initial(iFriendList[i], i);
				}
			}
			else
			{
				GameObject iObj = (GameObject)Instantiate(m_Source.gameObject);
            	TCoreTools.AddChild(m_Source.transform.parent, iObj.transform);
				// Clones are placed relative to the already shifted source, so each starts
				// off-screen at its own slot offset.
				iObj.transform.localPosition = m_Source.transform.localPosition+m_Offset*i;
				UIWidget iWidget = iObj.GetComponent<UIWidget>();
				
				m_FriendList.Add(iWidget);
				m_FriendInfoList.Add(iWidget.GetComponent<TFriendInfo>());
				TFriendInfo iFriendInfo = iWidget.GetComponent<TFriendInfo>();
				if(iFriendInfo != null)
				{
					iFriendInfo.Initial(iFriendList[i], i);
				}
			}
		}
		m_IsReadyFadeIn = true;
		if(iCallback != null)	
			m_FadeInCallBack += iCallback;
	}
	/// <summary>
	/// Runs when the marked row's position tween ends. It lifts the mask, then runs every queued
	/// fade-in callback once.
	/// </summary>
	public void FadeInFinish()
	{
		TMainMenuUI.Instance.DisableMask();
		if(m_FadeInCallBack != null)
		{
			m_FadeInCallBack();
			m_FadeInCallBack = null;
		}
	}
	/// <summary>
	/// With no rows, unused assets are unloaded, this object is destroyed and iCallback runs
	/// immediately. Otherwise each visible row fades out and slides right by one screen width, and
	/// hidden rows fade with no delay.
	/// </summary>
	public	void FadeOut(System.Action iCallback)
	{
		if(m_FriendList == null || m_FriendList.Count == 0)
		{
			Resources.UnloadUnusedAssets();	
			m_FriendList.Clear();
			m_FriendInfoList.Clear();
			GameObject.Destroy(gameObject);
			if(iCallback != null)
				iCallback();
			return;
		}
		TMainMenuUI.Instance.EnableMask(null);
		float iOffset = TGlobal.s_UISliderTime * 0.5f;
		int iStopIndex = -1;
		for(int i=0; i<m_FriendList.Count; i++)
		{
			UIWidget iWidget = m_FriendList[i];
			// The last visible row gets FadeOutFinish; with no visible rows, the last row's fade
			// carries it.
			if(m_Panel.IsVisible(iWidget) == true)
			{
				iStopIndex = i;
			}
		}
		// k counts only visible rows, so the first visible row starts without delay whatever its
		// index. If rows 3, 4 and 5 are visible, their delays are 0, iOffset and 2*iOffset.
		int k=0;
		for(int i=0; i<m_FriendList.Count; i++)
		{
			UIWidget iWidget = m_FriendList[i];
			if(m_Panel.IsVisible(iWidget))
			{
				if(i == iStopIndex)
				{
					TCoreTools.BlendingToZero(iWidget,"alpha",
					TGlobal.s_UISliderTime, //Time
					EaseType.EaseOutSine,
					k * iOffset,
					1, //LoopTimes
					true, //MapPosition
					FadeOutFinish);
				}
				else
				{
					TCoreTools.BlendingToZero(iWidget,"alpha",
					TGlobal.s_UISliderTime, //Time
					EaseType.EaseOutSine,
					k * iOffset,
					1, //LoopTimes
					true, //MapPosition
					null);
				}
				TCoreTools.LocalPositionTo(
					iWidget.transform,//Obj
					iWidget.transform.localPosition+
						new Vector3(Mathf.Max(TSystem.Instance.m_TargetResolution.x,Screen.width  ),0,0), //To
					TGlobal.s_UISliderTime, //Time
					EaseType.EaseOutSine,
					k * iOffset
					);
				k++;
			}
			else
			{
				TCoreTools.BlendingToZero(iWidget,"alpha",
					TGlobal.s_UISliderTime, //Time
					EaseType.EaseOutSine,
					0.0f,
					1, //LoopTimes
					true, //MapPosition
					(iStopIndex < 0 && i == m_FriendList.Count - 1) ? new Holoville.HOTween.Core.TweenDelegate.TweenCallback(FadeOutFinish) : null);
			}
		}
		// The callback runs from FadeOutFinish after the rows are gone, not here.
		if(iCallback != null)
			m_FadeOutCallBack += iCallback;
	}
	
	/// <summary>
	/// Lifts the mask, destroys every clone, clears both lists and unloads unused assets. It then
	/// runs the queued callbacks and destroys this object, which clears s_Instance through
	/// OnDestroy.
	/// </summary>
	public	void FadeOutFinish()
	{
		TMainMenuUI.Instance.DisableMask();
		for(int i=0; i<m_FriendList.Count; i++)
		{
			if(m_FriendList[i] == m_Source)
			{
				continue;
			}
			GameObject.Destroy(m_FriendList[i].gameObject);
		}
		m_FriendList.Clear();
		m_FriendInfoList.Clear();
		Resources.UnloadUnusedAssets();	
		if(m_FadeOutCallBack != null)
		{
			m_FadeOutCallBack();
			m_FadeOutCallBack = null;
		}
		GameObject.Destroy(gameObject);
	}
	
	/// <summary>
	/// Rebuilds the rows like FadeIn but without the slide, placing each row directly at its slot
	/// and fading the whole panel in with OpenPanel. On a null list no rows are built; on an empty
	/// list the loop adds nothing and the source stays hidden.
	/// </summary>
	public void Refresh()
	{
		
		List<TPlayerData.TFriendData> iFriendList = null;
				
		iFriendList = TSequenceAndFilter.s_VillageFriendList;
		
		if(m_Panel != null)
		{
			m_Panel.transform.localPosition = Vector2.zero;
			m_Panel.clipOffset = Vector2.zero;
		}
		
		for(int i=0; i<m_FriendList.Count; i++)
		{	
			// Compared by reference, as in FadeIn: after row 0 was removed, index 0 is a clone.
			if(m_FriendList[i] == m_Source)
			{
				m_Source.gameObject.SetActive(false);
			}
			else
			{
				GameObject.Destroy(m_FriendList[i].gameObject);
			}
		}
		m_FriendList.Clear();
		m_FriendInfoList.Clear();
		TVillage.Instance.RefreshSortLabel();
		if(iFriendList == null)
		{
			m_Source.gameObject.SetActive(false);
			OpenPanel();
			return;
		}
		
		
		for(int i=0; i<iFriendList.Count; i++)
		{
			if(i == 0)
			{
				m_Source.gameObject.SetActive(true);
				m_Source.alpha = 1.0f;
				// The source row is set back to m_SourcePos outright, instead of being shifted as
				// in FadeIn, so it appears in place.
				m_Source.transform.localPosition = m_SourcePos;
				m_FriendList.Add(m_Source);
				m_FriendInfoList.Add(m_Source.GetComponent<TFriendInfo>());
				TFriendInfo iFriendInfo = m_Source.GetComponent<TFriendInfo>();
				if(iFriendInfo != null)
				{
					iFriendInfo.Initial(iFriendList[i], i);
				}
			}
			else
			{
				GameObject iObj = (GameObject)Instantiate(m_Source.gameObject);
            	TCoreTools.AddChild(m_Source.transform.parent, iObj.transform);
				iObj.transform.localPosition = m_SourcePos+m_Offset*i;
				UIWidget iWidget = iObj.GetComponent<UIWidget>();
				
				m_FriendList.Add(iWidget);
				m_FriendInfoList.Add(iWidget.GetComponent<TFriendInfo>());
				TFriendInfo iFriendInfo = iWidget.GetComponent<TFriendInfo>();
				if(iFriendInfo != null)
				{
					iFriendInfo.Initial(iFriendList[i], i);
				}
			}
		}
		OpenPanel();
	}
	
	/// <summary>
	/// Fades the whole panel's alpha to zero over s_UISliderTime on a linear ease with no delay.
	/// Row positions and the lists are left unchanged; OpenPanel is the reverse.
	/// </summary>
	public void ClosePanel()
	{
		TCoreTools.BlendingToZero(m_Panel,"alpha",
			TGlobal.s_UISliderTime, //Time
			EaseType.Linear,
			0.0f,
			1, //LoopTimes
			true, //MapPosition
			null);
	}
	public void OpenPanel()
	{
		TCoreTools.BlendingToOne(m_Panel,"alpha",
			TGlobal.s_UISliderTime, //Time
			EaseType.Linear,
			0.0f,
			1, //LoopTimes
			true, //MapPosition
			null);
	}
	
	/// <summary>
	/// Removes the row at iIndex locally, then drops the invite from the player's data and sends
	/// the accept action to the server. iIndex must be a valid row index.
	/// </summary>
	public void AcceptFriend(TPlayerData.TFriendData iFriend, int iIndex)
	{
		if(iFriend == null)
			return;
		
		ReSetPos(iIndex);
		TPlayer.Instance.RemoveFriendInvite(iFriend.m_PlayerID);
		TConnectServer.Instance.SendAction(new TCSend_AcceptInviteFriend(iFriend));
	}
	
	public void RemoveDeleteOrRejectFriend(TPlayerData.TFriendData iFriend, int iIndex)
	{
		if(iFriend == null)
			return;
		
		// An index past the last row returns before anything is changed or sent.
		if(iIndex > m_FriendList.Count-1)
			return;
		
		ReSetPos(iIndex);
		if(s_IsFriend == true)
		{
			TPlayer.Instance.RemoveFriend(iFriend.m_PlayerID);	
			TConnectServer.Instance.SendAction(new TCSend_DeleteFriend(iFriend));
		}
		else
		{
			TPlayer.Instance.RemoveFriendInvite(iFriend.m_PlayerID);
			TConnectServer.Instance.SendAction(new TCSend_RejectInviteFriend(iFriend));
		}
	}
	/// <summary>
	/// Moves every row after iIndex up one slot and renumbers the info entries, then removes row
	/// iIndex; the m_Source row is only hidden, a clone is destroyed.
	/// </summary>
	protected void ReSetPos(int iIndex)
	{
		// When iIndex is the last row, nothing needs to move. For 4 rows with iIndex 1, row 2
		// moves to slot 1 and row 3 to slot 2; index 1 is then removed, leaving 3 rows.
		if(iIndex < m_FriendList.Count-1)
		{
			for(int i=iIndex; i<m_FriendList.Count; i++)
			{
				// Stops when there is no row after i to pull up.
				if(i+1 > m_FriendList.Count - 1)
					break;
				m_FriendList[i+1].cachedTransform.localPosition = m_SourcePos + m_Offset*i;
				// The entry moving to slot i takes index i, where it sits after the removal below.
				m_FriendInfoList[i+1].m_Index = i;
			}
		}
		if(m_FriendList[iIndex] == m_Source)
		{
			m_FriendList[iIndex].cachedGameObject.SetActive(false);
		}
		else
		{
			GameObject.Destroy(m_FriendList[iIndex].cachedGameObject);
		}
		m_FriendList.RemoveAt(iIndex);
		m_FriendInfoList.RemoveAt(iIndex);
	}
}
