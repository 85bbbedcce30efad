/*
 * Adds no behaviour beyond TPassiveBase; its Start and Update methods are empty.
 */
using UnityEngine;

public class TPassiveAction : TPassiveBase
{
    #region OPERATION
    void Start()
    {
    }

    void Update()
    {
    }
    #endregion
}
