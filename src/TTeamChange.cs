/*
 * Tweens the team screen between edit and preview layouts over 0.5 seconds. Edit fades the circle
 * root out and pushes the left and right buttons 200 units outward; preview reverses both.
 */
using Holoville.HOTween;
using UnityEngine;

public class TTeamChange : MonoBehaviour
{
    public UIWidget m_LeftButton;

    public UIWidget m_RightButton;

    public UIWidget m_CircleRoot;

    protected Vector3 m_OffsetPos = new Vector3(200, 0, 0);

    public void ChangeToEditMode()
    {
        TCoreTools.BlendingToZero(m_CircleRoot, "alpha", 0.5f, EaseType.EaseInOutSine, 0f, 1, true, null);
        // Targets are relative to the current position, so the two modes must alternate; two edit
        // calls in a row move each button 400 units out.
        TCoreTools.LocalPositionTo(m_LeftButton.transform, m_LeftButton.transform.localPosition - m_OffsetPos, 0.5f, EaseType.EaseInOutSine, 0f, 1, true, null);
        TCoreTools.LocalPositionTo(m_RightButton.transform, m_RightButton.transform.localPosition + m_OffsetPos, 0.5f, EaseType.EaseInOutSine, 0f, 1, true, null);
    }

    public void ChangeToPreviewMode()
    {
        TCoreTools.BlendingToOne(m_CircleRoot, "alpha", 0.5f, EaseType.EaseInOutSine, 0f, 1, true, null);
        TCoreTools.LocalPositionTo(m_LeftButton.transform, m_LeftButton.transform.localPosition + m_OffsetPos, 0.5f, EaseType.EaseInOutSine, 0f, 1, true, null);
        TCoreTools.LocalPositionTo(m_RightButton.transform, m_RightButton.transform.localPosition - m_OffsetPos, 0.5f, EaseType.EaseInOutSine, 0f, 1, true, null);
    }
}
