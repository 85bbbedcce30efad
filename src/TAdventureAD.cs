/*
 * Slides an ad banner in and out and swaps in an image downloaded at start. Awake parks the object
 * 500 units to the right of its placed position with a transparent texture. Start downloads
 * m_ADURL, fades the texture out and, when that fade ends, installs the downloaded image and fades
 * it in. FadeIn and FadeOut move between the two positions and run the caller's callback once the
 * move ends.
 */
using UnityEngine;
using System;
using System.Collections;

public class TAdventureAD : MonoBehaviour
{
    public string         m_ADURL = "http://banner.example/news/img/top_banner.jpg";
    public UITexture    m_Texture;
    protected Vector3     m_OriginalPos;
    protected Texture     m_LoadTexture;

    //進入轉場結束callback
    protected event Action m_FadeInCallback;
    //離開轉場結束callback
    protected event Action m_FadeOutCallback;

    void Awake()
    {
        m_OriginalPos = transform.localPosition;
        // FadeOut targets this same offset, so the starting and hidden positions match.
        transform.localPosition = m_OriginalPos + new Vector3(500f, 0f, 0f);
        m_Texture.alpha = 0.0f;
    }

    IEnumerator Start()
    {
        WWW _WWW = new WWW(m_ADURL);
        yield return _WWW;
        // The texture is taken once the request has finished, before the fade-out starts.
        m_LoadTexture = _WWW.texture;
        _WWW = null;

        TextureFadeOut();
    }

    public void TextureFadeIn()
    {
        TCoreTools.BlendingToOne(
            m_Texture,
            "alpha", 0.75f,
            Holoville.HOTween.EaseType.EaseOutSine,
            0.0f,
            1,
            true,
            null,
            null,
            false,
            false
        );
    }
    public void TextureFadeOut()
    {
        TCoreTools.BlendingToZero(
            m_Texture,
            "alpha", 0.75f,
            Holoville.HOTween.EaseType.EaseOutSine,
            0.0f,
            1,
            true,
            TextureFadeOutFinish,
            null,
            false,
            false
        );

    }
    protected void TextureFadeOutFinish()
    {
        m_Texture.mainTexture = m_LoadTexture;
        TextureFadeIn();
    }
    public void FadeIn(Action iCallback)
    {
        TCoreTools.LocalPositionTo(
                transform,
                m_OriginalPos,
                0.75f,
                Holoville.HOTween.EaseType.EaseOutBack,
                0.0f,
                1,
                true,
                FadeInFinish,
                null,
                false,
                false);
        // Callbacks added before the move finishes accumulate. FadeInFinish runs them all together
        // and then clears the event, so each fires only once.
        if (iCallback != null)
        {
            m_FadeInCallback += iCallback;
        }
    }
    protected void FadeInFinish()
    {
        if (m_FadeInCallback != null)
        {
            m_FadeInCallback();
            m_FadeInCallback = null;
        }
    }

    public void FadeOut(Action iCallback)
    {
        TCoreTools.LocalPositionTo(
            transform,
            m_OriginalPos + new Vector3(500f, 0f, 0f),
            0.75f,
            Holoville.HOTween.EaseType.EaseOutBack,
            0.0f,
            1,
            true,
            FadeOutFinish,
            null,
            false,
            false);

        if (iCallback != null)
        {
            // Works like FadeIn: every callback queued before the slide ends runs once in
            // FadeOutFinish, which then clears them.
            m_FadeOutCallback +=  iCallback;
        }
    }
    protected void FadeOutFinish()
    {
        if (m_FadeOutCallback != null)
        {
            m_FadeOutCallback();
            m_FadeOutCallback = null;
        }
    }
}
