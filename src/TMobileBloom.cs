using UnityEngine;

[ExecuteInEditMode]
[RequireComponent(typeof(Camera))]
public class TMobileBloom : TPostProcess
{
    /***************************************/
    /***             INFO                ***/
    /***************************************/
    /*
    Mobile Bloom allows for a resolution sensitive blur effect. Since mobile read bandwith limitation, 
    we apply clamp uv to avoid access bleed texture color, and use multi tap texture sample to blur bright 
    pixel.
 
    Bloom effects usually work by using a shader which extracts and blurs bright 
    sections of your scene, and then applies them back over the original image 
    using an additive blening. Notes in the image effect shaders go into detail 
    on the techniques used to achieve this effect.
    */

    /***************************************/
    /***             PUBLIC              ***/
    /***************************************/
    [Range(0.0f, 1.5f)]
    public float m_Threshhold = 0.25f;
    [Range(0.0f, 5.0f)]
    public float m_Intensity = 0.75f;

    /***************************************/
    /***             PUBLIC              ***/
    /***************************************/

    public override bool CheckResources()
    {
        CheckSupport(false);

        //check material
        m_Material = CheckShaderAndCreateMaterial(m_Shader, m_Material);

        if (!m_IsSupported)
        {
            ReportAutoDisable();
        }

        return m_IsSupported;
    }

    void OnRenderImage(RenderTexture iSource, RenderTexture iDestination)
    {
        if (!CheckResources())
        {
            Graphics.Blit(iSource, iDestination);
            return;
        }

        // Threshold and intensity only; x and y are zero, so this bloom applies no blur spread.
        m_Material.SetVector("m_Parameter", new Vector4(0f, 0f, m_Threshhold, m_Intensity));
        iSource.filterMode = FilterMode.Bilinear;
        Graphics.Blit(iSource, iDestination, m_Material, 2);
    }
}
