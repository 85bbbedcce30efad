/*
 * Base class for sub-menus whose fade methods are empty virtual hooks that derived menus override.
 */
using UnityEngine;
using Holoville.HOTween;
using Fenvelin.Network.T2048;

public class TSubMenu : MonoBehaviour
{
    public virtual void FadeIn(System.Action iCallback = null)
    {
    }

    public virtual void FadeOut(System.Action iCallback)
    {
    }
}
