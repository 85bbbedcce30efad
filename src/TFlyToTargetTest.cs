/*
 * Spawns a copy of m_Source every m_TimeInterval seconds and, if the copy has a TFlyToTarget
 * component, sends it flying toward m_Target.
 */
using UnityEngine;

public class TFlyToTargetTest : MonoBehaviour {

	//====================================
	// Variable.
	//====================================
	public GameObject	m_Source;
	public GameObject	m_Target;
	public float		m_TimeInterval = 0.3f;

	protected float		m_Timer;
	
	//====================================
	// Function.
	//====================================
	void Start ()
	{
		m_Timer = Time.time ;
	}

	// Update is called once per frame
	void Update ()
	{
		// The timer resets to the current time rather than adding the interval, so overshoot from
		// a long frame is dropped.
		if(Time.time - m_Timer >= m_TimeInterval )
		{
			//...Create the object.
			GameObject	_TempObj ;
			_TempObj = (GameObject)Instantiate( m_Source );
			// Parenting first makes the local position and scale below relative to the source's
			// own parent.
			_TempObj.transform.parent		= m_Source.transform.parent ;
			_TempObj.transform.localPosition = m_Source.transform.localPosition  ;
			_TempObj.transform.localScale	= Vector3.one ;

			TFlyToTarget	_TempFly = _TempObj.GetComponent<TFlyToTarget>();
			if( _TempFly != null)
			{
				_TempFly.SetTarget( m_Target );
				_TempFly.Fly();
			}
			m_Timer = Time.time ;
		}		
	}
}
