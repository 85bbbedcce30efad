/*
 * Scrolls a warning label left at 50 units per second, then wraps it back to m_OffsetX.
 */
using UnityEngine;

public class TMailWarningText : MonoBehaviour 
{
    public UILabel m_Text;
    protected float m_LastX;
    public float m_OffsetX = 150;

	void Update () 
    {
	    transform.localPosition -= Vector3.right * Time.deltaTime * 50.0f;

        // Wraps once the text has fully passed. For example, with width 300 and offset 150, x at
        // or below -450 resets to 150.
        if (transform.localPosition.x <= -(m_OffsetX + m_Text.width))
        {
            transform.localPosition = new Vector3(m_OffsetX, 0, 0);
        }
	}
}
