/*
 * Radial-blur post effect that sends the amount and centre to the material each frame, then blits
 * through shader pass m_Quality.
 */
using UnityEngine;
using System;


[ExecuteInEditMode]
public class TRadialBlur : TPostProcess
{
    [Range(0.0f, 1.0f)]
    public float m_Amount = 0.1f;
    public Vector2 m_Center = new Vector2(0.5f,0.5f);
    public int m_Quality = 1;

    public override bool CheckResources()
    {
        return true;
    }

    void OnRenderImage(RenderTexture iSource, RenderTexture iDestination)
    {
        //----[ SET PARAMETERS ]----
        Mat.SetFloat("m_Amount", m_Amount);
        Mat.SetVector("m_Center", m_Center);

        // A zero amount copies the source straight through, skipping the shader pass.
        if (m_Amount == 0.0f)
        {
            Graphics.Blit(iSource, iDestination);
            return;
        }      
        Graphics.Blit(iSource, iDestination, Mat, m_Quality);
    }
}
