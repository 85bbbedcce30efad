/*
 * Shows the player's mail as a column of reward entries that slide in from the right and fade in,
 * with only one instance kept. FadeIn reuses the source widget as the first entry, clones it for
 * the rest and parks them all off screen. It then sets a flag that the next Update turns into
 * staggered slide and fade tweens, one of which calls FadeInFinish. FadeOut fades and slides
 * visible entries away, and FadeOutFinish destroys the clones, releases the menu mask, runs the
 * stored callback and destroys the group.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Holoville.HOTween;
public class TRewardGroup : MonoBehaviour 
{
	protected const int SHOW_NUM = 5;				//一次瀑布流顯示數量
	
	protected static TRewardGroup s_Instance;
	public static TRewardGroup Instance
	{
		get
		{
			return s_Instance;
		}
		
	}
	//===實例物件(s)
	public UIWidget m_Source;				//複製單位之源物件
	public Vector3 m_Offset;				//複製單位間距數值
	/// <summary>
	/// The first entry's on-screen slot, read in Awake before FadeIn shifts the source off screen;
	/// Update targets m_SourcePos + i*m_Offset.
	/// </summary>
	protected Vector3 m_SourcePos;			//源物件所在座標
	/// <summary>
	/// Set by FadeIn and cleared by Update once the tweens start, so the slide-in starts once per
	/// FadeIn.
	/// </summary>
	protected bool m_IsReadyFadeIn;			//是否執行淡入
    //===實例物件(e)
    public UIPanel m_Panel;			//ScrollView panel
    private void Awake()
	{
		if(s_Instance == null)
		{
			s_Instance = this;
			//===初始化(s)
			m_SourcePos = m_Source.transform.localPosition;
			//===初始化(e)
			m_Source.gameObject.SetActive(false);
		}
		else
		{
			GameObject.Destroy(gameObject);
		}
	}
	private void OnDestroy()
	{
		if(s_Instance == this)
		{
			GameObject.Destroy(gameObject);
		}
		
		//===清空物件(s)
		m_RewardList.Clear();
		m_RewardList = null;
		m_FadeOutCallBack = null;
		m_FadeInCallBack = null;
		//===清空物件(e)
	}
	private void Update() 
	{
		//===更新List(s)
		if(m_IsReadyFadeIn == true)
		{
			// The stagger step is half the slide time: with a slide time of 0.4, entry 3 starts
			// after 0.6.
			float sliderTime = TGlobal.s_UISliderTime * 0.5f;
			if(m_RewardList.Count <= SHOW_NUM)						//5個以內
			{
				for(int i =0;i<m_RewardList.Count;i++)
				{
					UIWidget target = m_RewardList[i];
					target.alpha = 0.0f;
					if(i == m_RewardList.Count -1)
					{
						// Only the last entry's slide calls FadeInFinish, and its delay is the
						// largest, so it ends last.
						TCoreTools.LocalPositionTo(target.transform,m_SourcePos + (i*m_Offset),TGlobal.s_UISliderTime,EaseType.EaseOutSine,i*sliderTime,1,
							true,FadeInFinish,null,false,false);
					}
					else
					{
						TCoreTools.LocalPositionTo(target.transform,m_SourcePos +  (i*m_Offset),TGlobal.s_UISliderTime,EaseType.EaseOutSine,i*sliderTime,1,
							true,null,null,false,false);
					}
					TCoreTools.BlendingToOne(target,"alpha",TGlobal.s_UISliderTime,EaseType.EaseOutSine,i*sliderTime,1,true,null,null,false,false);
				}
			}
			else																	//5個以上
			{
				for(int i = 0; i<m_RewardList.Count;i++)
				{
					UIWidget target = m_RewardList[i];
					target.alpha = 0.0f;
					// With more than five entries, entry 5 has the largest slide delay and reports
					// the end. Later entries slide with no delay, though their alpha fade stays
					// staggered by index.
					if(i == SHOW_NUM)
					{
						TCoreTools.LocalPositionTo(target.transform,m_SourcePos + (i*m_Offset),TGlobal.s_UISliderTime,EaseType.EaseOutSine,i*sliderTime,1,
							true,FadeInFinish,null,false,false);
					}
					else if(i > SHOW_NUM)
					{
						TCoreTools.LocalPositionTo(target.transform,m_SourcePos + (i*m_Offset),TGlobal.s_UISliderTime,EaseType.EaseOutSine,0,1,
							true,null,null,false,false);
					}
					else
					{
						TCoreTools.LocalPositionTo(target.transform,m_SourcePos + (i*m_Offset),TGlobal.s_UISliderTime,EaseType.EaseOutSine,i*sliderTime,1,
							true,null,null,false,false);
					}
					TCoreTools.BlendingToOne(target,"alpha",TGlobal.s_UISliderTime,EaseType.EaseOutSine,i*sliderTime,1,true,null,null,false,false);
				}
			}
			
			m_IsReadyFadeIn = false;
		}
		//===更新List(e)
	}
	#region === 淡入淡出(s) ===
	protected event Action m_FadeOutCallBack;
	protected event Action m_FadeInCallBack;
	protected List<UIWidget> m_RewardList = new List<UIWidget>();			//存放於Scroll View中的Item們
	
	public void FadeIn(Action iCallback)
	{
		List<TPlayerData.TMailInfo> rewardList = TPlayer.Instance.PlayerData.m_MailList;

		// With no mail the group hides itself and returns before the mask is set, so iCallback is
		// never stored or run.
		if(rewardList == null || rewardList.Count == 0)
		{
			gameObject.SetActive(false);
			return;
		}
		TMainMenuUI.Instance.EnableMask(null);
        // 初始化scroll view
        m_Panel.transform.localPosition = Vector3.zero;
        // Resetting the scroll and clip offset lines the view up with the slots computed from
        // m_SourcePos.
        m_Panel.clipOffset = Vector2.zero;
        m_Source.gameObject.SetActive(true);
		m_RewardList.Clear();
		for(int i =0;i<rewardList.Count;i++)
		{
			if(i == 0)					//Source開啟
			{
				m_Source.alpha = 1.0f;
				// Pushes the source right by the wider of the target resolution and the screen
				// width, so it starts off screen; Update later returns it to m_SourcePos.
				m_Source.transform.localPosition += new Vector3(Mathf.Max(TSystem.Instance.m_TargetResolution.x,Screen.width),0,0);	//移至螢幕外
				m_RewardList.Add(m_Source);
				TRewardItem tmpInfo = m_Source.GetComponent<TRewardItem>();
				if(tmpInfo != null)
				{
					tmpInfo.Initial(rewardList[i]);
				}
			}
			else
			{
				GameObject target = GameObject.Instantiate(m_Source.gameObject)as GameObject;
				TCoreTools.AddChild(m_Source.transform.parent,target.transform);
				// Clones are placed relative to the already shifted source, so they also start off
				// screen, one offset step apart.
				target.transform.localPosition = m_Source.transform.localPosition + (i*m_Offset);
				UIWidget wTarget = target.GetComponent<UIWidget>();
				m_RewardList.Add(wTarget);
				TRewardItem tmpInfo = wTarget.GetComponent<TRewardItem>();
				if(tmpInfo != null)
				{
					tmpInfo.Initial(rewardList[i]);
				}
			}
		}
		
		m_IsReadyFadeIn = true;
		if(iCallback != null)
		{
			// Callbacks accumulate with += and run together in FadeInFinish, which then clears
			// them.
			m_FadeInCallBack += iCallback;
		}
	}
	public void FadeInFinish()
	{
		TMainMenuUI.Instance.DisableMask();
		
		if(m_FadeInCallBack != null)
		{
			m_FadeInCallBack();
			m_FadeInCallBack = null;
		}
	}
	
	public void FadeOut(Action iCallback)
	{
		TMainMenuUI.Instance.EnableMask(null);
		
		float sliderTime = TGlobal.s_UISliderTime * 0.5f;
		//===淡出
		//找出最上面圖片之index
		if(m_RewardList.Count == 0)			//沒東西提早跳出
		{
			// With no entries the callback is stored first, so FadeOutFinish runs it right away.
			if(iCallback != null)
			{
				m_FadeOutCallBack += iCallback;
			}
			FadeOutFinish();
			return;
		}
		int index = -1;
		// Leaves index at the last visible item, which fades out last in the stagger and so
		// reports the end. With none visible it stays -1 and the last item's fade reports it.
		for(int i =0;i<m_RewardList.Count;i++)
		{
			UIWidget target = m_RewardList[i];
            if (m_Panel.IsVisible(target) == true)
            {
				index = i;
			}
		}
		//執行淡出
		if(m_Panel != null)
		{
			// count advances only for visible entries, so hidden ones leave no gaps: if entries 2,
			// 3 and 4 are visible, they start at 0, one and two steps.
			int count = 0;
			for(int i = 0; i<m_RewardList.Count;i++)
			{
				UIWidget target = m_RewardList[i];
                if (m_Panel.IsVisible(target) == true)
                {
					if(i == index)
					{
						TCoreTools.BlendingToZero(target,"alpha",TGlobal.s_UISliderTime,EaseType.EaseOutSine,count*sliderTime,1,
							true,FadeOutFinish,null,false,false);	
					}
					else
					{
						TCoreTools.BlendingToZero(target,"alpha",TGlobal.s_UISliderTime,EaseType.EaseOutSine,count*sliderTime,1,
							true,null,null,false,false);	
					}
					// Each visible entry also slides right by the same off-screen distance used in
					// FadeIn, on the same delay as its fade.
					TCoreTools.LocalPositionTo(target.transform,
						target.transform.localPosition +  new Vector3(Mathf.Max(TSystem.Instance.m_TargetResolution.x,Screen.width),0,0), 
						TGlobal.s_UISliderTime,EaseType.EaseOutSine,
						count*sliderTime,1,true,null,null,false,false);
					count ++;	
				}
				else
				{
					// Entries outside the clip fade at once. The last of them reports the end only
					// when no entry is visible.
					TCoreTools.BlendingToZero(target,"alpha",TGlobal.s_UISliderTime,EaseType.EaseOutSine,0,1,
						true,(index < 0 && i == m_RewardList.Count - 1) ? new Holoville.HOTween.Core.TweenDelegate.TweenCallback(FadeOutFinish) : null,null,false,false);
				}
			}

		}
		
		// Stored after the tweens start; it runs when the reporting tween calls FadeOutFinish.
		if(iCallback != null)
		{
			m_FadeOutCallBack += iCallback;
		}
		
	}
	public void FadeOutFinish()
	{
		// The source is skipped because it was not instantiated here.
		for(int i = 0;i<m_RewardList.Count;i++)
		{
			if(m_RewardList[i] == m_Source)
				continue;
			GameObject.Destroy(m_RewardList[i].gameObject);
		}
		m_RewardList.Clear();
		
		TMainMenuUI.Instance.DisableMask();
		if(m_FadeOutCallBack != null)
		{
			m_FadeOutCallBack();
			m_FadeOutCallBack = null;
		}
		
		// The whole group is destroyed after the callback runs.
		GameObject.Destroy(gameObject);
		Resources.UnloadUnusedAssets();
	}
	#endregion //=== 淡入淡出(e) ===
}
