/*
 * Loads upgrade rows from XML through TXMLLoader, each row carrying one field per level from LV1
 * to LV99, and reshapes them for lookup. Initial builds the single instance once: it copies every
 * row into a TUpgradeData2 whose Value array holds the 99 level numbers, then groups the copies by
 * UpgradeID. Queries select a row by list index or by ID, type and parameter, and LevelToExp and
 * ExpToLevel read the EXP row as experience thresholds. Both conversions fill and return one
 * shared output object, so each call overwrites the previous result.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Reflection;

public class TUpgradeDataCenter 
{
	/// <summary>
	/// One row as the loader reads it; Initial reads the LV fields by name through reflection, so a
	/// renamed field leaves its slot in Value at 0.
	/// </summary>
	public class TUpgradeData {
		public int Number;
		public string UpgradeID; // 強化ID_Upgrade ID

		public int Type; // 數值種類
		public int Parameter; // 如果Type是屬性就用這欄位當ElementType 其他可以當一般參數

		public int LV1;
		public int LV2;
		public int LV3;
		public int LV4;
		public int LV5;
		public int LV6;
		public int LV7;
		public int LV8;
		public int LV9;
		public int LV10;
		public int LV11;
		public int LV12;
		public int LV13;
		public int LV14;
		public int LV15;
		public int LV16;
		public int LV17;
		public int LV18;
		public int LV19;
		public int LV20;
		public int LV21;
		public int LV22;
		public int LV23;
		public int LV24;
		public int LV25;
		public int LV26;
		public int LV27;
		public int LV28;
		public int LV29;
		public int LV30;
		public int LV31;
		public int LV32;
		public int LV33;
		public int LV34;
		public int LV35;
		public int LV36;
		public int LV37;
		public int LV38;
		public int LV39;
		public int LV40;
		public int LV41;
		public int LV42;
		public int LV43;
		public int LV44;
		public int LV45;
		public int LV46;
		public int LV47;
		public int LV48;
		public int LV49;
		public int LV50;
		public int LV51;
		public int LV52;
		public int LV53;
		public int LV54;
		public int LV55;
		public int LV56;
		public int LV57;
		public int LV58;
		public int LV59;
		public int LV60;
		public int LV61;
		public int LV62;
		public int LV63;
		public int LV64;
		public int LV65;
		public int LV66;
		public int LV67;
		public int LV68;
		public int LV69;
		public int LV70;
		public int LV71;
		public int LV72;
		public int LV73;
		public int LV74;
		public int LV75;
		public int LV76;
		public int LV77;
		public int LV78;
		public int LV79;
		public int LV80;
		public int LV81;
		public int LV82;
		public int LV83;
		public int LV84;
		public int LV85;
		public int LV86;
		public int LV87;
		public int LV88;
		public int LV89;
		public int LV90;
		public int LV91;
		public int LV92;
		public int LV93;
		public int LV94;
		public int LV95;
		public int LV96;
		public int LV97;
		public int LV98;
		public int LV99;
	};

	public class TUpgradeData2
	{
		public int Number;
		public string UpgradeID;
		public int Type;
		public int Paramate;
		/// <summary>
		/// Value[i - 1] holds field LVi, so level 1 is Value[0] and level 99 is Value[98].
		/// </summary>
		public int[] Value;

		~TUpgradeData2()
		{
			Value = null;
		}
	};

	public class TUpgradeOutputData
	{
		public int m_Level = 1;
		public int m_Exp = 0;
		public int m_NextExp = 0;
        public int m_ExpGap = 0;
		public float m_Percent = 0f;

		/// <summary>
		/// Resets to the field defaults, so a failed lookup in either conversion returns level 1
		/// with zero experience, gap and percentage.
		/// </summary>
		public void Clear()
		{
            m_Level = 1;
            m_Exp = 0;
            m_NextExp = 0;
            m_ExpGap = 0;
            m_Percent = 0f;
		}
	};

	protected static TUpgradeDataCenter s_Instance;
	protected TXMLLoader<TUpgradeData> m_DataLoader;
	protected List<TUpgradeData2> m_DataList2;
	protected Dictionary<string, List<TUpgradeData2>> m_DataMap;
	/// <summary>
	/// Reused by both conversions, so a caller that keeps the returned reference sees it change on
	/// the next call.
	/// </summary>
	protected TUpgradeOutputData m_TempOutput;

	/// <summary>
	/// Returns null until Initial has run, and again after Release.
	/// </summary>
	public static TUpgradeDataCenter Instance
	{
		get { return s_Instance; }
	}

    public Dictionary<string, List<TUpgradeData2>> DataMap
    {
        get { return m_DataMap; }
    }
	
	protected TUpgradeDataCenter()
	{
		m_DataLoader = new TXMLLoader<TUpgradeData>();
		m_TempOutput = new TUpgradeOutputData();
	}

	~TUpgradeDataCenter()
	{
		if(m_DataMap != null)
		{
			m_DataMap.Clear();
			m_DataMap = null;
		}

		if(m_DataList2 != null)
		{
			m_DataList2.Clear();
			m_DataList2 = null;
		}

		m_DataLoader	= null;
	}
	
	public static void Initial( string iFilePath, bool iIsContent = false )
	{
		// A second call returns here and keeps the data already loaded, even for a different file;
		// Release must run first to reload.
		if ( s_Instance != null )
		{
			return;
		}

		s_Instance				= new TUpgradeDataCenter ();
		s_Instance.m_DataLoader.Initial( iFilePath, iIsContent );
		System.Type l_TypeInfo = typeof(TUpgradeData);

		// Create List 2
		s_Instance.m_DataList2 = new List<TUpgradeData2>();
		foreach (TUpgradeData l_Data in s_Instance.m_DataLoader.DataList) {

			TUpgradeData2 l_NewData = new TUpgradeData2 ();
			l_NewData.Number = l_Data.Number;
			l_NewData.UpgradeID = l_Data.UpgradeID;
			l_NewData.Type = l_Data.Type;
			l_NewData.Paramate = l_Data.Parameter;
			l_NewData.Value = new int[99];
			// For each level i from 1 to 99 the inner loop finds the public field named LVi and
			// copies its value into slot i - 1, for example LV1 into Value[0].
			for (int i = 1; i < 100; i++) {
				string l_LVX = "LV" + i.ToString ();
				FieldInfo[] l_FieldInfos = l_TypeInfo.GetFields ();
				for (int j = 0; j < l_FieldInfos.Length; j++) {
					if (l_FieldInfos [j].Name.Equals (l_LVX)) {
						l_NewData.Value [i - 1] = (int)l_FieldInfos [j].GetValue (l_Data);
						break;
					}
				}
			}
			s_Instance.m_DataList2.Add (l_NewData);
		}

		// Create Map
		s_Instance.m_DataMap = new Dictionary<string, List<TUpgradeData2>>();
		// Rows that share an UpgradeID are appended to one list in file order, so the ID lookup
		// returns the first row in that order whose type and parameter match.
		foreach (TUpgradeData2 l_Data2 in s_Instance.m_DataList2) {

			if (s_Instance.m_DataMap.IsContainsKey (l_Data2.UpgradeID)) {
				s_Instance.m_DataMap [l_Data2.UpgradeID].Add (l_Data2);
			} else {
				List<TUpgradeData2> l_NewData = new List<TUpgradeData2>();
				if ( l_NewData != null )
				{
					l_NewData.Add(l_Data2);
					s_Instance.m_DataMap.Add( l_Data2.UpgradeID, l_NewData );
				}
			}
		}
	}
	
	/// <summary>
	/// Only drops the static reference; the next Initial builds a new instance and reads the file
	/// again.
	/// </summary>
	public static void Release()
	{
		s_Instance = null;
	}
	
	public bool IsInitial()
	{
		return m_DataLoader.IsInitial();
	}

	/// <summary>
	/// Checks only the index range, returning null outside 0 to Count - 1, and does not consult
	/// IsInitial.
	/// </summary>
	public TUpgradeData2 GetData( int iIndex )
	{
		if ( iIndex < 0 || iIndex >= m_DataList2.Count )
		{
			return null;
		}
		
		return m_DataList2[iIndex];
	}
	
	public TUpgradeData2 GetData( string iID, TGlobalEnum.UPGRADE_TYPE iType, int iParameter )
	{
		if ( false == IsInitial() )
		{
			return null;
		}
		
		if( string.IsNullOrEmpty( iID ) )
		{
			return null;
		}

		if( false == m_DataMap.IsContainsKey( iID ) )
		{
			return null;
		}

		List<TUpgradeData2> l_Data = m_DataMap[iID];
		foreach( TUpgradeData2 l_Iter in l_Data )
		{
			if( l_Iter.Type == (int)iType && l_Iter.Paramate == iParameter )
			{
				return l_Iter;
			}
		}

		return null;
	}

	public TUpgradeOutputData LevelToExp( string iID, int iLV )
	{
		m_TempOutput.Clear();

		if ( false == IsInitial() )
		{
			return m_TempOutput;
		}
		
		if( string.IsNullOrEmpty( iID ) )
		{
			return m_TempOutput;
		}

		if( false == m_DataMap.ContainsKey( iID ) )
		{
			return m_TempOutput;
		}

		List<TUpgradeData2> l_Data = m_DataMap[iID];
		if( l_Data == null )
		{
			return m_TempOutput;
		}
		
		foreach( TUpgradeData2 l_Iter in l_Data )
		{
			// Only the first row of EXP type is used; an ID without one returns the cleared
			// defaults.
			if( l_Iter.Type == (int)(TGlobalEnum.UPGRADE_TYPE.EXP) )
			{
				// Levels at or above 99 clamp to the last entry, with no gap and m_Percent set to
				// 100.
				if( iLV >= l_Iter.Value.Length )
				{
					m_TempOutput.m_Level 		= l_Iter.Value.Length;
					m_TempOutput.m_Exp	 		= l_Iter.Value[ l_Iter.Value.Length - 1 ];
					m_TempOutput.m_NextExp		= l_Iter.Value[ l_Iter.Value.Length - 1 ];
					m_TempOutput.m_ExpGap       = 0;
					m_TempOutput.m_Percent		= 100;
				}
				else
				{
					// With Value starting 0, 100, 250, level 2 gives Exp 100, NextExp 250 and
					// ExpGap 150; m_Percent stays 0 because only a level, not an experience
					// amount, is given.
					m_TempOutput.m_Level 		= iLV;
					m_TempOutput.m_Exp	 		= l_Iter.Value[ iLV - 1 ];
					m_TempOutput.m_NextExp		= l_Iter.Value[ iLV ];
					m_TempOutput.m_ExpGap       = l_Iter.Value[iLV] - m_TempOutput.m_Exp;
					m_TempOutput.m_Percent		= 0f;
				}

				return m_TempOutput;
			}
		}
				                                      
		return m_TempOutput;
	}

	public TUpgradeOutputData ExpToLevel( string iID, int iExp )
	{
		m_TempOutput.Clear();

		if ( false == IsInitial() )
		{
			return m_TempOutput;
		}
		
		if( string.IsNullOrEmpty( iID ) )
		{
			return m_TempOutput;
		}

		if( false == m_DataMap.IsContainsKey( iID ) )
		{
			return m_TempOutput;
		}

		List<TUpgradeData2> l_Data = m_DataMap[iID];
		foreach( TUpgradeData2 l_Iter in l_Data )
		{
			if( l_Iter.Type == (int)(TGlobalEnum.UPGRADE_TYPE.EXP) )
			{	
				// The first threshold greater than iExp marks the next level, so Value must
				// ascend; with Value 0, 100, 250 and iExp 150, index 2 is first, giving level 2,
				// Exp 100, NextExp 250, ExpGap 100 and m_Percent (150 - 100) / (250 - 100), about
				// 0.33.
				for( int i = 0; i < l_Iter.Value.Length; ++ i )
				{
					if( l_Iter.Value[i] > iExp )
					{
						m_TempOutput.m_Level 		= i;
						m_TempOutput.m_Exp	 		= l_Iter.Value[ i - 1 ];
						m_TempOutput.m_NextExp		= l_Iter.Value[ i ];
						m_TempOutput.m_ExpGap       = l_Iter.Value[ i ] - iExp;
						m_TempOutput.m_Percent		= ( (float)iExp - (float)l_Iter.Value[i-1] ) / ( (float)l_Iter.Value[i] - (float)l_Iter.Value[i-1] );

						return m_TempOutput;
					}
					else if( i == l_Iter.Value.Length - 1 )
					{
						// Experience at or above every threshold caps at 99 with a full fraction of
						// 1, on the same 0-1 scale as the branch above.
						m_TempOutput.m_Level 		= l_Iter.Value.Length;
						m_TempOutput.m_Exp	 		= l_Iter.Value[ l_Iter.Value.Length - 1 ];
						m_TempOutput.m_NextExp		= l_Iter.Value[ l_Iter.Value.Length - 1 ];
						m_TempOutput.m_ExpGap       = 0;
						m_TempOutput.m_Percent		= 1f;

						return m_TempOutput;
					}
				}
			}
		}
				                                      
		return m_TempOutput;
	}
	
};
