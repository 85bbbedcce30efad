// Base of the camera image effects (TBlur, TBloom, TMobileBloom, TRadialBlur): checks support and makes the effect's material from its shader.
using UnityEngine;

public class TPostProcess : MonoBehaviour
{
    public Shader m_Shader;
    protected Material m_Material;
    protected bool m_IsSupported = true;

    /// <summary>
    /// The effect's material, made from m_Shader on first use.
    /// </summary>
    protected Material Mat
    {
        get
        {
            if (m_Material == null)
            {
                m_Material = new Material(m_Shader);
            }
            return m_Material;
        }
    }

    public virtual bool CheckResources()
    {
        return m_IsSupported;
    }

    /// <summary>
    /// The effect is unsupported where the device has no image effects.
    /// </summary>
    protected bool CheckSupport(bool iNeedDepth)
    {
        m_IsSupported = SystemInfo.supportsImageEffects;
        return m_IsSupported;
    }

    /// <summary>
    /// Keeps iMaterial when it already uses iShader, else makes a new one; null and unsupported when
    /// there is no shader.
    /// </summary>
    protected Material CheckShaderAndCreateMaterial(Shader iShader, Material iMaterial)
    {
        if (iShader == null)
        {
            m_IsSupported = false;
            return null;
        }
        if (iMaterial != null && iMaterial.shader == iShader)
        {
            return iMaterial;
        }
        return new Material(iShader);
    }

    protected void ReportAutoDisable()
    {
        TDebug.Warning("The image effect " + ToString() + " is not supported on this platform and is disabled.");
        enabled = false;
    }
}
