/*
 * Editor preview rig that runs in edit mode as well as play mode. Awake publishes the role preview
 * through the static s_RolePreview, and Start hands the line texture to TDrawLine. ReloadRole
 * swaps in new UI and role previews, puts them on their render layers and sizes the preview
 * texture and both cameras to the role's sprite texture.
 */
using UnityEngine;

[ExecuteInEditMode]
public class TCharacterEditor : MonoBehaviour
{
	public static GameObject s_RolePreview;
	
	public Texture			m_LineTexture;
	public UITexture		m_UIPreviewTexture;
	public GameObject		m_UIPreview;
	public GameObject		m_RolePreview;
	public Transform		m_UIPreviewRoot;
	public GameObject		m_MonsterSample;
	public tk2dCamera		m_Tk2dCamera;
	public Camera			m_Camera;
	
	void Awake()
	{
		s_RolePreview = m_RolePreview;
	}
	
	void Start()
	{
		TDrawLine.s_LineTexture = m_LineTexture;
	}
	
	void Update()
	{

	}
	
	void OnGUI()
	{
		
	}
	
	public void ReloadRole(GameObject iUIPreview, GameObject iRolePreview)
	{
		// Both previews are required; if either is missing, the current previews stay untouched.
		if(iUIPreview == null || iRolePreview == null)
		{
			return;
		}
		
		if(m_UIPreview != null)
		{
			// DestroyImmediate is used because the deferred Destroy does not work in edit mode.
			DestroyImmediate(m_UIPreview);
		}
		
		if(m_RolePreview != null)
		{
			DestroyImmediate(m_RolePreview);
		}
		
		m_UIPreview = iUIPreview;
		m_RolePreview = iRolePreview;
		s_RolePreview = m_RolePreview;
		
		TCoreTools.AddChild(m_UIPreviewRoot, m_UIPreview.transform);
		TCoreTools.RecursiveDownSetLayer(m_UIPreviewRoot.transform, 11);
		TCoreTools.RecursiveDownSetLayer(m_RolePreview.transform, 12);
		
		// The sizing below only happens when the UI preview has a "RoleSprite" child with a
		// tk2dSpriteFromTexture.
		Transform _UITexture = TCoreTools.GetChildByEquals(m_UIPreview.transform, "RoleSprite");
		
		if(_UITexture != null)
		{
			tk2dSpriteFromTexture _CurrentTexture = _UITexture.GetComponent<tk2dSpriteFromTexture>();
			
			if(_CurrentTexture != null && m_UIPreviewTexture != null)
			{
				m_UIPreviewTexture.width            = _CurrentTexture.texture.width;
				m_UIPreviewTexture.height           = _CurrentTexture.texture.height;
				
				// For a 512x256 texture this gives an orthographic size of 512 and an aspect of
				// 2.0.
				m_Tk2dCamera.CameraSettings.orthographicSize = _CurrentTexture.texture.width;
				m_Camera.aspect = (float)_CurrentTexture.texture.width / (float)_CurrentTexture.texture.height;
			}
		}
	}
}
