/*
 * Raises the static onCollideeClicked action whenever this object receives an OnClick message, if
 * anything subscribed.
 */
using System;
using UnityEngine;

public class TCollidee : MonoBehaviour
{
    public static Action                    onCollideeClicked;

    #region event handle
    private void OnClick()
    {
        if (onCollideeClicked != null)
            onCollideeClicked();
    }
    #endregion
}
