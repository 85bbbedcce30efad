/*
 * Plays the pop-up shown on rank-up. It fades in and scales up from zero with an overshoot, fills
 * the energy text from player data, and fades out once scaling ends.
 */
using UnityEngine;
using Holoville.HOTween;
/// <summary>
/// 戰鬥結算當等級提昇時會播放的特效
/// </summary>
public class TResultLevelUpEffect : MonoBehaviour
{
    //----------------------------------------------
    // Public Member
    //----------------------------------------------   
    public UIWidget                 m_Root;
    public UILabel                  m_Energy;

    //----------------------------------------------    
    protected Transform             m_ShineTransform;
    protected Vector3               m_Offset = new Vector3(0.0f, 100.0f, 0.0f);

    //----------------------------------------------
    void Awake()
    {
        gameObject.SetActive(false);
    }

    //----------------------------------------------
    public void Play()
    {
        gameObject.SetActive(true);

        m_Root.alpha = 0.0f;
        transform.localScale = Vector3.zero;

        TCoreTools.BlendingToOne(m_Root, "alpha", 0.5f, EaseType.Linear);
        // LastFinish runs when the 0.75-second scale ends.
        TCoreTools.LocalScaleTo(transform, Vector3.one, 0.75f, EaseType.EaseOutBack, 0.0f, 1, true, LastFinish);
        // The text lists maximum and current energy as read at the moment Play is called.
        m_Energy.text = "最大體力：" + TPlayer.Instance.PlayerData.m_MaxEnergyPoint.ToString() + "\n可用體力：" + TPlayer.Instance.PlayerData.m_CurrentEnergyPoint.ToString();

        TAudioManager.Instance.PlaySound("SE01013", 1);
    }

    protected void LastFinish()
    {
        // The effect only fades to zero alpha and stays active; the next Play resets alpha and
        // scale.
        TCoreTools.BlendingToZero(m_Root, "alpha", 1.0f, EaseType.EaseOutSine, 1.0f);
    }
}
