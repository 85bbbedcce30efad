/*
 * Stops the particle system once effectDuration seconds pass after each enable, and disables any
 * CFX_Demo_Translate on the object.
 */
using UnityEngine;

[RequireComponent(typeof(ParticleSystem))]
public class CFX_AutoStopLoopedEffect : MonoBehaviour
{
	public float effectDuration = 2.5f;

	private float StopTimer;
	
	protected ParticleSystem m_PS;

	void Awake ()
	{
		m_PS = GetComponent<ParticleSystem>();
	}

	void OnEnable()
	{
		StopTimer = effectDuration;
	}

	void Update ()
	{
		if (StopTimer > 0)
		{
			StopTimer -= Time.deltaTime;
			// True on one frame only; the timer then stays non-positive until the object is
			// re-enabled.
			if (StopTimer <= 0)
			{
				if(m_PS != null)
				{
					m_PS.Stop (true);
				}
				
				CFX_Demo_Translate trans = gameObject.GetComponent<CFX_Demo_Translate>();
				if (trans != null)
				{
					trans.enabled = false;
				}
			}
		}
	}
}
