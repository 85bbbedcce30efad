/*
 * Loads skill definition rows once into a shared instance and indexes them by SkillID. Initial
 * must run before Instance is used. GetData(int) reads by position through the loader, and
 * GetData(string) reads by ID from the map, returning null when nothing is loaded or the ID is
 * empty or unknown. Release only clears the static reference, so a later Initial reloads the data.
 */
using System.Collections.Generic;

public class TSkillDataCenter
{
	protected static TSkillDataCenter s_Instance;
	protected TXMLLoader<TSkillData> m_DataLoader;
	protected Dictionary<string, TSkillData> m_DataMap;

	protected TSkillDataCenter()
	{
		m_DataLoader = new TXMLLoader<TSkillData>();
	}

	public static TSkillDataCenter Instance
	{
		get
		{
			return s_Instance;
		}
	}

	public Dictionary<string, TSkillData> DataMap
	{
		get
		{
			return m_DataMap;
		}
	}

	~TSkillDataCenter()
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

		s_Instance = new TSkillDataCenter();
		s_Instance.m_DataLoader.Initial(iFilePath, iIsContent);
		s_Instance.m_DataMap = new Dictionary<string, TSkillData>();
		// Repeated SkillIDs are not skipped here: Dictionary.Add throws on the second occurrence,
		// leaving the map partly filled.
		foreach (TSkillData data in s_Instance.m_DataLoader.DataList)
		{
			s_Instance.m_DataMap.Add(data.SkillID, data);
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

	public TSkillData GetData(int iIndex)
	{
		return m_DataLoader.GetData(iIndex);
	}

	/// <summary>
	/// All three guards return null rather than throwing, so callers must check the result for null
	/// instead of catching an exception.
	/// </summary>
	public TSkillData GetData(string iID)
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
	/// Row type read through TXMLLoader&lt;TSkillData&gt;; SkillID is its map key.
	/// </summary>
	public class TSkillData
	{
		public int Number;
		public string SkillID;//技能ID
		public string SkillName;//技能名稱
		public string Explanation;//技能描述
		public string EffectID;//使用時執行端特效ID
		public int InitialCD;//進入戰鬥時CD設置
		public int MaxLV;//最大技能等級
		public int LVMode;//技能等級成長
		public string ConditionID;//使用詞條ID
		public int StateRate;//狀態發動機率
		public string StateID;//狀態ID
		public int TargetType;//狀態發動對象類型
		public int TargetParameter1;//狀態發動對象敵方馬克數量
		public string TargetParameter2;//狀態馬克屬性
		public int SkillType;//技能類型
		public int SkillParameter1;//技能參數1
		public int SkillParameter2;
		public int SkillParameter3;
		public int SkillParameter4;
		public int SkillParameter5;
		public int SkillParameter6;
	}
}
