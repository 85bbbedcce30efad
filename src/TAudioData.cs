using UnityEngine;

/// <summary>
/// One saved record of a downloadable audio file and its version.
/// </summary>
public class TAudioData : ScriptableObject
{	
/// <summary>
/// This enum is used to avoid magic number
/// </summary>
	public enum AUDIO_TYPE
	{
		BGM = 0,      ///< background music    
		SFX = 1,      ///< sound special effect
		VOICE = 2,    ///< character voice
	}
	
	public AUDIO_TYPE m_Type;
	public string     m_Name;
	public string     m_Version;
	public bool       m_IsNeedDL;
}
