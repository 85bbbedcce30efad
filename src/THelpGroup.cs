/*
 * Shows a two-level help menu as rows built from m_Source, with row 0 the source sprite and
 * further rows clones at m_SourcePos plus m_Offset times the index. MainProjectFadeIn makes one
 * row per entry of THelpDataCenter's DataMap, and SecondProjectFadeIn makes HelpCount rows for a
 * single entry's HelpId. Both arm m_IsReadyFadeIn so Update starts staggered slide-in tweens, and
 * FadeInFinish re-enables scroll dragging and lifts the mask. FadeOut slides the rows away;
 * FadeOutFinish then switches level by e_HelpType, opening the second list for m_HelpKey after the
 * main list and reopening the main list after the second.
 */
using UnityEngine;
using System.Collections.Generic;
using Holoville.HOTween;

public class THelpGroup : MonoBehaviour
{
	/// <summary>
	/// Which level is showing. FadeOutFinish switches between MAIN and SECOND and destroys this
	/// object for any other value.
	/// </summary>
	public	enum	HELP_TYPE
	{
		NONE	= 0,
		MAIN	,
		SECOND	,
		MAX		,
	}
	
	protected const int	SHOW_NUM = 5;
	
	protected static THelpGroup	s_Instance = null;
	
	/// <summary>
	/// Key of the main entry last clicked, set by THelpInfo.OnClick. FadeOutFinish opens the second
	/// list for it, or stops if it is null or empty.
	/// </summary>
	public string m_HelpKey = string.Empty;
	
	public THelpGroup.HELP_TYPE	e_HelpType = THelpGroup.HELP_TYPE.MAIN;
	
	public UIPanel 		m_Panel;
	
	public UISprite 	m_Source;
	
	public Vector3 		m_Offset;

	protected bool		m_IsReadyFadeIn = false;
	
	protected Vector3	m_SourcePos = Vector3.zero;
	
	public UIScrollView	m_ScrollView;
	
	protected List<UISprite> m_HelpList = new List<UISprite>();
	
	public static THelpGroup Instance
	{
		get { return s_Instance;}
	}
	
	protected event System.Action	m_HelpFadeOutCallBack;
	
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
	
	private void OnDestroy()
	{
		if(s_Instance == this)s_Instance = null;
		m_HelpList.Clear();
		m_HelpList = null;
	}
	
	/// <summary>
	/// Before animating, the panel and scroll view are reset to the top. Row i starts after
	/// i*iOffset, with iOffset half the slide time, and the finishing callback rides on the last
	/// row or on row SHOW_NUM.
	/// </summary>
	private void Update()
	{
		if(m_IsReadyFadeIn == true)
		{
			m_Panel.transform.localPosition = Vector2.zero;
			m_Panel.clipOffset = Vector2.zero;
			m_ScrollView.ResetPosition();
			float iOffset = TGlobal.s_UISliderTime * 0.5f;
			if(m_HelpList.Count <= SHOW_NUM)
			{
				for(int i=0; i<m_HelpList.Count; i++)
				{
					UISprite iWidget = m_HelpList[i];
					iWidget.alpha = 0.0f;
					if(i == m_HelpList.Count -1)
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
				for(int i=0; i<m_HelpList.Count; i++)
				{
					UISprite iWidget = m_HelpList[i];
					iWidget.alpha = 0.0f;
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
						// Rows past SHOW_NUM slide with no delay but keep their fade delay; row 7
						// moves at once and begins fading in at 7*iOffset.
						if(i > SHOW_NUM)
						{
							TCoreTools.LocalPositionTo(
							iWidget.transform,//Obj
							m_SourcePos+m_Offset*i, //To
							TGlobal.s_UISliderTime, //Time
							EaseType.EaseOutSine,
							0);
						}
						else
						{
							TCoreTools.LocalPositionTo(
							iWidget.transform,//Obj
							m_SourcePos+m_Offset*i, //To
							TGlobal.s_UISliderTime, //Time
							EaseType.EaseOutSine,
							i*iOffset);
						}
	
						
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
			m_IsReadyFadeIn = false;
		}
	}
	/// <summary>
	/// Dragging is turned off and the mask turned on until FadeInFinish. Rows follow DataMap's
	/// enumeration order, and the flag is set in the same call, so Update sees the full list.
	/// </summary>
	public void MainProjectFadeIn()
	{
		m_ScrollView.dragEffect = UIScrollView.DragEffect.None;
		TMainMenuUI.Instance.EnableMask(null);
		e_HelpType = THelpGroup.HELP_TYPE.MAIN;
		m_IsReadyFadeIn = true;
		m_Panel.transform.localPosition = Vector2.zero;
		m_Panel.clipOffset = Vector2.zero;
		m_HelpList.Clear();
		int iIndex = 0;
		foreach(KeyValuePair<string,THelpDataCenter.THelpData> tData in THelpDataCenter.Instance.DataMap)
		{
			CreatProject(tData.Key, THelpGroup.HELP_TYPE.MAIN, iIndex);
			iIndex++;
		}
	}
	
	/// <summary>
	/// Index 0 reuses m_Source shifted right by one screen width; other rows are clones placed at
	/// the source's shifted position plus m_Offset times the current row count. A row is added even
	/// when it lacks THelpInfo, but its label is then left unset.
	/// </summary>
	protected void CreatProject(string iKey, THelpGroup.HELP_TYPE ieType, int iIndex)
	{
		if(iIndex == 0)
		{
			m_Source.cachedGameObject.SetActive(true);
			m_Source.transform.localPosition += new Vector3(Mathf.Max(TSystem.Instance.m_TargetResolution.x, Screen.width), 0, 0);
			m_HelpList.Add(m_Source);
			THelpInfo iInfo = m_Source.GetComponent<THelpInfo>();
			if(iInfo == null)
				return;
			if(ieType == THelpGroup.HELP_TYPE.MAIN)
				iInfo.MainProjectInit(iKey);
			else{
					// Second-level keys get an underscore and a 1-based number: HelpId "X" at
					// index 2 becomes "X_3".
					iKey = iKey + "_" + (iIndex+1).ToString();
					iInfo.SecondProjectInit(iKey);
			}
		}
		else
		{
			GameObject iObj = (GameObject)Instantiate(m_Source.gameObject);
          	TCoreTools.AddChild(m_Source.transform.parent, iObj.transform);
			iObj.transform.localPosition = m_Source.transform.localPosition+m_Offset*m_HelpList.Count;
			UISprite iWidget = iObj.GetComponent<UISprite>();
			m_HelpList.Add(iWidget);
			if(iWidget == null)
				return;
			THelpInfo iInfo = iWidget.GetComponent<THelpInfo>();
			if(iInfo == null)
				return;
			if(ieType == THelpGroup.HELP_TYPE.MAIN)
				iInfo.MainProjectInit(iKey);
			else{
				iKey = iKey + "_" + (iIndex+1).ToString();
				iInfo.SecondProjectInit(iKey);
			}
		}
	}
	/// <summary>
	/// Builds HelpCount rows that share the entry's HelpId and differ only by their numeric suffix.
	/// When GetData returns null, no rows are built and no fade-in is armed.
	/// </summary>
	public void SecondProjectFadeIn(string iKey)
	{
		m_ScrollView.dragEffect = UIScrollView.DragEffect.None;
		TMainMenuUI.Instance.EnableMask(null);
		m_HelpList.Clear();
		e_HelpType = THelpGroup.HELP_TYPE.SECOND;
		m_Panel.transform.localPosition = Vector2.zero;
		m_Panel.clipOffset = Vector2.zero;
		int iIndex = 0;
		THelpDataCenter.THelpData iHelpData = THelpDataCenter.Instance.GetData(iKey);
		if(iHelpData == null)
			return;
		
		for(int i=0; i<iHelpData.HelpCount; i++)
		{
			CreatProject(iHelpData.HelpId, THelpGroup.HELP_TYPE.SECOND, iIndex);
			iIndex++;
		}
		m_IsReadyFadeIn = true;
	}

	/// <summary>
	/// Lifts the mask and restores momentum-and-spring dragging once the marked row has slid in.
	/// </summary>
	protected void FadeInFinish()
	{
		TMainMenuUI.Instance.DisableMask();
		m_ScrollView.dragEffect = UIScrollView.DragEffect.MomentumAndSpring;
	}	

	/// <summary>
	/// With no rows, the callback is queued and FadeOutFinish runs at once. Otherwise visible rows
	/// fade and slide right, staggered by k*iOffset, where k counts visible rows only.
	/// </summary>
	public void FadeOut(System.Action iCallBack)
	{
		TMainMenuUI.Instance.EnableMask(null);
		float iOffset = TGlobal.s_UISliderTime * 0.5f;
		if(m_HelpList.Count == 0)
		{
			if(iCallBack != null)
				m_HelpFadeOutCallBack += iCallBack;
			FadeOutFinish();
			return;
		}
		// With no visible row, iStopIndex stays -1 and the last row's fade carries FadeOutFinish.
		int iStopIndex = -1;
		for(int i=0; i<m_HelpList.Count; i++)
		{
			UISprite iWidget = m_HelpList[i];
			if(m_Panel.IsVisible(iWidget) == true)
			{
				iStopIndex = i;
			}
		}
		if(m_Panel != null)
		{
			int k=0;
			for(int i=0; i<m_HelpList.Count; i++)
			{
				UISprite iWidget = m_HelpList[i];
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
						iWidget.transform.localPosition +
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
						(iStopIndex < 0 && i == m_HelpList.Count - 1) ? new Holoville.HOTween.Core.TweenDelegate.TweenCallback(FadeOutFinish) : null);
				}
			}
		}
		if(iCallBack != null)
			m_HelpFadeOutCallBack += iCallBack;
	}
	/// <summary>
	/// Row 0 is the source: it is hidden and moved back to m_SourcePos so the next CreatProject
	/// shift starts from the layout position, while clones are destroyed. Queued callbacks run
	/// before the level switch.
	/// </summary>
	protected void FadeOutFinish()
	{
		if(m_HelpList.Count != 0)
		{
			for(int i=0; i<m_HelpList.Count; i++)
			{
				if(i == 0)
				{
					m_Source.gameObject.SetActive(false);
					m_HelpList[i].transform.localPosition = m_SourcePos;
					continue;
				}
				GameObject.Destroy(m_HelpList[i].gameObject);
			}
			m_HelpList.Clear();
		}
		TMainMenuUI.Instance.DisableMask();
		if(m_HelpFadeOutCallBack != null)
		{
			m_HelpFadeOutCallBack();
			m_HelpFadeOutCallBack = null;
		}
		// After MAIN, the second list opens; after SECOND, the main list opens again.
		if(e_HelpType == THelpGroup.HELP_TYPE.MAIN)
		{
			if(string.IsNullOrEmpty(m_HelpKey))
				return;
			SecondProjectFadeIn(m_HelpKey);
		}
		else if(e_HelpType == THelpGroup.HELP_TYPE.SECOND)
		{
			MainProjectFadeIn();
		}
		else
		{
			GameObject.Destroy(gameObject);
			Resources.UnloadUnusedAssets();		
		}
	}
}
