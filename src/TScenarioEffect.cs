/*
 * Spawns prefab effects from m_FXList under this object, placed from a viewport position on
 * m_Camera. iMode 0 spawns a one-shot effect that gets TAutoDestructEffect, iMode 1 spawns a
 * looping effect kept in m_LoopFxDict under its ID, and a larger iMode destroys the looping effect
 * with that ID. The first instance becomes the static Instance.
 */
using System.Collections.Generic;
using UnityEngine;

public class TScenarioEffect : MonoBehaviour
{
    protected static TScenarioEffect        s_Instance;

    public Camera                           m_Camera;
    public GameObject[]                     m_FXList;

    protected Dictionary<string, GameObject> m_LoopFxDict;//loopfx

    public static TScenarioEffect Instance { get{ return s_Instance; } }


    private void Awake()
    {
        if (s_Instance == null)
        {
            s_Instance = this;
            m_LoopFxDict = new Dictionary<string, GameObject>();
        }
        else
            Destroy(this);
    }

    private void OnDestroy()
    {
        if (m_LoopFxDict != null)
            m_LoopFxDict.Clear();
    }

    public void PlayFX(int iIndex, Vector2 iVPPos, string iID, int iMode)
    {

        if (iIndex >= m_FXList.Length)
            return;

        if(iMode <= 1)
        {
            // Removing first replaces any effect already kept under iID, so the Add below does not
            // throw on a duplicate key.
            if(iMode == 1)
                RemoveFromDict(iID);
            GameObject tfx = Instantiate(m_FXList[iIndex], Vector3.zero, m_FXList[iIndex].transform.localRotation) as GameObject;
            // A depth of 10 puts the point ten units in front of the camera.
            Vector3 iWorldPos = m_Camera.ViewportToWorldPoint(new Vector3(iVPPos.x, iVPPos.y, 10f));
            tfx.transform.parent = this.transform;
            tfx.transform.localPosition = iWorldPos;
            if (iMode == 0)
                tfx.AddComponent<TAutoDestructEffect>();
            else
                m_LoopFxDict.Add(iID, tfx);

            tfx.SetActive(true);
        }
        else
        {
            RemoveFromDict(iID);
        }
    }

    protected void RemoveFromDict(string iKey)
    {
        GameObject outFX = null;
        if(m_LoopFxDict.TryGetValue(iKey, out outFX))
        {
            Destroy(outFX);
            m_LoopFxDict.Remove(iKey);
        }
    }
}
