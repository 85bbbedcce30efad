/*
 * Builds and animates a scrolling list of event-activity entries. FadeIn filters the activities
 * reported by TBOManager and fills one entry per xml_id. The first entry reuses the m_Source
 * template and each later entry is a clone of it; Resort then stacks them one screen width to the
 * right of their slots. The next Update starts the staggered slide-in tweens, and FadeInFinish
 * runs the queued callbacks and releases the main-menu mask. FadeOut slides visible entries back
 * out, and FadeOutFinish destroys the clones, keeps the template and deactivates the object.
 */
using UnityEngine;
using System.Collections.Generic;

public class TEventActivityClassify : MonoBehaviour {

	/// <summary>
	/// Slide-in cut-off. With up to eight entries, the last entry's tween carries FadeInFinish.
	/// With more, the entry at index 8 carries it and later entries slide with no stagger.
	/// </summary>
	protected const int ITEM_FADE_TAIL = 8;

	public UIPanel m_Panel;
	public UIWidget m_Source;
	public Vector3 m_Offset;

	/// <summary>
	/// The template's editor position, cached in Awake before any tween moves it; slot i sits at
	/// m_SourcePos plus i times m_Offset.
	/// </summary>
	protected Vector3 m_SourcePos;
	/// <summary>
	/// Set by FadeIn so the tweens start on the following Update, then cleared so they start only
	/// once.
	/// </summary>
	protected bool m_IsReadyFadeIn = false;
	/// <summary>
	/// One target-resolution width along x. Entries are placed this far right of their slot and
	/// tween back by it on fade-in, or forward by it on fade-out.
	/// </summary>
	protected Vector3 m_Outpos;

	/// <summary>
	/// Widgets animated by the fades, in slot order, rebuilt by Resort from each item's m_Root.
	/// </summary>
	protected List<UIWidget> m_ClassifyList = new List<UIWidget>();
	protected List<TEventClassifyItem> m_ClassifyItemList = new List<TEventClassifyItem>();

	/// <summary>
	/// Objects queued by Remove and destroyed in the next LateUpdate.
	/// </summary>
	protected List<GameObject> m_DestroyList = new List<GameObject>();

	void Awake()
	{
		m_SourcePos = m_Source.transform.localPosition;

		// Starts hidden; FadeIn activates the object only when there is something to show.
		this.gameObject.SetActive(false);

		m_Outpos = new Vector3(TSystem.Instance.m_TargetResolution.x, 0.0f, 0.0f);
	}

	void OnDisable()
	{
		// Deactivation, including the one in FadeOutFinish, resets the panel's scroll so the next
		// FadeIn lays entries out with no clip offset.
		m_Panel.clipOffset = Vector2.zero;
		m_Panel.transform.localPosition = Vector3.zero;
	}

	void OnDestroy()
	{
		m_ClassifyList.Clear(); m_ClassifyList = null;
		m_ClassifyItemList.Clear(); m_ClassifyItemList = null;
		m_DestroyList.Clear (); m_DestroyList = null;
		m_FadeOutCallBack = null;
		m_FadeInCallBack = null;
	}

	void LateUpdate()
	{
		foreach( GameObject obj in m_DestroyList )
		{
			// Objects already destroyed elsewhere compare equal to null under Unity's overloaded
			// equality and are skipped.
			if( obj != null ) Destroy(obj);
		}

		m_DestroyList.Clear();
	}

	void Update()
	{
		if( m_IsReadyFadeIn )
		{
			// An activated list can end up empty when every entry failed Initial; the callbacks
			// and mask are still released here.
			if( m_ClassifyList.Count == 0 )
			{
				TDebug.Warning("m_ClassifyList.Count == 0");
				FadeInFinish();
				m_IsReadyFadeIn = false;
				return;
			}

			// Each entry starts half a slider time after the previous one. For example, with
			// s_UISliderTime 0.4, entry 3 starts its slide and its fade at 0.6.
			float sliderTime = TGlobal.s_UISliderTime * 0.5f;
			if( m_ClassifyList.Count <= ITEM_FADE_TAIL )
			{
				for( int i = 0; i < m_ClassifyList.Count; ++i )
				{
					UIWidget item = m_ClassifyList[i];
					// Zeroed first so each fade starts from invisible, not from whatever alpha the
					// template or clone had.
					item.alpha = 0.0f;

					// The last entry has the largest delay, so its slide ends last and carries
					// FadeInFinish.
					if( i == m_ClassifyList.Count - 1 )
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
				for( int i = 0; i < m_ClassifyList.Count; ++i )
				{
					UIWidget item = m_ClassifyList[i];
					item.alpha = 0.0f;

					// With 12 entries, index 8 ends the sequence after a delay of 8 × sliderTime.
					// Indices 9 to 11 slide with no delay, but their alpha still waits i ×
					// sliderTime.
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

			m_IsReadyFadeIn = false;
		}
	}

	public void FadeIn(System.Action iCallback)
	{
		// Shows only when at least one entry survives the filters below; the callback is queued at
		// the end and fired by FadeInFinish.
		List<TActivityInfo> list = TBOManager.Instance.GetActivity();

		// With no events the screen is never activated, but the callback still runs and the mask is
		// released.
		if( list == null || list.Count == 0 )
		{
			TDebug.Warning("NO Activity");
			if( iCallback != null )
			this.m_FadeInCallBack += iCallback;
			FadeInFinish();
			return;
		}

		this.gameObject.SetActive(true);

		m_ClassifyList.Clear();
		m_ClassifyItemList.Clear();

		// Any buff-stage selection held globally is cleared each time the list is rebuilt.
		TGlobal.s_SelectBuffStageData = null;
		TGlobal.s_SelectBuffStageInfo = null;

		bool isFirst = true;
		for( int i = 0; i < list.Count; ++i )
		{
			if( list[i].xml_id == null )
			{
				TDebug.Warning("NO xml_id");
				continue;
			}

			// A to_date of 0 skips the time check. Otherwise the activity is dropped when the
			// window from from_date to to_date, checked in TSystem's time zone, does not hold.
			if( list[i].to_date != 0 && TTools.IsTimeOK(list[i].from_date, list[i].to_date, TSystem.Instance.m_TimeZone) == false )
			{
				continue;
			}

			// With a play limit, the first xml_id must have stage status and stage data. The
			// activity is dropped only when the status covers at least as many stages as the data
			// and every one has reached the limit. For example, with m_Times 3 and two stages,
			// pass counts 3 and 5 drop it, while 3 and 1 keep it.
			if( list[i].m_PlayTimes.m_Times > 0 )
			{
				string id = list[i].xml_id[0].id;

				if( TPlayer.Instance.PlayerData.m_ActivityStageStatusData.ContainsKey(id) == false )
				{
					continue;
				}

				List<TSpecialStageDataCenter.TStageData> xmlData = TSpecialStageDataCenter.Instance.GetIslandStage(id);

				if( xmlData == null )
				{
					continue;
				}

				if( xmlData.Count == 0 )
				{
					continue;
				}

				if( TPlayer.Instance.PlayerData.m_ActivityStageStatusData[id].Count >= xmlData.Count )
				{
					bool isOver = true;
					for( int k = 0; k < TPlayer.Instance.PlayerData.m_ActivityStageStatusData[id].Count; ++k )
					{
						if( TPlayer.Instance.PlayerData.m_ActivityStageStatusData[id][k].m_PassCount < list[i].m_PlayTimes.m_Times )
						{
							isOver = false;
							break;
						}
					}

					if( isOver ) continue;
				}
			}

			// Each xml_id of a kept activity yields its own entry, with j telling Initial which
			// one.
			for( int j = 0; j < list[i].xml_id.Count; ++j )
			{
				// The first entry reuses m_Source. If its Initial fails, isFirst stays true, so
				// the next entry tries the template again.
				if( isFirst == true )
				{
					m_Source.alpha = 1.0f;
					m_Source.transform.localPosition = m_SourcePos + m_Outpos;
					TEventClassifyItem classify = m_Source.GetComponent<TEventClassifyItem>();
					if( classify != null )
					{
						if( classify.Initial(list[i], j) == false )
						{
							continue;
						}
						m_ClassifyItemList.Add(classify);
					}

					isFirst = false;
				}
				else
				{
					// Clones share the template's parent. This position is overwritten by Resort.
					GameObject target = (GameObject)Instantiate(m_Source.gameObject);
					TCoreTools.AddChild(m_Source.transform.parent, target.transform);
					target.transform.localPosition = m_Source.transform.localPosition + (i * m_Offset);
					TEventClassifyItem classify = target.GetComponent<TEventClassifyItem>();
					if( classify != null )
					{
						if( classify.Initial(list[i], j) == false )
						{
							// A clone that fails Initial is destroyed at once and never listed.
							Destroy(target);
							continue;
						}
						m_ClassifyItemList.Add(classify);
					}
				}
			}
		}

		// Resort turns m_ClassifyItemList into the positioned m_ClassifyList that Update and
		// FadeOut animate.
		Resort();

		m_IsReadyFadeIn = true;

		if( iCallback != null )
		{
			this.m_FadeInCallBack += iCallback;
		}
	}

	/// <summary>
	/// Called by the last sliding entry's tween or directly on empty lists. Every handler added
	/// since the last finish runs once and is then cleared, and the mask is released on each call.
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
		// With no entries, the object is finished at once and iCallback is called directly rather
		// than queued.
		if( m_ClassifyList.Count == 0 )
		{
			FadeOutFinish ();
			if( iCallback != null )
			iCallback();
			return;
		}

		float sliderTime = TGlobal.s_UISliderTime * 0.5f;

		int theLastOne = -1;
		// The first pass finds the highest index the panel still shows; that entry will carry
		// FadeOutFinish.
		for( int i = 0; i < m_ClassifyList.Count; ++i )
		{
			UIWidget item = m_ClassifyList[i];
			if( m_Panel.IsVisible(item) )
			{
				theLastOne = i;
			}
		}

		int visibleCount = 0;
		// For example, with entries 0 to 5 and only 2 to 4 visible: entry 2 starts at 0, entry 3
		// at sliderTime, and entry 4 at 2 × sliderTime carrying FadeOutFinish, while 0, 1 and 5
		// fade at once.
		for( int i = 0; i < m_ClassifyList.Count; ++i )
		{
			UIWidget item = m_ClassifyList[i];
			if( !m_Panel.IsVisible(item) )
			{
				// Entries scrolled out of view only fade, with no delay and no slide, so the
				// stagger counts visible entries only. If none is visible, the last one's fade
				// carries the finish callback.
				TCoreTools.BlendingToZero(item,
				                          "alpha",
				                          TGlobal.s_UISliderTime,
				                          Holoville.HOTween.EaseType.EaseOutSine,
				                          0.0f,
				                          1,
				                          true,
				                          ( theLastOne < 0 && i == m_ClassifyList.Count - 1 ) ? new Holoville.HOTween.Core.TweenDelegate.TweenCallback(FadeOutFinish) : null);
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
			
			// Visible entries also slide right by one screen width, the reverse of the fade-in.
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
			// Queued after the tweens are scheduled, so it runs when FadeOutFinish fires at the
			// end of the last tween.
			this.m_FadeOutCallBack += iCallback;
		}
	}

	public void FadeOutFinish()
	{
		for( int i = 0; i < m_ClassifyList.Count; ++i )
		{
			// The template is kept for the next FadeIn; every clone is destroyed.
			if( m_ClassifyList[i] == m_Source ) continue;
			Destroy(m_ClassifyList[i].gameObject);
		}
		m_ClassifyList.Clear();
		m_ClassifyItemList.Clear();

		// Deactivation also runs OnDisable, which resets the panel scroll.
		this.gameObject.SetActive(false);

		if( m_FadeOutCallBack != null )
		{
			m_FadeOutCallBack();
			m_FadeOutCallBack = null;
		}
	}

	/// <summary>
	/// Places entries in item-list order: slot i goes to m_SourcePos + i × m_Offset + m_Outpos. For
	/// example, with m_Offset (0, -120, 0), slot 2 sits 240 below the template and one screen width
	/// to the right.
	/// </summary>
	public void Resort()
	{
		List<TEventClassifyItem> theListShow = new List<TEventClassifyItem>();
		List<TEventClassifyItem> theListHide = new List<TEventClassifyItem>();
		foreach( TEventClassifyItem item in m_ClassifyItemList )
		{
			theListShow.Add(item);
		}

		m_ClassifyList.Clear();
		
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
			
			// The animated widget is the item's m_Root, not the item's own transform.
			m_ClassifyList.Add(theListShow[i].m_Root);
		}
		
		for( int i = 0; i < theListHide.Count; ++i )
		{
			theListHide[i].transform.localPosition = m_SourcePos + ((theListShow.Count + i) * m_Offset) + m_Outpos;
			m_ClassifyList.Add(theListHide[i].m_Root);
		}
		
		theListShow.Clear(); theListShow = null;
		theListHide.Clear(); theListHide = null;
	}

	/// <summary>
	/// Takes an entry out of both lists at once so later fades skip it. Its object is destroyed in
	/// LateUpdate, not here.
	/// </summary>
	public void Remove(TEventClassifyItem iObj)
	{
		if( iObj == null ) return;

		foreach( TEventClassifyItem item in m_ClassifyItemList )
		{
			if( item != null && item == iObj )
			{
				// Removing inside the foreach is followed immediately by break, so the enumerator
				// is never advanced after the change.
				m_ClassifyItemList.Remove(iObj);
				break;
			}
		}

		UIWidget widget = iObj.GetComponent<UIWidget>();
		if( widget != null )
		{
			foreach( UIWidget item in m_ClassifyList )
			{
				if( item != null && item == widget )
				{
					m_ClassifyList.Remove(widget);
					break;
				}
			}
		}

		m_DestroyList.Add(iObj.gameObject);
	}

	/// <summary>
	/// Accumulated with += by the fades; each is invoked once by its finish method and then nulled.
	/// </summary>
	protected event System.Action m_FadeOutCallBack;
	protected event System.Action m_FadeInCallBack;
}
