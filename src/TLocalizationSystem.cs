// Holds the loaded localization tables (TLocalizationData, key then one column per language) and returns the text of a key in the current language.
using System;
using System.Collections.Generic;
using UnityEngine;

public class TLocalizationSystem : MonoBehaviour
{
    protected static TLocalizationSystem s_Instance;

    public static TLocalizationSystem Instance
    {
        get { return s_Instance; }
    }

    /// <summary>
    /// Tables by name, in load order.
    /// </summary>
    protected List<string> m_TableNames = new List<string>();
    protected Dictionary<string, TLocalizationData> m_Tables = new Dictionary<string, TLocalizationData>();
    protected Dictionary<string, Dictionary<string, TLanguageData>> m_Keys = new Dictionary<string, Dictionary<string, TLanguageData>>();
    protected int m_Language;
    protected event Action m_OnChangeLanguage;

    /// <summary>
    /// Makes the system on its own object that survives module changes; later calls keep the first one.
    /// </summary>
    public static void Initial()
    {
        if (s_Instance != null)
        {
            return;
        }
        GameObject _Obj = new GameObject("TLocalizationSystem");
        DontDestroyOnLoad(_Obj);
        s_Instance = _Obj.AddComponent<TLocalizationSystem>();
    }

    void Awake()
    {
        if (s_Instance == null)
        {
            s_Instance = this;
        }
    }

    void OnDestroy()
    {
        if (s_Instance == this)
        {
            s_Instance = null;
        }
    }

    /// <summary>
    /// Loads the table from the Resources text asset at iPath, under that name.
    /// </summary>
    public void LoadData(string iPath)
    {
        TextAsset _Text = Resources.Load<TextAsset>(iPath);
        if (_Text == null)
        {
            TDebug.Error("TLocalizationSystem: no table " + iPath);
            return;
        }
        LoadDataByText(iPath, _Text.text);
    }

    /// <summary>
    /// Loads the table from its text under iName, replacing a table of the same name.
    /// </summary>
    public void LoadDataByText(string iName, string iText)
    {
        TLocalizationData _Data = gameObject.AddComponent<TLocalizationData>();
        _Data.LoadTable(TCoreTools.GetTextWithoutBOM(iText).Replace("\r", string.Empty));
        AddTable(iName, _Data);
    }

    /// <summary>
    /// Adds the table an object carries, under the object's name.
    /// </summary>
    public void AddData(GameObject iObj)
    {
        TLocalizationData _Data = iObj.GetComponent<TLocalizationData>();
        if (_Data == null)
        {
            TDebug.Error("TLocalizationSystem: " + iObj.name + " has no TLocalizationData");
            return;
        }
        AddTable(iObj.name, _Data);
    }

    public void RemoveData(string iName)
    {
        TLocalizationData _Data;
        if (!m_Tables.TryGetValue(iName, out _Data))
        {
            return;
        }
        m_Tables.Remove(iName);
        m_Keys.Remove(iName);
        m_TableNames.Remove(iName);
        if (_Data != null && _Data.gameObject == gameObject)
        {
            Destroy(_Data);
        }
    }

    protected void AddTable(string iName, TLocalizationData iData)
    {
        RemoveData(iName);
        Dictionary<string, TLanguageData> _Keys = new Dictionary<string, TLanguageData>();
        if (iData.m_LanguageArray != null)
        {
            foreach (TLanguageData _Row in iData.m_LanguageArray)
            {
                if (!string.IsNullOrEmpty(_Row.m_Key) && !_Keys.ContainsKey(_Row.m_Key))
                {
                    _Keys.Add(_Row.m_Key, _Row);
                }
            }
        }
        m_Tables[iName] = iData;
        m_Keys[iName] = _Keys;
        m_TableNames.Add(iName);
    }

    /// <summary>
    /// The key's text in the current language from the first table that has it; empty when no table
    /// has the key or the row has no column for the language.
    /// </summary>
    public string GetText(string iKey)
    {
        if (string.IsNullOrEmpty(iKey))
        {
            return string.Empty;
        }
        for (int i = 0; i < m_TableNames.Count; ++i)
        {
            TLanguageData _Row;
            if (m_Keys[m_TableNames[i]].TryGetValue(iKey, out _Row))
            {
                if (m_Language < _Row.m_Language.Length)
                {
                    return _Row.m_Language[m_Language];
                }
                return string.Empty;
            }
        }
        return string.Empty;
    }

    /// <summary>
    /// Switches to the language column iLanguage and tells every registered listener.
    /// </summary>
    public void ChangeLanguage(int iLanguage)
    {
        m_Language = iLanguage;
        if (m_OnChangeLanguage != null)
        {
            m_OnChangeLanguage();
        }
    }

    public void AddEvent(Action iEvent)
    {
        m_OnChangeLanguage += iEvent;
    }
}
