/*
 * Shows and animates the stage list of the activity chosen in TEventClassifyItem's static
 * selection. FadeIn reads that island's stage data and the player's pass records, skips stages
 * whose play limit is used up, and fills one entry per remaining stage from the m_Source template
 * or its clones. Resort stacks the entries one screen width to the right, and the next Update
 * slides them in with a stagger and then disables the component. FadeOut slides visible entries
 * out, and FadeOutFinish destroys the clones and deactivates the object. FadeInFinish releases the
 * main-menu mask on every completion path.
 */
using UnityEngine;
using System.Collections.Generic;

public class TEventActivityStage : MonoBehaviour {

	/// <summary>
	/// With up to eight entries, the last entry carries FadeInFinish; with more, index 8 carries it
	/// and later entries slide without stagger.
	/// </summary>
	protected const int ITEM_FADE_TAIL = 8;

	public UIPanel m_Panel;
	public UIWidget m_Source;
	public Vector3 m_Offset;
	
	/// <summary>
	/// The template's position is cached in Awake; slot i sits at m_SourcePos plus i times
	/// m_Offset.
	/// </summary>
	protected Vector3 m_SourcePos;
	/// <summary>
	/// Set by FadeIn; Update consumes it once, then disables the component until the next FadeIn.
	/// </summary>
	protected bool m_IsReadyFadeIn = false;
	/// <summary>
	/// One target-resolution width along x. Entries start this far right and slide back by it.
	/// </summary>
	protected Vector3 m_Outpos;
	
	/// <summary>
	/// Widgets animated by the fades, rebuilt in slot order by Resort from each item's m_Root.
	/// </summary>
	protected List<UIWidget> m_ActivityStageList = new List<UIWidget>();
	protected List<TEventActivityStageItem> m_ActivityStageItemList = new List<TEventActivityStageItem>();

	void Awake()
	{
		m_SourcePos = m_Source.transform.localPosition;

		this.gameObject.SetActive(false);

		m_Outpos = new Vector3(TSystem.Instance.m_TargetResolution.x, 0.0f, 0.0f);
	}

	void OnDisable()
	{
		// Each deactivation resets the panel scroll so the next FadeIn lays entries out with no
		// clip offset.
		m_Panel.clipOffset = Vector2.zero;
		m_Panel.transform.localPosition = Vector3.zero;
	}

	void OnDestroy()
	{
		m_ActivityStageList.Clear(); m_ActivityStageList = null;
		m_ActivityStageItemList.Clear(); m_ActivityStageItemList = null;
		m_FadeOutCallBack = null;
		m_FadeInCallBack = null;
	}
	
	void Update()
	{
		if( m_IsReadyFadeIn )
		{
			// The stagger is half a slider time per entry. For example, with s_UISliderTime 0.4,
			// entry 2 starts at 0.4.
			float sliderTime = TGlobal.s_UISliderTime * 0.5f;
			if( m_ActivityStageList.Count <= ITEM_FADE_TAIL )
			{
				for( int i = 0; i < m_ActivityStageList.Count; ++i )
				{
					UIWidget item = m_ActivityStageList[i];
					item.alpha = 0.0f;
					
					// The last entry has the largest delay, so its slide ends last and carries
					// FadeInFinish.
					if( i == m_ActivityStageList.Count - 1 )
					{
						TCoreTools.LocalPositionTo(item.transform,
					                               item.transform.localPosition - m_Outpos,
					                               TGlobal.s_UISliderTime,
					                               Holoville.HOTween.EaseType.EaseOutSine,
					                               i * sliderTime,
					                               1,
					                               true,
					                           FadeInFinish);
					}
					else
					{
						TCoreTools.LocalPositionTo(item.transform,
					                               item.transform.localPosition - m_Outpos,
					                               TGlobal.s_UISliderTime,
					                               Holoville.HOTween.EaseType.EaseOutSine,
					                               i * sliderTime,
					                               1,
					                               true);
					}
					
					TCoreTools.BlendingToOne(item,
					                         "alpha",
					                         TGlobal.s_UISliderTime,
					                         Holoville.HOTween.EaseType.EaseOutSine,
					                         i * sliderTime,
					                         1,
					                         true);
				}
			}
			else
			{
				for( int i = 0; i < m_ActivityStageList.Count; ++i )
				{
					UIWidget item = m_ActivityStageList[i];
					item.alpha = 0.0f;
					
					// With 10 entries, index 8 carries FadeInFinish after a delay of 8 ×
					// sliderTime; index 9 slides at once but fades after 9 × sliderTime.
					if( i == ITEM_FADE_TAIL )
					{
						TCoreTools.LocalPositionTo(item.transform,
					                               item.transform.localPosition - m_Outpos,
					                               TGlobal.s_UISliderTime,
					                               Holoville.HOTween.EaseType.EaseOutSine,
					                               i * sliderTime,
					                               1,
					                               true,
					                           FadeInFinish);
					}
					else if( i > ITEM_FADE_TAIL )
					{
						TCoreTools.LocalPositionTo(item.transform,
					                               item.transform.localPosition - m_Outpos,
					                               TGlobal.s_UISliderTime,
					                               Holoville.HOTween.EaseType.EaseOutSine,
					                               0.0f,
					                               1,
					                               true);
					}
					else
					{
						TCoreTools.LocalPositionTo(item.transform,
					                               item.transform.localPosition - m_Outpos,
					                               TGlobal.s_UISliderTime,
					                               Holoville.HOTween.EaseType.EaseOutSine,
					                               i * sliderTime,
					                               1,
					                               true);
					}
					
					TCoreTools.BlendingToOne(item,
					                         "alpha",
					                         TGlobal.s_UISliderTime,
					                         Holoville.HOTween.EaseType.EaseOutSine,
					                         i * sliderTime,
					                         1,
					                         true);
				}
			}

			// Update has no other work, so the component is switched off after starting the
			// tweens; FadeIn re-enables it.
			this.enabled = false;
			m_IsReadyFadeIn = false;
		}
	}

	/// <summary>
	/// Reads the island chosen through TEventClassifyItem.s_SelectActivity and s_SelectXMLIndex.
	/// Each early exit below calls FadeInFinish so the mask is released.
	/// </summary>
	public void FadeIn(System.Action iCallback)
	{
		if( TEventClassifyItem.s_SelectActivity == null || TEventClassifyItem.s_SelectActivity.xml_id == null || TEventClassifyItem.s_SelectActivity.xml_id.Count == 0 )
		{
			FadeInFinish();
			return;
		}

		// s_SelectXMLIndex picks which of the activity's xml_ids this list shows.
		string islandId = TEventClassifyItem.s_SelectActivity.xml_id[TEventClassifyItem.s_SelectXMLIndex].id;
		// Get Special Stage Data
		List<TSpecialStageDataCenter.TStageData> xml_data = TSpecialStageDataCenter.Instance.GetIslandStage(islandId);
		if( xml_data == null )
		{
			FadeInFinish();
			return;
		}

		if( TPlayer.Instance.PlayerData.m_ActivityStageStatusData.IsContainsKey(islandId) == false )
		{
			FadeInFinish();
			return;
		}
		
		
		// One pass record per stage; this list drives the entries, not the stage data.
		List<TPlayerData.TStageData> pass_data = TPlayer.Instance.PlayerData.m_ActivityStageStatusData[islandId]; 

		
		if( pass_data == null )
		{
			FadeInFinish();
			return;
		}

		// Synchronize Activity Battle Friend
		if( TGameManager.Instance.e_SynDataType.Has(TGameManager.SYN_DATA_TYPE.BATTLE_FRIEND) )
		{
			TGameManager.Instance.e_SynDataType = TGameManager.Instance.e_SynDataType.Remove(TGameManager.SYN_DATA_TYPE.BATTLE_FRIEND);
			Fenvelin.Network.T2048.TCSend_RequestSynchronizeBattleFriend requestObj = new Fenvelin.Network.T2048.TCSend_RequestSynchronizeBattleFriend();
			TConnectServer.Instance.SendAction(requestObj);
		}
		
		this.gameObject.SetActive(true);
		
		m_ActivityStageList.Clear();
		m_ActivityStageItemList.Clear();

		bool isFirst = true;
		for( int i = 0; i < pass_data.Count; ++i )
		{
			// Activity Play Time Check
			if( TEventClassifyItem.s_SelectActivity.m_PlayTimes.m_Times > 0 && pass_data[i].m_PassCount >= TEventClassifyItem.s_SelectActivity.m_PlayTimes.m_Times )
			{
				TDebug.Log("Activity : "+islandId+" | Stage : "+pass_data[i].m_SerialNumber + " is Pass Over");
				continue;
			}

			if( isFirst == true )
			{
				// The first shown stage reuses the template, which is reactivated in case an
				// earlier empty list hid it.
				m_Source.alpha = 1.0f;	// It triggers error if you don't do this step.
				m_Source.gameObject.SetActive(true);
				m_Source.transform.localPosition = m_SourcePos + m_Outpos;
				TEventActivityStageItem item = m_Source.GetComponent<TEventActivityStageItem>();
				if( item != null )
				{
					TSpecialStageDataCenter.TStageData stageData = null;
					// Stage data is matched by StageNumber against the pass record's serial
					// number. If nothing matches, Initial receives null.
					foreach(TSpecialStageDataCenter.TStageData newData in xml_data )
					{
						if(newData.StageNumber == pass_data[i].m_SerialNumber) 
						{
							stageData = newData;
							break;
						}
					}


					item.Initial(pass_data[i], stageData);
					m_ActivityStageItemList.Add(item);
				}
				isFirst = false;
			}
			else
			{
				// Clones share the template's parent. Resort overwrites this position.
				GameObject target = (GameObject)Instantiate(m_Source.gameObject);
				
				TCoreTools.AddChild(m_Source.transform.parent, target.transform);
				
				target.transform.localPosition = m_Source.transform.localPosition + (i * m_Offset);
				TEventActivityStageItem item = target.GetComponent<UIWidget>().GetComponent<TEventActivityStageItem>();

				if( item != null )
				{
					TSpecialStageDataCenter.TStageData stageData = null;
					foreach(TSpecialStageDataCenter.TStageData newData in xml_data )
					{
						if(newData.StageNumber == pass_data[i].m_SerialNumber)
						{
							stageData = newData;
							break;
						}
					}
					item.Initial(pass_data[i], stageData);
					m_ActivityStageItemList.Add(item);
				}
			}
		}

		m_IsReadyFadeIn = true;
		this.enabled = true;

		// When every stage was filtered out, the template is hidden and finish runs at once
		// without any tween.
		if( m_ActivityStageItemList.Count == 0 )
		{
			m_Source.gameObject.SetActive(false);
			FadeInFinish();
			return;
		}

		// Resort builds m_ActivityStageList, which the Update tweens and FadeOut use.
		Resort();

		if( iCallback != null )
		{
			this.m_FadeInCallBack += iCallback;
		}
	}

	/// <summary>
	/// Runs every queued handler once, clears them and releases the mask, whether reached by a
	/// tween or an early exit.
	/// </summary>
	public void FadeInFinish()
	{
		if( m_FadeInCallBack != null )
		{
			m_FadeInCallBack();
			m_FadeInCallBack = null;
		}

		TMainMenuUI.Instance.DisableMask();
	}
	
	public void FadeOut(System.Action iCallback)
	{

		// With no entries, iCallback runs at once and no tween is scheduled.
		if( m_ActivityStageList.Count == 0 )
		{
			if( iCallback != null )
			iCallback();
			return;
		}

		float sliderTime = TGlobal.s_UISliderTime * 0.5f;
		
		int theLastOne = -1;
		// The first pass finds the highest visible index, whose fade will carry FadeOutFinish.
		for( int i = 0; i < m_ActivityStageList.Count; ++i )
		{
			UIWidget item = m_ActivityStageList[i];
			if( m_Panel.IsVisible(item) )
			{
				theLastOne = i;
			}
		}
		
		// For example, with entries 0 to 4 and only 1 and 3 visible: entry 1 starts at 0, and
		// entry 3 at sliderTime carrying FadeOutFinish.
		int visibleCount = 0;
		for( int i = 0; i < m_ActivityStageList.Count; ++i )
		{
			UIWidget item = m_ActivityStageList[i];
			// Entries out of view fade at once; only visible entries count toward the stagger.
			// If none is visible, the last one's fade carries the finish callback.
			if( !m_Panel.IsVisible(item) )
			{
				TCoreTools.BlendingToZero(item,
				                          "alpha",
				                          TGlobal.s_UISliderTime,
				                          Holoville.HOTween.EaseType.EaseOutSine,
				                          0.0f,
				                          1,
				                          true,
				                          ( theLastOne < 0 && i == m_ActivityStageList.Count - 1 ) ? new Holoville.HOTween.Core.TweenDelegate.TweenCallback(FadeOutFinish) : null);
				continue;
			}
			
			if( i == theLastOne )
			{
				TCoreTools.BlendingToZero(item,
				                          "alpha",
				                          TGlobal.s_UISliderTime,
				                          Holoville.HOTween.EaseType.EaseOutSine,
				                          visibleCount * sliderTime,
				                          1,
				                          true,
				                          FadeOutFinish);
			}
			else
			{
				TCoreTools.BlendingToZero(item,
				                          "alpha",
				                          TGlobal.s_UISliderTime,
				                          Holoville.HOTween.EaseType.EaseOutSine,
				                          visibleCount * sliderTime,
				                          1,
				                          true);
			}
			
			// Visible entries slide back right by one screen width while fading.
			TCoreTools.LocalPositionTo(item.transform,
			                           item.transform.localPosition + m_Outpos,
			                           TGlobal.s_UISliderTime,
			                           Holoville.HOTween.EaseType.EaseOutSine,
			                           visibleCount * sliderTime,
			                           1,
			                           true);
			
			visibleCount++;
		}

		if( iCallback != null )
		{
			// Queued after the tweens are scheduled; FadeOutFinish invokes it once the last tween
			// ends.
			this.m_FadeOutCallBack += iCallback;
		}
	}

	public void FadeOutFinish()
	{
		for( int i = 0; i < m_ActivityStageList.Count; ++i )
		{
			// The template survives for the next FadeIn; only clones are destroyed.
			if( m_ActivityStageList[i] == m_Source ) continue;
			Destroy(m_ActivityStageList[i].gameObject);
		}
		m_ActivityStageList.Clear();
		m_ActivityStageItemList.Clear();

		// Deactivation also runs OnDisable, resetting the panel scroll.
		this.gameObject.SetActive(false);

		if( m_FadeOutCallBack != null )
		{
			m_FadeOutCallBack();
			m_FadeOutCallBack = null;
		}
	}

	/// <summary>
	/// Positions each item at m_SourcePos + i × m_Offset + m_Outpos in item-list order. For
	/// example, with m_Offset (0, -100, 0), slot 3 is 300 below the template and one screen width
	/// right.
	/// </summary>
	public void Resort()
	{
		List<TEventActivityStageItem> theListShow = new List<TEventActivityStageItem>();
		List<TEventActivityStageItem> theListHide = new List<TEventActivityStageItem>();
		foreach( TEventActivityStageItem item in m_ActivityStageItemList )
		{
			theListShow.Add(item);
		}
		
		m_ActivityStageList.Clear();
		
		for( int i = 0; i < theListShow.Count; ++i )
		{
			if( i == 0 )
			{
				theListShow[i].transform.localPosition = m_SourcePos + m_Outpos;
			}
			else
			{
				theListShow[i].transform.localPosition = m_SourcePos + (i * m_Offset) + m_Outpos;
			}
			
			// The widget animated for each entry is its item's m_Root.
			m_ActivityStageList.Add(theListShow[i].m_Root);
		}
		
		for( int i = 0; i < theListHide.Count; ++i )
		{
			theListHide[i].transform.localPosition = m_SourcePos + ((theListShow.Count + i) * m_Offset) + m_Outpos;
			m_ActivityStageList.Add(theListHide[i].m_Root);
		}
		
		theListShow.Clear(); theListShow = null;
		theListHide.Clear(); theListHide = null;
	}

	/// <summary>
	/// Accumulated with += by the fades; invoked once by the finish methods, then nulled.
	/// </summary>
	protected event System.Action m_FadeOutCallBack;
	protected event System.Action m_FadeInCallBack;
}
