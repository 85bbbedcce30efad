/*
 * Raises the static onDialogBgClicked event whenever this object receives an OnClick message; the
 * empty Start and Update do nothing.
 */
using UnityEngine;

public class TDialogBgClick : MonoBehaviour
{
    public delegate void DialogBgClicked();
    public static event DialogBgClicked onDialogBgClicked;

    private void Start()
    {
    }

    private void Update()
    {
    }

    private void OnClick()
    {
        if (onDialogBgClicked != null)
            onDialogBgClicked();
    }
}
