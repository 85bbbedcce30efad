/*
 * Swaps the banner label's text with a fade. ChangeText stores the new text and fades the label
 * out over 0.25 s; the completion handler writes the stored text and fades the label back in. Only
 * the latest requested text is held.
 */
using UnityEngine;

public class TCompeteTopBaner : MonoBehaviour
{
    public UIWidget m_Widget;

    public UILabel m_BanerText;

    protected string m_NextText;

    void Start()
    {

    }

    void Update()
    {

    }

    public void ChangeText(string iText)
    {
        m_NextText = iText;
        TCoreTools.BlendingToZero(m_BanerText, "alpha", 0.25f, Holoville.HOTween.EaseType.EaseOutSine, 0, 1, true, BanerTextFadeOutFinish);
    }

    protected void BanerTextFadeOutFinish()
    {
        m_BanerText.text = m_NextText;
        TCoreTools.BlendingToOne(m_BanerText, "alpha", 0.25f, Holoville.HOTween.EaseType.EaseOutSine, 0, 1, true);
    }
}
