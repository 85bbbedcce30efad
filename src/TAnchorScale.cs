// Marks the UI anchor and the resolution its layout was made for.
using UnityEngine;

public class TAnchorScale : MonoBehaviour
{
    public Vector2 m_TargetSize;
}
