/// <summary>
/// 設定 COPY 的 UI 層數
/// </summary>
using UnityEngine;

public class TSetGamuUILayer : MonoBehaviour
{
	public int m_LayerID = 30;

	// Use this for initialization
	void Awake ()
	{
		TCoreTools.RecursiveDownSetLayer( transform , m_LayerID );

		Camera GamuCamera = GetComponentInChildren<Camera>();
		UICamera GamuUICamera = GetComponentInChildren<UICamera>();

		if( GamuCamera != null && GamuUICamera != null )
		{
			// Only layer m_LayerID is drawn and receives UI events, e.g. 30 gives mask 1 << 30.
			// Neither is set unless both cameras are found.
			GamuCamera.cullingMask = 1 << m_LayerID ;
			GamuUICamera.eventReceiverMask =(LayerMask) (1 << m_LayerID) ;
		}
	}
}
