/*
 * Shows a bulletin board as a singleton. FadeIn clones the template widget once for each bulletin
 * entry, putting pinned entries first and skipping expired ones. Each clone's info component lays
 * itself out from the position the previous one returned, so the positions form a chain. Input is
 * blocked while the alpha fades in or out. FadeOutFinish destroys the clones, hides the template,
 * removes the bulletin mask, unloads unused assets and runs a callback once. Refresh runs the
 * layout chain again.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using Holoville.HOTween;
using Holoville.HOTween.Core.Easing;
using Holoville.HOTween.Core;

public class TBulletinUI : MonoBehaviour
{
	protected static	TBulletinUI s_Instance = null;
	public static		TBulletinUI Instance{ get { return s_Instance; } }

	public Transform m_Board;
	public UIPanel m_FramePanel;
	public UIWidget m_Source;	
	public UIPanel m_Panel;	
	public const float BLENDING_TIME = 0.25f;

	protected TGlobalEnum.PLATFORM_TYPE e_Type = TGlobalEnum.PLATFORM_TYPE.MAX;

	protected Vector3 m_SourcePos;

	protected event Action m_FadeOutCallBack = null;

	protected List<UIWidget> m_SourceList = new List<UIWidget>();

	protected int platform;

	/// <summary>
	/// The first instance is kept and records the template's starting position; any later instance
	/// destroys its own GameObject.
	/// </summary>
	void Awake()
	{
		if (s_Instance == null)
		{
			s_Instance = this;
			m_SourcePos = m_Source.transform.localPosition;
		}
		else
			Destroy(gameObject);
	}
	
	void OnDestroy()
	{
		m_SourceList.Clear();
		m_SourceList = null;
	}

	public void FadeIn()
	{
		gameObject.SetActive(true);
		m_FramePanel.clipOffset = Vector3.zero;
		transform.localPosition = Vector3.zero;
		
		m_Panel.alpha = 0;

		m_Source.transform.localPosition = m_SourcePos;

		List<TBulletinInfo> info = TBOManager.Instance.GetBulletin();

		m_Source.transform.localPosition = m_SourcePos;
		TBulletinUIInfo UIinfo = m_Source.GetComponent<TBulletinUIInfo>();
		Vector3 next = Vector3.zero;
		TMaskUI.s_IsCanInput = false;
				
		// The template is added as entry 0 only when the list is empty. If entries are already
		// there, the layout chain starts from Vector3.zero instead of from the template's
		// position.
		if ( m_SourceList.Count == 0)
		{
			m_Source.gameObject.SetActive(true);
			m_SourceList.Add(m_Source);
			next = UIinfo.Initial(m_SourcePos);
		}
		
		if ( info != null )
		{
			for( int i  = 0; i < info.Count; ++i )
			{
				if (! info[i].is_top )
					continue;
				
				// A to_date of 0 skips the time window check, so the entry is shown.
				if ( info[i].to_date != 0 && TTools.IsTimeOK( info[i].from_date, info[i].to_date, TSystem.Instance.m_TimeZone) == false )
					continue;
				
				GameObject child = (GameObject)Instantiate(m_Source.gameObject, Vector3.zero, Quaternion.identity);
				if (child == null)
					continue;
				
				UIWidget childUIWidget = child.GetComponent<UIWidget>();
				if ( childUIWidget == null)
					continue;
				
				m_SourceList.Add(childUIWidget);
				
				TBulletinUIInfo childinfo = child.GetComponent<TBulletinUIInfo>();
				if (UIinfo != null)
				{	
					TCoreTools.AddChild(m_Source.transform.parent, child.transform);
					next = childinfo.Initial(info[i], next);
				}
			}
			
			for( int i  = 0; i < info.Count; ++i )
			{
				if ( info[i].is_top)
					continue;
				
				if ( info[i].to_date != 0 && TTools.IsTimeOK( info[i].from_date, info[i].to_date, TSystem.Instance.m_TimeZone) == false )
					continue;
				
				GameObject child = (GameObject)Instantiate(m_Source.gameObject, Vector3.zero, Quaternion.identity);
				if (child == null)
					continue;
				
				UIWidget childUIWidget = child.GetComponent<UIWidget>();
				if ( childUIWidget == null)
					continue;
				
				m_SourceList.Add(childUIWidget);
				
				TBulletinUIInfo childinfo = child.GetComponent<TBulletinUIInfo>();
				if (UIinfo != null)
				{	
					TCoreTools.AddChild(m_Source.transform.parent, child.transform);
					next = childinfo.Initial(info[i], next);
				}
			}
		}
		
		TCoreTools.BlendingToOne(m_Panel, "alpha", BLENDING_TIME, EaseType.EaseOutSine, 0, 1, true, FadeInFinish, null, false, false);		
	}
	
	public void FadeInFinish()
	{
		TMaskUI.s_IsCanInput = true;
	}
	
	public void FadeOut()
	{
		TMaskUI.s_IsCanInput = false;
		
		TCoreTools.BlendingToZero(m_Panel, "alpha", BLENDING_TIME, EaseType.EaseOutSine, 0, 1, true, FadeOutFinish, null, false, false);
	}
	
	public void FadeOutFinish()
	{
	
		if ( m_SourceList != null )
		{
			for( int i = 0; i < m_SourceList.Count; ++i )
			{				
				// Entry 0 is the template, so it is only hidden; the clones are destroyed.
				if ( i == 0 )
				{
					m_SourceList[i].gameObject.SetActive(false);
				}
				else
				{
					Destroy(m_SourceList[i].gameObject);
				}
			}
			
			m_SourceList.Clear();
		}
		
		TMaskUI.s_IsCanInput = true;
		TMaskUI.Instance.DeleteMaskUI(TMaskUI.MASK_TYPE.BULLETIN);	

		Resources.UnloadUnusedAssets();

		// The callback is cleared after it runs, so it fires at most once for each subscription.
		if ( m_FadeOutCallBack != null )
		{
			m_FadeOutCallBack();
			m_FadeOutCallBack = null;
		}
	}
	
	public void OnCheck()
	{
		TMaskUI.Instance.DisableMaskUI(TMaskUI.MASK_TYPE.BULLETIN);
	}	
	
	/// <summary>
	/// Lays out the entries again in list order, starting from the template's recorded position and
	/// passing each result to the next entry.
	/// </summary>
	public void Refresh()
	{
		if (  m_SourceList == null || m_SourceList.Count == 0 )
			return;
		
		Vector3 nw = Vector3.zero;
		
		for( int i = 0; i < m_SourceList.Count; ++i )
		{
			if ( i == 0 )
			{
				TBulletinUIInfo childinfo = m_SourceList[i].GetComponent<TBulletinUIInfo>();
				nw = childinfo.Refresh(m_SourcePos);
			}
			else
			{
				TBulletinUIInfo childinfo = m_SourceList[i].GetComponent<TBulletinUIInfo>();
				nw = childinfo.Refresh(nw);
			}
		}
	}
}
