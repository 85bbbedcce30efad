/*
 * Scene singleton that wraps one TSavedData tied to m_Filename. LoadSavedData must run first;
 * until then the get methods return null and the add and save methods do nothing.
 */
using UnityEngine;

public class TSavedDataManager : MonoBehaviour
{
	protected static TSavedDataManager s_Instance = null;
	
	public string m_Filename;
	protected TSavedData m_SavedData;
	
	public static TSavedDataManager Instance
	{
		get
        {
			return s_Instance;
		}
	}
	
	void Awake()
	{
		if(s_Instance == null)
		{
			s_Instance = this;
		}
		else
		{
			// A second manager removes only this component and leaves its GameObject in place.
			Destroy(this);
		}
	}
	
	public void LoadSavedData()
	{
		// Each call rereads the file and replaces the data in memory, which drops unsaved
		// additions.
		m_SavedData = TSavedData.CreateFromFile(m_Filename);
	}
	
	public void SaveToFile()
	{
		if(m_SavedData == null)
		{
			return;
		}
		
		m_SavedData.SaveToFile(m_Filename);
	}
	
	public TAudioData GetAudioData(string iName)
	{
		if(m_SavedData != null)
		{
			return m_SavedData.GetAudioData(iName);
		}
		else
		{
			return null;
		}
	}
	
	public void AddAudioData(TAudioData.AUDIO_TYPE iType, string iName, string iVersion)
	{
		if(m_SavedData == null)
		{
			return;
		}
		
		m_SavedData.AddAudioData(iType, iName, iVersion);
	}
	
	public TBundleData GetBundleData(string iName)
	{
		if(m_SavedData != null)
		{
			return m_SavedData.GetBundleData(iName);
		}
		else
		{
			return null;
		}
	}
	
	public void AddBundleData(TBundleData.BUNDLE_TYPE iType, string iName, string iVersion, string iDependOn)
	{
		if(m_SavedData == null)
		{
			return;
		}
		
		m_SavedData.AddBundleData(iType, iName, iVersion, iDependOn);
	}
}
