/*
 * Stretches a shadow sprite horizontally so its width matches a role texture. This runs once at
 * Start, and in the editor too because of ExecuteInEditMode. On destroy it releases the textures,
 * then forces a garbage collection and an unused-asset unload.
 */
using UnityEngine;

[ExecuteInEditMode()]
public class TShadow : MonoBehaviour
{
    public tk2dSpriteFromTexture          m_RoleTexture = null;
    public tk2dSpriteFromTexture          m_ShadowTexture = null;
    public tk2dSprite           m_Shadow = null;

    private void Start()
    {
        UpdateShadow();
    }

    private void Update()
    {
    }

    private void OnDestroy()
    {
        if (m_RoleTexture != null)
        {
            m_RoleTexture.Clear();
            m_RoleTexture.texture = null;
            m_RoleTexture = null;
        }
        if (m_ShadowTexture != null)
        {
            m_ShadowTexture.Clear();
            m_ShadowTexture.texture = null;
            m_ShadowTexture = null;
        }
        if (m_Shadow != null)
        {
            if (m_Shadow.Collection != null)
            {
                m_Shadow.Collection.UnloadTextures();
            }
            m_Shadow = null;
        }
        System.GC.Collect();
        Resources.UnloadUnusedAssets();
    }

    public void UpdateShadow()
    {
        if (m_Shadow == null)
            return;

        if (m_RoleTexture == null)
            return;

        if (m_ShadowTexture == null)
            return;

        // Float division keeps fractions: a 256-pixel role over a 128-pixel shadow gives an x
        // scale of 2, and 100 over 128 gives 0.78 instead of 0. Both textures must be assigned.
        m_Shadow.scale = new Vector3((float)m_RoleTexture.texture.width / (float)m_ShadowTexture.texture.width, 1.0f, 1.0f); ;
    }
}
