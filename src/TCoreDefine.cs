// Values of the running screen the core layer works out at start.
using UnityEngine;

public static class TCoreDefine
{
    /// <summary>
    /// Screen width over height, set by Initial.
    /// </summary>
    public static float SCREENASPECT = 1.0f;

    public static void Initial()
    {
        if (Screen.height > 0)
        {
            SCREENASPECT = (float)Screen.width / (float)Screen.height;
        }
    }
}
