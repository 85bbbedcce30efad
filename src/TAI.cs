// A state machine of TState keyed by id; TAIManager updates it every frame while it is enabled.
using System.Collections.Generic;

public class TAI
{
    protected int m_ID;
    protected string m_Group;
    protected string m_Name;
    protected bool m_IsEnable = true;
    protected Dictionary<string, TState> m_States = new Dictionary<string, TState>();
    protected TState m_CurrentState;
    protected TState m_NextState;

    public TAI(int iID, string iGroup, string iName)
    {
        m_ID = iID;
        m_Group = iGroup;
        m_Name = iName;
    }

    public bool IsEnable
    {
        get { return m_IsEnable; }
        set { m_IsEnable = value; }
    }

    public void RegisterState(string iID, TState iState)
    {
        m_States[iID] = iState;
    }

    public TState GetCurrentState()
    {
        return m_CurrentState;
    }

    /// <summary>
    /// Requests the change; the next Update runs LastUpdate of the current state, then FirstUpdate and
    /// Update of the new one.
    /// </summary>
    public void ChangeState(string iID)
    {
        TState _State;
        if (!m_States.TryGetValue(iID, out _State))
        {
            TDebug.Error("TAI " + m_Name + " has no state " + iID);
            return;
        }
        m_NextState = _State;
    }

    public void Update()
    {
        if (!m_IsEnable)
        {
            return;
        }
        if (m_NextState != null)
        {
            TState _Next = m_NextState;
            m_NextState = null;
            if (m_CurrentState != null)
            {
                m_CurrentState.LastUpdate(this);
            }
            m_CurrentState = _Next;
            m_CurrentState.FirstUpdate(this);
        }
        if (m_CurrentState != null)
        {
            m_CurrentState.Update(this);
        }
    }
}
