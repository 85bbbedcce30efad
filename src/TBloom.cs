using UnityEngine;

/// <summary>
/// Single-pass bloom through shader pass 2; the blur type and iteration fields are not read here.
/// </summary>
[ExecuteInEditMode]
[RequireComponent(typeof(Camera))]
public class TBloom : TPostProcess
{
    /***************************************/
    /***             INFO                ***/
    /***************************************/
    /*
    Bloom allows for a resolution sensitive blur effect. In addition to selecting 
    basic or sgx try playing with resolution and anti-aliasing settings to 
    see what impact they have on the bloom effect.
 
    Bloom effects usually work by using a shader which extracts and blurs bright 
    sections of your scene, and then applies them back over the original image 
    using an additive blening. Notes in the image effect shaders go into detail 
    on the techniques used to achieve this effect.
    */

    /***************************************/
    /***             PUBLIC              ***/
    /***************************************/
    public enum RESOULTION_TYPE
    {
        LOW,
        HIGH,
        MAX,
    }
    public RESOULTION_TYPE e_ResolutionType;
    public enum BLUR_TYPE
    {
        STANDARD,
        SGX,
        MAX,
    }
    public BLUR_TYPE e_BlurType;
    [Range(0.0f, 1.5f)]
    public float m_Threshhold = 0.25f;
    [Range(0.0f, 5.0f)]
    public float m_Intensity = 0.75f;
    [Range(0.25f, 5.5f)]
    public float m_BlurSize = 1.0f;
    [Range(1, 4)]
    public int m_BlurIterations = 1;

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
        // When the shader or platform is unsupported, the image is copied through unchanged so the
        // camera still renders.
        if (!CheckResources())
        {
            Graphics.Blit(iSource, iDestination);
            return;
        }

        // LOW halves the blur spread; HIGH and MAX use the full spread.
        float iDownSample = (e_ResolutionType == RESOULTION_TYPE.LOW) ? 0.5f : 1.0f;
        // Packs blur size in x, threshold in z and intensity in w into one vector for the shader.
        m_Material.SetVector("m_Parameter", new Vector4(m_BlurSize * iDownSample, 0.0f, m_Threshhold, m_Intensity));
        iSource.filterMode = FilterMode.Bilinear;
        Graphics.Blit(iSource, iDestination, m_Material, 2);
    }
}
