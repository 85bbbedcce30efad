/*
 * Holds the role table in a single shared instance that is built on first use. Static Initial
 * creates it, has its TXMLLoader read the given path or content, then indexes every loaded row by
 * DataID into m_DataMap. Rows can be looked up by list position through the loader or by ID
 * through the map, and ID2Index turns an ID back into its list position. Instance returns null
 * until Initial has run. Release only drops the static reference, so the next Initial builds a
 * fresh instance and reloads.
 */
using System.Collections.Generic;

public class TRoleDataCenter
{
	/// <summary>
	/// Shared instance; null until Initial runs and null again after Release.
	/// </summary>
	protected static TRoleDataCenter s_Instance;
	protected TXMLLoader<TRoleData> m_DataLoader;
	/// <summary>
	/// Built once in Initial from the loader's list and holds the same row objects, so a change to
	/// a row is seen through both DataList and DataMap.
	/// </summary>
	protected Dictionary<string, TRoleData> m_DataMap;

	protected TRoleDataCenter()
	{
		m_DataLoader = new TXMLLoader<TRoleData>();
	}

	public static TRoleDataCenter Instance
	{
		get
		{
			return s_Instance;
		}
	}

	public List<TRoleData> DataList
	{
		get
		{
			return m_DataLoader.DataList;
		}
	}

	public Dictionary<string, TRoleData> DataMap
	{
		get
		{
			return m_DataMap;
		}
	}

	~TRoleDataCenter()
	{
		if (m_DataMap != null)
		{
			m_DataMap.Clear();
			m_DataMap = null;
		}
		m_DataLoader = null;
	}

	/// <summary>
	/// Any call after the first returns at once and ignores its arguments. Dictionary.Add throws on
	/// a repeated or null DataID, so every row in the table needs a unique, non-null ID.
	/// </summary>
	public static void Initial(string iFilePath, bool iIsContent = false)
	{
		if (s_Instance != null)
		{
			return;
		}

		s_Instance = new TRoleDataCenter();
		s_Instance.m_DataLoader.Initial(iFilePath, iIsContent);
		s_Instance.m_DataMap = new Dictionary<string, TRoleData>();
		foreach (TRoleData data in s_Instance.m_DataLoader.DataList)
		{
			s_Instance.m_DataMap.Add(data.DataID, data);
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

	public TRoleData GetData(int iIndex)
	{
		return m_DataLoader.GetData(iIndex);
	}

	public TRoleData GetData(string iID)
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
	/// Scans the loaded list and returns the first position whose DataID matches exactly. For rows
	/// with DataIDs A, B, C, ID2Index("B") gives 1, and an unknown or empty ID gives -1.
	/// </summary>
	public int ID2Index(string iID)
	{
		if (IsInitial() == false)
		{
			return -1;
		}
		if (string.IsNullOrEmpty(iID))
		{
			return -1;
		}
		for (int i = 0; i < m_DataLoader.DataList.Count; ++i)
		{
			if (m_DataLoader.DataList[i].DataID.Equals(iID))
			{
				return i;
			}
		}
		return -1;
	}

	/// <summary>
	/// Row type read through TXMLLoader&lt;TRoleData&gt;; DataID is the key used by both the map
	/// and ID2Index.
	/// </summary>
	public class TRoleData
	{
		public int Number;
		public string DataID; // ID
		public string Name; // 名稱
		public int Rare; // 卡片稀有度
		public string OverfulfilID; // 過度進化編號
		public int Race; // 種族
		public int Position; // 位置
		public string EffectID; // 效果編號
		public int Property1; // 屬性1
		public int Property2; // 屬性2
		public int MaxLV; // 最高等級
		public string UpgradeID; // 升級編號
		public int Cost; // 編隊消耗
		public int HP; // HP初期值
		public int MaxHp; // 35級的 HP
		public int ATK; // 攻擊初期值
		public int BasicATK;//攻擊5級基礎
		public int MaxATK; // 35級的 攻擊(潛力前)
		public int BasicMaxATK;//攻擊35級基礎
		public int Rune1; // 紋章種類1 
		public int Rune2; // 紋章種類2
		public int ActionRound; // 行動回合數
		public string ActiveSkillID; // 主動技能編號
		public string LeaderSkillID; // 水晶技能編號
		public string PassiveSkillID1; // 被動技能編號1
		public int SkillOnLV1; // 技能解放條件(幾級)
		public int SkillOnStage1; // 技能解放條件(手機解放數)
		public string PassiveSkillID2; // 被動技能編號2
		public int SkillOnLV2; // 技能解放條件(幾級)
		public int SkillOnStage2; // 技能解放條件(手機解放數)
		public string TeamSkillID;//隊伍連鎖技能
		public string EvolutionRole1; // 轉蛋角色1
		public string EvolutionID1; // 升階編號1
		public string EvolutionRole2; // 轉蛋角色2
		public string EvolutionID2; // 升階編號2
		public string EvolutionRole3; // 轉蛋角色3
		public string EvolutionID3; // 升階編號3
		public string StoryID;//故事編號
		public int OnShelf;
	}
}
