/*
 * Flashes a spinning sprite once and then destroys itself. While active, the object rotates 180
 * degrees per second. Play fades the sprite in over 0.25s. Step2 then fades it out over 0.1s after
 * a 0.1s delay, and Finish destroys the GameObject.
 */
using UnityEngine;

using Holoville.HOTween;
using Holoville.HOTween.Core;

public class TSymbolGeneratorEffect : MonoBehaviour 
{
    public UISprite		m_EffectSprite;

    protected Transform m_MyTransform;



    private void Awake()
    {
        gameObject.SetActive(false);
        m_MyTransform = transform;
    }

    private void Update()
    {
        m_MyTransform.Rotate(0.0f, 0.0f, 180.0f * Time.deltaTime);
    }

    public void Play()
    {
        gameObject.SetActive(true);
        m_EffectSprite.alpha = 0.0f;
        TCoreTools.BlendingToOne(m_EffectSprite, "alpha", 0.25f, EaseType.EaseOutSine, 0.0f, 1, true, Step2,null,false,false);
    }

    protected void Step2()
    {
        TCoreTools.BlendingToZero(m_EffectSprite, "alpha", 0.1f, EaseType.EaseOutSine, 0.1f, 1, true, Finish,null,false,false);
    }

    protected void Finish()
    {
        Destroy(gameObject);
    }
}
