/*
 * Holds the player preset rows loaded through a TXMLLoader in one static instance, created by
 * Initial and cleared by Release. Rows are handed out by position or as the whole list.
 */
using UnityEngine;
using System.Collections.Generic;

public class TPlayerPresetDataCenter
{
	public class TPlayerPresetData
	{ 
		//必須項目
		public int RoleSpace;
        public int PreRole;
        public int FriendSpace;
        public int Coin;
        public int Cash;
        public int PlayerLvLock;
	}

	protected static TPlayerPresetDataCenter s_Instance;

	protected TXMLLoader<TPlayerPresetDataCenter.TPlayerPresetData> m_DataLoader;

	
	protected TPlayerPresetDataCenter()
	{
		m_DataLoader = new TXMLLoader<TPlayerPresetDataCenter.TPlayerPresetData>();
	}


	public static TPlayerPresetDataCenter Instance
	{
		get {
			return s_Instance;
		}
	}

	~TPlayerPresetDataCenter()
	{
		m_DataLoader = null;
	}

	
	/// <summary>
	/// Does nothing when an instance already exists, so the first path given wins until Release
	/// runs.
	/// </summary>
	public static void Initial(string iFilePath, bool iIsContent = false)
	{
		if(s_Instance != null)
		{
			return;
		}
		
		// create instance
		s_Instance = new TPlayerPresetDataCenter();
		
		s_Instance.m_DataLoader.Initial(iFilePath, iIsContent);
	}


	public static void Release()
	{
		s_Instance = null;
	}
	
	public bool IsInitial()
	{
		return m_DataLoader.IsInitial();
	}
	
	public TPlayerPresetDataCenter.TPlayerPresetData GetData(int iIndex)
	{
		return m_DataLoader.GetData(iIndex);
	}

    /// <summary>
    /// Returns the loader's own list, not a copy, so changes the caller makes affect what later
    /// lookups return.
    /// </summary>
    public List<TPlayerPresetDataCenter.TPlayerPresetData> GetDataList()
	{
		return m_DataLoader.DataList;
	}
}
