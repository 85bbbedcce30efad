// Stand-in for 2D Toolkit: sprites, sprites made from a texture and the tk2d camera; they hold their values and draw nothing.
using UnityEngine;

public class tk2dSpriteCollectionData : MonoBehaviour
{
    public void UnloadTextures()
    {
    }
}

public class tk2dBaseSprite : MonoBehaviour
{
    private Color m_Color = Color.white;
    private Vector3 m_Scale = Vector3.one;

    public tk2dSpriteCollectionData Collection { get; set; }

    public Color color
    {
        get { return m_Color; }
        set { m_Color = value; }
    }

    public Vector3 scale
    {
        get { return m_Scale; }
        set { m_Scale = value; }
    }
}

public class tk2dSprite : tk2dBaseSprite
{
}

public class tk2dSpriteFromTexture : MonoBehaviour
{
    public Texture2D texture;

    // Drops the sprite made from the texture; the stand-in makes none, so there is nothing to free.
    public void Clear()
    {
    }
}

public class tk2dCameraSettings
{
    public float orthographicSize = 10.0f;
}

public class tk2dCamera : MonoBehaviour
{
    private tk2dCameraSettings m_CameraSettings = new tk2dCameraSettings();

    public tk2dCameraSettings CameraSettings
    {
        get { return m_CameraSettings; }
    }
}
