/*
 * Unity asset that stores an array of TSymbolElement entries as serialized data.
 */
using UnityEngine;

public class GridElementOrder : ScriptableObject {
    public TSymbolElement[]  m_GridElements;
}
