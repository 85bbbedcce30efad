/*
 * Shows a reconnect panel that fades in over one second and accepts the reconnect action only
 * after that fade finishes. Loaded hides the role-info popup, clears TMaskUI and blocks input;
 * OnReconnect creates TGameManager if absent and asks it to reconnect.
 */
using UnityEngine;


public class TReconnectUI : MonoBehaviour
{
    public UIPanel m_Panel;

    protected bool m_IsCanInput;

    void Loaded()
    {
        if(TRoleInfoUI.Instance != null)
        {
            TRoleInfoUI.Instance.Disappear();
        }

        TMaskUI.Instance.ClearAll();

        m_IsCanInput = false;

        m_Panel.alpha = 0;

        TCoreTools.BlendingToOne(m_Panel, "alpha", 1f, Holoville.HOTween.EaseType.EaseOutSine, 0, 1, true, Finish);
    }

    void Initial()
    {

    }

    protected void Finish()
    {
        m_IsCanInput = true;
    }

    public void OnReconnect()
    {
        // Taps made during the fade-in are dropped.
        if(!m_IsCanInput)
        {
            return;
        }

        if(TGameManager.Instance == null)
        {
            TGameManager.Create();
        }

        TGameManager.Instance.ReConnect();
    }
}
