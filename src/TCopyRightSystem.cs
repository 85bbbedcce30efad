using UnityEngine;

public class TCopyRightSystem : MonoBehaviour
{

	public UIRoot m_Root;
	public UISprite m_Logo;
	public UILabel m_CopyRightText;

	// Use this for initialization
	public void Initial () {
		float screenScaleRatio;
		float resolution =  m_Root.manualHeight;

		screenScaleRatio = resolution / 960f;
		// A manualHeight of 1920 gives 2.0, clamped to 1.5.
		screenScaleRatio = Mathf.Clamp(screenScaleRatio, 0.5f, 1.5f);

		m_Logo.width = (int)(screenScaleRatio * m_Logo.width);
		m_Logo.height = (int)(screenScaleRatio * m_Logo.height);
		m_CopyRightText.fontSize = (int)(screenScaleRatio * m_CopyRightText.fontSize);
		
		m_CopyRightText.transform.localPosition = new Vector3(m_Logo.width, 0, 0);
	}
}
