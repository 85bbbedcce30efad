/// <summary>
/// TDebug 簡易範例.
/// </summary>

using UnityEngine;

public class TDebugExample : MonoBehaviour
{
	//====================================
	// Variable.
	//====================================
	protected float		m_Timer ;

	//====================================
	// Function.
	//====================================
	void Start ()
	{
		// Starting the timer here delays the first burst of messages by two seconds.
		m_Timer = Time.time ;

		// Registers DebugFunction with TDebug under this label.
		TDebug.RegisterDebugFunction("測試功能" , DebugFunction);
	}

	// Update is called once per frame
	void Update ()
	{
		// Every two seconds of game time, logs one message at each level, stamped with real time
		// since startup, then restarts the interval.
		if(Time.time - m_Timer >= 2.0f )
		{
			TDebug.Log("Log Msg Test : " + Time.realtimeSinceStartup );
			TDebug.Warning("Warning Msg Test : " + Time.realtimeSinceStartup );
			TDebug.Error("Error Msg Test : " + Time.realtimeSinceStartup );
			m_Timer = Time.time ;
		}		
	}

	protected void DebugFunction()
	{
		TDebug.Log("Debug Function was be called !!!");
	}
}
