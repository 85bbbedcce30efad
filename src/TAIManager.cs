// Runs every registered TAI once per frame.
using System.Collections.Generic;
using UnityEngine;

public class TAIManager : MonoBehaviour
{
    protected static TAIManager s_Instance;

    /// <summary>
    /// Made on first use, on its own object that survives module changes.
    /// </summary>
    public static TAIManager Instance
    {
        get
        {
            if (s_Instance == null)
            {
                GameObject _Obj = new GameObject("TAIManager");
                DontDestroyOnLoad(_Obj);
                s_Instance = _Obj.AddComponent<TAIManager>();
            }
            return s_Instance;
        }
    }

    protected List<TAI> m_AIList = new List<TAI>();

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

    public void RegisterAI(TAI iAI)
    {
        if (iAI != null && !m_AIList.Contains(iAI))
        {
            m_AIList.Add(iAI);
        }
    }

    public void RemoveAI(TAI iAI)
    {
        m_AIList.Remove(iAI);
    }

    void Update()
    {
        // A state may register or remove an AI while running, so walk a copy.
        TAI[] _List = m_AIList.ToArray();
        for (int i = 0; i < _List.Length; ++i)
        {
            _List[i].Update();
        }
    }
}
