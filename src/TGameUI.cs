/*
 * Fits the UI root to the screen height and gives its child camera the design aspect. When that
 * aspect differs from TSystem's target aspect, it shrinks the camera's pixel rectangle to a
 * centred band, then initialises any child TGameUISystem.
 */
using UnityEngine;

public class TGameUI : MonoBehaviour
{
    protected UIRoot m_Root;

    void Awake()
    {
        m_Root = this.GetComponent<UIRoot>();
        m_Root.manualHeight = Screen.height;
        Camera _Camera = this.gameObject.GetComponentInChildren<Camera>();
        if (_Camera != null)
        {
	        _Camera.aspect = TCoreDefine.SCREENASPECT;
	        if(TCoreDefine.SCREENASPECT > TSystem.Instance.m_Aspect)
	        {
	            // With a 1280x720 target and a design aspect of 2.0, 1280 / (720 * 2.0) = 0.889,
	            // so the camera spans 88.9% of the width, centred.
	            float _ScaleHeight = TSystem.Instance.m_TargetResolution.y * TCoreDefine.SCREENASPECT;
	            float _ScaleWidth = TSystem.Instance.m_TargetResolution.x / _ScaleHeight;
	            _Camera.pixelRect = new Rect((1f - _ScaleWidth) * 0.5f * Screen.width, 0f, _ScaleWidth * Screen.width, Screen.height);
	        }
	        else if(TCoreDefine.SCREENASPECT < TSystem.Instance.m_Aspect)
	        {
	            float _ScaleWidth = TSystem.Instance.m_TargetResolution.x / TCoreDefine.SCREENASPECT;
                float _ScaleHeight = TSystem.Instance.m_TargetResolution.y / _ScaleWidth;
	            _Camera.pixelRect = new Rect(0f, (1f - _ScaleHeight) * 0.5f * Screen.height, Screen.width, Screen.height * _ScaleHeight);
	        }
        }

        TGameUISystem _GameUISystem = this.gameObject.GetComponentInChildren<TGameUISystem>();
        if (_GameUISystem != null)
        {
            _GameUISystem.Initial();
        }
    }
}
