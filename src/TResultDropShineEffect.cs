/*
 * Plays a short flash over a dropped hero: it fades in and grows to full size in 0.5 seconds, then
 * shrinks and fades out in 0.25 seconds. It then hides itself and sets m_IsFinish, which
 * TResultDropRole polls.
 */
using UnityEngine;
using Holoville.HOTween;

/// <summary>
/// 戰鬥結算掉落到戰鬥英雄時會發生的特效
/// </summary>
public class TResultDropShineEffect : MonoBehaviour
{
    //----------------------------------------------
    // Public Member
    //----------------------------------------------   
    public UIWidget             m_Sprite;

    [HideInInspector]
    public bool                 m_IsFinish;

    //----------------------------------------------
    void Awake()
    {
        gameObject.SetActive(false);
    }
    
    //----------------------------------------------
    public void Play()
    {
        gameObject.SetActive(true);
        m_Sprite.alpha = 0.0f;
        
        TCoreTools.BlendingToOne(m_Sprite, "alpha", 0.25f, EaseType.EaseOutSine);       
        transform.localScale = Vector3.zero;
        TCoreTools.LocalScaleTo(transform, Vector3.one, 0.5f, EaseType.EaseOutSine, 0.0f, 1, true, ToFadeOut);
        // Cleared after the tweens start; it becomes true only through Finish.
        m_IsFinish = false;
    }
    
    //----------------------------------------------
    protected void ToFadeOut()
    {
        TCoreTools.BlendingToZero(m_Sprite, "alpha", 0.25f, EaseType.EaseOutSine);        
        TCoreTools.LocalScaleTo(transform, Vector3.zero, 0.25f, EaseType.EaseOutSine, 0.0f, 1, true, Finish);
    }
    
    //----------------------------------------------
    public void Stop()
    {
        // Stop hides the effect without setting m_IsFinish, so anything polling the flag keeps
        // waiting.
        HOTween.Kill(m_Sprite);
        m_Sprite.gameObject.SetActive(false);
        HOTween.Kill(transform);
        gameObject.SetActive(false);
    } 
    
    //----------------------------------------------
    protected void Finish()
    {
        gameObject.SetActive(false);
        m_IsFinish = true;
    }
}
