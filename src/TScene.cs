/*
 * Spins this object around its X axis at m_RollSpeed degrees per second.
 */
using UnityEngine;

public class TScene : MonoBehaviour
{
	public float m_RollSpeed = 30.0f;
	
	void Start ()
	{
	
	}
	
	void Update ()
	{
		transform.Rotate(m_RollSpeed * Time.deltaTime, 0.0f, 0.0f);
	}
}
