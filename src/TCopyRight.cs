using UnityEngine;

/// <summary>
/// 版權
/// </summary>
public class TCopyRight : MonoBehaviour
{
	public GUIText m_CopyRight;
	public GUITexture m_FenvelinIcon;
	
	public bool m_IsShowCopyRight = true;
	public int m_LayerNumber = 7;

	private void OnDestory()
	{

	}
	// Use this for initialization
	void Start () 
	{
		if (m_IsShowCopyRight)
		{
			base.transform.RecursiveDownSetLayer(m_LayerNumber);
			Camera iCamera = base.GetComponentInChildren<Camera>();
			if(iCamera != null)
			{
				// Layer 7 gives mask 128, so the camera draws only this layer.
				iCamera.cullingMask = 1 << m_LayerNumber;
			}
				
			Reset();
		}
		else
		{
			Destroy (base.gameObject);
		}
	}
	
	// Update is called once per frame
	void Update () 
	{
		Reset();
	}
	private void Reset()
	{
		if (m_FenvelinIcon == null || m_CopyRight == null )
		{
			return;
		}
		
		// Pixel size over screen size gives a viewport fraction: 128 pixels on a 1280-wide screen
		// gives 0.1, centering the icon at x 0.05.
		float fScale = m_FenvelinIcon.pixelInset.width / Screen.width;
		float fAspectRatio = m_FenvelinIcon.pixelInset.height / Screen.height;
		m_FenvelinIcon.transform.localPosition = new Vector3(fScale * 0.5f, fAspectRatio * 0.5f, 0);
		m_CopyRight.transform.localPosition = new Vector3(fScale, fAspectRatio * 0.25f, 0);
	}
}
