/*
 * Moves two transforms toward m_ReturnPoint in a loop: each time one arrives, it snaps to
 * m_BackPoint and repeats the move over m_Time seconds.
 */
using UnityEngine;
using Holoville.HOTween;

public class TBossWarningSymbol : MonoBehaviour
{
	//回復點
	public Vector3 m_ReturnPoint;

	//返回點
	public Vector3 m_BackPoint;

	public Transform m_Obj1;

	public Transform m_Obj2;

	public float m_Time = 20f;

	void OnEnable()
	{
		// The first leg for m_Obj1 is half as long, so with m_Time 20 it arrives at 10s and m_Obj2
		// at 20s, keeping them half a cycle apart.
		TCoreTools.LocalPositionTo(m_Obj1, m_ReturnPoint, m_Time * 0.5f, EaseType.Linear, 0f, 1, true, Finish1, null);
		TCoreTools.LocalPositionTo(m_Obj2, m_ReturnPoint, m_Time, EaseType.Linear, 0f, 1, true, Finish2, null);
	}

	void OnDisable()
	{
		HOTween.Kill(m_Obj1);
		HOTween.Kill(m_Obj2);
	}

	void Finish1()
	{
		m_Obj1.localPosition = m_BackPoint;
		TCoreTools.LocalPositionTo(m_Obj1, m_ReturnPoint, m_Time, EaseType.Linear, 0f, 1, true, Finish1, null);
	}

	void Finish2()
	{
		m_Obj2.localPosition = m_BackPoint;
		TCoreTools.LocalPositionTo(m_Obj2, m_ReturnPoint, m_Time, EaseType.Linear, 0f, 1, true, Finish2, null);
	}
}
