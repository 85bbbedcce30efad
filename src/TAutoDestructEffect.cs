// Destroys its effect object once none of its particle systems still plays, then calls the linked callback.
using UnityEngine;

public class TAutoDestructEffect : MonoBehaviour
{
    protected System.Action m_Callback;

    public void SetCallback(System.Action iCallback)
    {
        m_Callback = iCallback;
    }

    private void LateUpdate()
    {
        ParticleSystem[] _Systems = GetComponentsInChildren<ParticleSystem>(true);
        for (int i = 0; i < _Systems.Length; ++i)
        {
            if (_Systems[i].isPlaying)
            {
                return;
            }
        }

        if (m_Callback != null)
        {
            m_Callback();
            m_Callback = null;
        }
        Destroy(gameObject);
    }
}
