/*
 * Blurs the camera's rendered image as a post effect. Each frame OnRenderImage checks support
 * through the base class, passes the blur sizes scaled by the downsample setting to the material,
 * runs shader pass 5 into a 512x512 temporary texture and copies that into the destination; when
 * support fails the image is passed through unblurred.
 */
using UnityEngine;

[RequireComponent(typeof(Camera))]
[ExecuteInEditMode]
public class TBlur : TPostProcess
{
    /***************************************/
    /***             INFO                ***/
    /***************************************/
    //http://dl.unity3d.com/assetstore/onscreencanvasfilterassetv03.pdf
    /*
    Blur allows for a resolution sensitive blur effect. Usuaully blur is applied for 
    post effect, Blur is opened for resolution downsample change.
    */

    /***************************************/
    /***             PUBLIC              ***/
    /***************************************/
    public enum BLUR_TYPE
    {
        STANDARD_GAUSS,
        SGX_GAUSS,
    }
    public BLUR_TYPE e_BlurType;
    [Range(0, 3)]
    public int m_DownSample = 1;
    [Range(0.0f, 10.0f)]
    public float m_BlurSizeH = 3.0f;
    [Range(0.0f, 10.0f)]
    public float m_BlurSizeV = 3.0f;
    [Range(1, 4)]
    public int m_BlurIterations = 2;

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

        // 1 << m_DownSample is 1, 2, 4 or 8 over the 0–3 range, so iBlurFix is 1, 0.5, 0.25 or
        // 0.125; with m_DownSample 1 and both sizes 3 the vector holds 1.5 and -1.5.
        float iBlurFix = 1.0f / ((1.0f) * (1 << m_DownSample));
        m_Material.SetVector("m_Parameter", new Vector4(m_BlurSizeH * iBlurFix, -m_BlurSizeV * iBlurFix, 0, 0));
        iSource.filterMode = FilterMode.Bilinear;
        // Its fixed 512x512 size does not follow the source size, and it must be released after
        // the final copy into the destination.
        RenderTexture tTempRT = RenderTexture.GetTemporary(512, 512, 0, iSource.format);
        tTempRT.filterMode = FilterMode.Bilinear;
        Graphics.Blit(iSource, tTempRT, m_Material, 5);
        Graphics.Blit(tTempRT, iDestination);
        RenderTexture.ReleaseTemporary(tTempRT);
    }
}
