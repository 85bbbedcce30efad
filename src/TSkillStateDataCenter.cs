/*
 * Loads skill state rows into a shared instance and indexes them by StateID. Instance is null
 * until Initial runs and again after Release. GetData(int) returns a row by its position in the
 * loader's list, and GetData(string) looks a row up by ID in the map.
 */
using System.Collections.Generic;

public class TSkillStateDataCenter
{
	protected static TSkillStateDataCenter s_Instance;
	protected TXMLLoader<TSkillStateData> m_DataLoader;
	protected Dictionary<string, TSkillStateData> m_DataMap;

	protected TSkillStateDataCenter()
	{
		m_DataLoader = new TXMLLoader<TSkillStateData>();
	}

	public static TSkillStateDataCenter Instance
	{
		get
		{
			return s_Instance;
		}
	}

	public Dictionary<string, TSkillStateData> DataMap
	{
		get
		{
			return m_DataMap;
		}
	}

	~TSkillStateDataCenter()
	{
		if (m_DataMap != null)
		{
			m_DataMap.Clear();
			m_DataMap = null;
		}
		m_DataLoader = null;
	}

	public static void Initial(string iFilePath, bool iIsContent = false)
	{
		if (s_Instance != null)
		{
			return;
		}

		s_Instance = new TSkillStateDataCenter();
		s_Instance.m_DataLoader.Initial(iFilePath, iIsContent);
		s_Instance.m_DataMap = new Dictionary<string, TSkillStateData>();
		foreach (TSkillStateData data in s_Instance.m_DataLoader.DataList)
		{
			// Each StateID must be unique and non-null, because Dictionary.Add throws on a
			// repeated or null key and stops the load midway.
			s_Instance.m_DataMap.Add(data.StateID, data);
		}
	}

	public static void Release()
	{
		s_Instance = null;
	}

	public bool IsInitial()
	{
		return m_DataLoader.IsInitial();
	}

	public TSkillStateData GetData(int iIndex)
	{
		return m_DataLoader.GetData(iIndex);
	}

	/// <summary>
	/// Returns null when the center is not loaded, the ID is null or empty, or the map has no such
	/// state; a caller cannot tell these cases apart from the result.
	/// </summary>
	public TSkillStateData GetData(string iID)
	{
		if (IsInitial() == false)
		{
			return null;
		}
		if (string.IsNullOrEmpty(iID))
		{
			return null;
		}
		if (m_DataMap.ContainsKey(iID) == false)
		{
			return null;
		}
		return m_DataMap[iID];
	}

	/// <summary>
	/// Row type read through TXMLLoader&lt;TSkillStateData&gt;; StateID is its map key, and the
	/// remaining fields are carried as loaded.
	/// </summary>
	public class TSkillStateData
	{
		public int Number;
		public string StateID;//狀態ID
		public string StateName;//狀態名稱
		public string Explanation;//狀態說明
		public string EffectID;//商店用
		public int DecisionPoint;//檢查點
		public int StateCount;//狀態勾數(前者玩家或者敵方執行時間)
		public string ConditionID;//條件ID(射程距離-範圍,射程距離-數量(單/全體-主/背--隨機)
		public int ConditionCount;//條件數值
		public int Magnification;
		public int TimeMode;//回數制/時間制
		public int TimeParameter;//時間回數
		public int TargetType;//狀態發動對象類型(自身/隊友)
		public int TargetParameter1;
		public string TargetParameter2;
		public int StateType;//狀態種類
		public int StateParameter1;//狀態參數
		public int StateParameter2;
		public int StateParameter3;
		public int StateParameter4;
		public int StateParameter5;
		public int StateParameter6;
	}
}
