/*
 * Flies a UI object to a target object, then drops it toward a point 250 units to one side at
 * height 500 while it shrinks. Play picks the drop point and starts the first move; FallStart and
 * ScaleFinish are passed as tween callbacks, and GetFinish invokes the caller's callback.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Holoville.HOTween;
using Holoville.HOTween.Core;
using Holoville.HOTween.Core.Easing;

/// <summary>
/// UI 飛舞特效
/// </summary>
public class THitFly : MonoBehaviour 
{
	/// <summary>
	/// 目標物件
	/// </summary>
	public GameObject m_HitFlyTarget;

	/// <summary>
	/// 起飛點中點
	/// </summary>
	protected Vector3 m_To;
	/// <summary>
	/// 目標位置
	/// </summary>
	protected List<Vector3> m_TargetList = new List<Vector3>();
	/// <summary>
	/// 當完成結束
	/// </summary>
	protected Action m_CallbackWhenFinished;

	private void Awake()
	{
		m_CallbackWhenFinished = null;
	}

	/// <summary>
	/// 執行區段
	/// </summary>
	/// <param name="iPosition">i 位置.</param>
	/// <param name="iCallback">i 回呼.</param>
	public void Play(Vector3 iPosition,Action iCallback)
	{
		m_CallbackWhenFinished = iCallback;

		Vector3 iTarget = m_HitFlyTarget.transform.localPosition;
		iTarget.y = 500.0f;

		// The drop side is opposite the start: a positive x falls to the left of the target, a
		// negative x to the right.
		if (iPosition.x > 0)
		{			
			iTarget.x -= 250.0f;
			m_TargetList.Add(iTarget);
		}
		else if (iPosition.x < 0)
		{
			iTarget.x += 250.0f;
			m_TargetList.Add(iTarget);
		}
		else
		{
			iTarget.x += 250.0f;
			m_TargetList.Add(iTarget);
			// At x 0 both sides are candidates; with the target at x 100 they are 350 and -250.
			iTarget.x = 0;
			iTarget.x -= 250.0f;
			m_TargetList.Add(iTarget);
		}
		int iTarger = UnityEngine.Random.Range(0, m_TargetList.Count);
		m_To = m_TargetList[iTarger];
		
		base.transform.LocalRotateTo (new Vector3(0,0,180), 0.3f, EaseType.Linear, 0.1f, -1, true, null, null, false, false);
		base.transform.LocalPositionTo(m_HitFlyTarget.transform.localPosition, 0.3f, EaseType.Linear, 0, 1, true, FallStart, null, false, false);
		
	}
	/// <summary>
	/// 飛行結束
	/// </summary>
	protected void GetFinish()
	{
		m_TargetList = null;
		if(m_CallbackWhenFinished != null)
		{
			m_CallbackWhenFinished();
		}
	}
	/// <summary>
	/// 開始掉落
	/// </summary>
	protected void FallStart()
	{
		base.transform.LocalScaleTo (Vector3.zero, 0.75f, EaseType.Linear, 0.2f, 1, true, ScaleFinish, null, false, false);
		base.transform.LocalPositionTo(m_To, 1.0f, EaseType.Linear, 0, 1, true, GetFinish, null, false, false);
	}
	/// <summary>
	/// 執行完單飛動畫
	/// </summary>
	protected void ScaleFinish()
	{
		// Spawns the battle effect 50 units below where the object is when the shrink tween calls
		// back.
		Vector3 iOffset = new Vector3(0,-50,0);
		TBattle.Instance.PlaySymbolGeneratorEffect(base.transform.localPosition + iOffset);
	}
}
