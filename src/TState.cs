// One state of a TAI state machine: FirstUpdate on entering, Update every frame while current, LastUpdate on leaving.
public class TState
{
    protected string m_StateID;

    public string StateID
    {
        get { return m_StateID; }
    }

    public virtual void FirstUpdate(TAI iAI)
    {
    }

    public virtual void Update(TAI iAI)
    {
    }

    public virtual void LastUpdate(TAI iAI)
    {
    }
}
