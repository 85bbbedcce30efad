// A message dialog on screen; CloseDialog hides it.
using UnityEngine;

/// <summary>
/// Keeps a static handle to the first TMessageBox that wakes, cleared only when that one is
/// destroyed; CloseDialog just deactivates the object.
/// </summary>
public class TMessageBox : MonoBehaviour
{
    protected static TMessageBox s_Instance;

    public static TMessageBox Instance
    {
        get { return s_Instance; }
    }

    void Awake()
    {
        // A later instance stays active but is never returned by Instance.
        if (s_Instance == null)
        {
            s_Instance = this;
        }
    }

    void OnDestroy()
    {
        if (s_Instance == this)
        {
            s_Instance = null;
        }
    }

    public void CloseDialog()
    {
        gameObject.SetActive(false);
    }
}
