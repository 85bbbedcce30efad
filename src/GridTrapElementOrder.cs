/*
 * Unity asset that stores an array of TTrapElement entries as serialized data.
 */
using UnityEngine;

public class GridTrapElementOrder : ScriptableObject {
    public TTrapElement[] m_TrapElements;
}
