/*
 * Moves one particle along a randomised cubic Bézier from a start to a target position, driven by
 * a HOTween tween on the Time property, not by frame time. Awake keeps the object inactive and
 * disabled until the tween's start callback OnStart, so Update runs only while the tween is moving
 * Time toward 1. On arrival the particle destroys itself, and the particle whose index is last in
 * the player's gacha list also tells TGachaEffect that the flight ended.
 */
using System;
using UnityEngine;

public class TGachaParticle : MonoBehaviour
{
	protected Vector3 m_From;

	protected Vector3 m_To;

	protected Vector3 m_ControlPoint1;

	protected Vector3 m_ControlPoint2;

	protected float m_TIme;

	protected float m_DelayTime;

	protected int m_Index;

	public float Time
	{
		get
		{
			return this.m_TIme;
		}
		set
		{
			this.m_TIme = value;
		}
	}

	private void Awake()
	{
		base.transform.localPosition = Vector3.zero;
		this.gameObject.SetActive(false);
		this.enabled = false;
	}

	private void Update()
	{
		Vector3 localPosition = TCoreTools.BezierCurve(m_From, m_ControlPoint1, m_ControlPoint2, m_To, this.m_TIme);
		base.transform.localPosition = localPosition;

		// Arrival is judged on the z coordinate alone.
		if (base.transform.localPosition.z <= m_To.z)
		{
			if (m_Index == (TPlayer.Instance.PlayerData.m_GachaList.Count - 1))
			{
				TGachaEffect.Instance.ParticleFlyFinish();
			}
			UnityEngine.Object.Destroy(base.gameObject);
		}
	}

	public void Initial(Vector3 iTargetPos, Vector3 iStart, float iDelay,int iIndex)
	{
		m_To = iTargetPos;
		this.m_DelayTime = iDelay;
		m_TIme = 0f;
		m_From = iStart;
		m_Index = iIndex;
		base.transform.localPosition = m_From;
		Vector3 dirVec = m_To - m_From;
		// Control points lie 0.33 and 0.75 of the way along the straight line, pushed off by
		// random offsets so each particle bends differently; from (0,0,0) to (0,0,-300) the first
		// lies at z -99, 0 to 299 to the right and 200 to 399 down.
		m_ControlPoint1 = m_From + dirVec.normalized * (0.33f) * dirVec.magnitude + Vector3.right * (float)UnityEngine.Random.Range(0, 300) + Vector3.down * (float)UnityEngine.Random.Range(200, 400);
		m_ControlPoint2 = m_From + dirVec.normalized * (0.75f) * dirVec.magnitude + Vector3.right * (float)UnityEngine.Random.Range(-100, 100) + Vector3.up * (float)UnityEngine.Random.Range(-200, 200);
		
		// The flight lasts 1 to 2 seconds and starts after iDelay.
		TCoreTools.BlendingToOne(this, "Time", 1.5f + UnityEngine.Random.Range(-0.5f, 0.5f), Holoville.HOTween.EaseType.EaseOutSine, this.m_DelayTime, 1, true, null,new Holoville.HOTween.Core.TweenDelegate.TweenCallback(OnStart), false, false);
	}

	/// <summary>
	/// Reruns the Time tween with no delay over 1.3 to 1.7 seconds; the control points are not
	/// touched, so Initial must have run first.
	/// </summary>
	public void Fly(int iIndex)
	{
		this.m_Index = iIndex;
		TCoreTools.BlendingToOne(this, "Time", 1.5f + UnityEngine.Random.Range(-0.2f, 0.2f), Holoville.HOTween.EaseType.EaseOutSine, 0f, 1, true, null, new Holoville.HOTween.Core.TweenDelegate.TweenCallback(OnStart), false, false);
	}

	protected void OnStart()
	{
		this.gameObject.SetActive(true);
		this.enabled = true;
	}

	public void Destroy()
	{
		UnityEngine.Object.Destroy(base.gameObject);
	}
}
