/*
 * Matches the attached UIRoot's manual height to the screen height and makes the attached panel
 * fully opaque, skipping either one when it is absent.
 */
using UnityEngine;

public class TSystemUI : MonoBehaviour
{
    void Awake()
    {
        UIRoot _Root = this.GetComponent<UIRoot>();
        if (_Root != null)
        {
            _Root.manualHeight = Screen.height;
        }

        UIPanel _Panel = this.GetComponent<UIPanel>();
        if (_Panel != null)
        {
            _Panel.alpha = 1.0f;
        }
    }
}
