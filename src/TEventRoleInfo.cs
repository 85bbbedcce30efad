/*
 * Component whose Start and Update are empty, so attaching it adds no behavior.
 */
using UnityEngine;

public class TEventRoleInfo : MonoBehaviour
{
    #region MONO
    void Start()
    {

    }

    void Update()
    {

    }
    #endregion MONO
}
