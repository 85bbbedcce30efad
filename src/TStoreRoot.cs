/*
 * Keeps the Apple/Google store object active and the MyCard one hidden, and forwards FadeIn and
 * FadeOut to the active store object by Unity SendMessage.
 */
using UnityEngine;

public class TStoreRoot : MonoBehaviour
{
    public GameObject m_MyCard;

    public GameObject m_AppleGoogle;

    protected GameObject m_Store;

    protected Vector3 m_SourcePos;

    private void Awake()
    {
        m_MyCard.SetActive(false);
        m_AppleGoogle.SetActive(true);
        m_Store = m_AppleGoogle;
    }

    private void OnDestroy()
    {
        
    }

    public void FadeIn()
    {
        m_Store.SendMessage(("FadeIn"));
    }

    public void FadeOut()
    {
        m_Store.SendMessage(("FadeOut"));
    }

}
