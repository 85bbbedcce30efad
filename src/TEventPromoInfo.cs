/*
 * Rotating promo banner that steps through the textures of each promo group in TGameInitial in
 * order. It fades each texture in over 0.25 s, holds it for about 3 s and fades it out before the
 * next. The end of the fade-in starts the hold timer, Update ends the hold, and the end of the
 * fade-out calls SetInfo again, so the cycle is a chain of tween callbacks.
 */
using Holoville.HOTween;
using UnityEngine;

public class TEventPromoInfo : MonoBehaviour
{
    #region FIELD
    protected int m_ADIndex;
    protected int m_ActivityInfoIndex;
    protected float m_ADTime;
    protected Texture m_Next;
    protected bool m_IsADStartCountTime;

    public UITexture m_AD;

    public string m_ActivityID;
    #endregion FIELD
    #region MONO

    private void Awake()
    {
        m_ADIndex = 0;
        m_ActivityInfoIndex = 0;
        if (TGameInitial.Instance.m_ActivityPromoTextureList.Count == 0)
            return;
        SetInfo();
    }

    private void Update()
    {
        if (m_IsADStartCountTime)
        {
            m_ADTime += Time.deltaTime;
            if (m_ADTime > 3.0f)
            {
                ChangeADPic();
            }
        }
    }
    #endregion MONO

    #region FUNCTION
    /// <summary>
    /// m_ADIndex is the next texture to show; past the end of a group it moves to the next group,
    /// wrapping back to the first. With groups of 2 and 1 textures the order is A0, A1, B0, A0. A
    /// group with no textures stops the cycle.
    /// </summary>
    protected void SetInfo()
    {
        if (m_ADIndex > TGameInitial.Instance.m_ActivityPromoTextureList[m_ActivityInfoIndex].m_Textures.Count - 1)
        {
            m_ActivityInfoIndex++;
            m_ADIndex = 0;
        }
        if (m_ActivityInfoIndex > TGameInitial.Instance.m_ActivityPromoTextureList.Count - 1)
        {
            m_ActivityInfoIndex = 0;
        }
        if(TGameInitial.Instance.m_ActivityPromoTextureList[m_ActivityInfoIndex].m_Textures.Count==0)
           return;

        m_AD.mainTexture = TGameInitial.Instance.m_ActivityPromoTextureList[m_ActivityInfoIndex].m_Textures[m_ADIndex];

        m_ActivityID = TGameInitial.Instance.m_ActivityPromoTextureList[m_ActivityInfoIndex].m_ID;

        // A single group with a single texture stays on screen with no fade or timer.
        if (TGameInitial.Instance.m_ActivityPromoTextureList.Count == 1)
        {
            if (TGameInitial.Instance.m_ActivityPromoTextureList[0].m_Textures.Count == 1)
            {
                return;
            }
        }
        TCoreTools.BlendingToOne(m_AD, "alpha", 0.25f, EaseType.Linear, 0f, 1, true, ADStartCountTime);
        m_ADIndex++;
    }


    protected void ChangeADPic()
    {
        m_IsADStartCountTime = false;
        m_ADTime = 0.0f;
        TCoreTools.BlendingToZero(m_AD, "alpha", 0.25f, EaseType.Linear, 0.0f, 1, true, ChangeADPicFinish);
    }

    protected void ChangeADPicFinish()
    {
        HOTween.Kill(m_AD);
        SetInfo();
    }

    protected void ADStartCountTime()
    {
        m_ADTime = 0.0f;
        m_IsADStartCountTime = true;
    }

    public void GoToAdsStage()
    {
        if (string.IsNullOrEmpty(m_ActivityID))
            return;

        var _ActivityInfo = TBOManager.Instance.GetActivityInfo(m_ActivityID);
    }
    #endregion FUNCTION
}
