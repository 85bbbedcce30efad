/*
 * Inspector-hidden data for one sound-effect group, which CollectData copies into a TSEGroup.
 */
using UnityEngine;
using System.Collections.Generic;

public class TSEGroupData : MonoBehaviour
{
    [HideInInspector]
    public string m_GroupName;

    [HideInInspector]
    public List<string> m_SENameList;

    [HideInInspector]
    public eSEPlayMode m_PlayMode;
}
