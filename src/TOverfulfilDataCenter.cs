/*
 * Loads rows of level values, each with an OverfulfilID and 99 integer fields LV1 to LV99, through
 * a TXMLLoader held by one static instance. Initial creates the instance and fills the loader.
 * GetData then reads a row either by position or as the first row whose OverfulfilID equals the
 * given text. No map is built, so each ID lookup scans the rows. Release clears the instance so a
 * later Initial loads again.
 */
using UnityEngine;
using System;

public class TOverfulfilDataCenter
{
	/// <summary>
	/// One row per OverfulfilID, with one value for each level from 1 to 99. The values are held in
	/// separate fields rather than an array, so code that reads a given level must pick the field
	/// by name.
	/// </summary>
	public class TOverfulfilData
	{ 
		//必須項目
		public int Number;
        public string OverfulfilID;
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
	}

	protected static TOverfulfilDataCenter s_Instance;

	protected TXMLLoader<TOverfulfilDataCenter.TOverfulfilData> m_DataLoader;

	
	protected TOverfulfilDataCenter()
	{
		m_DataLoader = new TXMLLoader<TOverfulfilDataCenter.TOverfulfilData>();
	}


	public static TOverfulfilDataCenter Instance
	{
		get {
			return s_Instance;
		}
	}

	~TOverfulfilDataCenter()
	{
		m_DataLoader = null;
	}

	
	/// <summary>
	/// Returns at once when an instance already exists. Otherwise the loader is filled from
	/// iFilePath, with iIsContent passed through unchanged.
	/// </summary>
	public static void Initial(string iFilePath, bool iIsContent = false)
	{
		if(s_Instance != null)
		{
			return;
		}
		
		// create instance
		s_Instance = new TOverfulfilDataCenter();
		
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
	
	/// <summary>
	/// Reads the loader's row at position iIndex.
	/// </summary>
	public TOverfulfilDataCenter.TOverfulfilData GetData(int iIndex)
	{
		return m_DataLoader.GetData(iIndex);
	}
	
	/// <summary>
	/// Returns null before loading or for a null or empty ID. Otherwise it scans rows in load order
	/// and returns the first one whose OverfulfilID matches, or null when none match. String.Equals
	/// here compares ordinally and is case sensitive, so "ab" does not match "AB".
	/// </summary>
	public TOverfulfilDataCenter.TOverfulfilData GetData(string iID)
	{
        if (!this.IsInitial())
        {
            return null;
        }
        if (string.IsNullOrEmpty(iID))
        {
            return null;
        }

        foreach(TOverfulfilDataCenter.TOverfulfilData data in m_DataLoader.DataList)
		{
			if(data.OverfulfilID.Equals(iID))
			{
				return data;
			}
		}
		
		return null;
	}
}
