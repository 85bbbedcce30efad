using UnityEngine;

/// <summary>
/// One saved record of a downloadable asset bundle, its version and its dependency.
/// </summary>
public class TBundleData : ScriptableObject
{	
/// <summary>
/// This enum is used to avoid magic number
/// </summary>
	public enum BUNDLE_TYPE
	{
		RESOURCE = 0,   ///< resource
		PREFAB   = 1,   ///< prefab
	}
	
	public BUNDLE_TYPE m_Type;
	public string m_Name;
	public string m_Version;
	public string m_DependOn = "none"; ///< some prefab depend on special resouce, Ex. "amazoness none"
	public bool m_IsNeedDL;
	public bool m_IsLoaded;
}
