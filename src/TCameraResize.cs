/*
 * Narrows the Unity camera's viewport horizontally at start so the view keeps the target aspect
 * ratio, centred, on a wider screen.
 */
using UnityEngine;

public class TCameraResize : MonoBehaviour {
    public Camera m_UnityCamera;
    public tk2dCamera m_Camera;

	// Use this for initialization
	void Start () 
	{
        if (null != m_UnityCamera)
        {
            float targetaspect = TSystem.Instance.m_TargetResolution.x / TSystem.Instance.m_TargetResolution.y;
            float windowaspect = (float)Screen.width / (float)Screen.height;
            // Example: a target of 0.5625 and a window of 0.75 give a width of 0.75 and an x
            // offset of 0.125 of the screen width.
            float scaleheight = targetaspect / windowaspect;
            float scalewidth = (1.0f - scaleheight) * 0.5f;

            m_UnityCamera.pixelRect = new Rect(
                scalewidth * Screen.width, m_UnityCamera.pixelRect.y,
                scaleheight * Screen.width,
                m_UnityCamera.pixelRect.height);
        }
	}
}
