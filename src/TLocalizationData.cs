/*
 * Parses a tab-separated text table into TLanguageData entries, one per line, each taking its key
 * from the first field and its per-language strings from the rest.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

[Serializable]
public class TLanguageData
{
	public string m_Key;
	public string[] m_Language;
	public TLanguageData(string[] iData)
	{
		int aLength = iData.Length;
		// A row of n fields keeps n - 1 strings; e.g. fields key, Hello, Hola give m_Key "key" and
		// two strings, each literal backslash-n turned into a newline.
		m_Language = new string[aLength - 1];
		for(int i = 0; i < aLength; i++)
		{
			if(i == 0) m_Key = iData[i];
			else m_Language[i - 1] = iData[i].Replace("\\n", "\n");
		}
	}
}

public class TLocalizationData : MonoBehaviour
{
	public TLanguageData[] m_LanguageArray;

	void OnDestroy()
	{
		m_LanguageArray = null;
	}

	public void LoadTable(string iSourceData)
	{
		char[] aSeparator = new char[]{'\n'};
		char[] aTabDelim = new char[]{'\t'};
		// Only '\n' splits rows, so a '\r' from CRLF text stays at the end of each row's last
		// field.
		string[] aRows = iSourceData.Split(aSeparator);
		
		List<TLanguageData> aDataTable = new List<TLanguageData>();
		foreach(string row in aRows)
		{
			string[] aFields = row.Split(aTabDelim);
			aDataTable.Add(new TLanguageData(aFields));
		}
		
		m_LanguageArray = aDataTable.ToArray();
	}
}
