/*
 * Cycles through TGameInitial's ship texture list on a banner, cross-fading between two textures
 * every three seconds. Awake picks the mode from the list size: with none both textures are
 * hidden, and with one it is shown statically. With two or more Awake sets m_Next, which the
 * coroutine started in Start needs in order to loop. Each step loads the next image into the
 * texture named by m_Next and fades it in over 0.5 s while fading the other out. It then swaps
 * m_Next and advances m_Index, wrapping to 0.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class TNewsboard : MonoBehaviour
{
    public UITexture m_Texture1;

    public UITexture m_Texture2;

    protected UITexture m_Next;

    protected int m_Index;

    void Awake()
    {

        if (TGameInitial.Instance.m_FlyShipTextureList.Count == 0)
        {
            m_Texture1.gameObject.SetActive(false);
            m_Texture2.gameObject.SetActive(false);
        }
        else if (TGameInitial.Instance.m_FlyShipTextureList.Count == 1)
        {
            m_Texture1.mainTexture = TGameInitial.Instance.m_FlyShipTextureList[0];
            m_Texture2.gameObject.SetActive(false);
        }
        else
        {
            // With zero or one texture m_Next stays null, which makes ChangeTexture exit on its
            // first pass.
            m_Next = m_Texture1;
        }

    }

    void Start()
    {
        StartCoroutine(ChangeTexture());
    }

    void Update()
    {

    }

    void OnDestroy()
    {
        // Stops the rotation loop together with the object.
        StopAllCoroutines();
    }

    protected IEnumerator ChangeTexture()
    {
        while (true)
        {
            if (m_Next == null)
            {
                break;
            }

            if (m_Next == m_Texture1)
            {
                m_Texture1.mainTexture = TGameInitial.Instance.m_FlyShipTextureList[m_Index];
                m_Texture1.alpha = 0;
                TCoreTools.BlendingToOne(m_Texture1, "alpha", 0.5f, Holoville.HOTween.EaseType.Linear);
                TCoreTools.BlendingToZero(m_Texture2, "alpha", 0.5f, Holoville.HOTween.EaseType.Linear);
                m_Next = m_Texture2;
            }
            else
            {
                m_Texture2.mainTexture = TGameInitial.Instance.m_FlyShipTextureList[m_Index];
                m_Texture2.alpha = 0;
                TCoreTools.BlendingToOne(m_Texture2, "alpha", 0.5f, Holoville.HOTween.EaseType.Linear);
                TCoreTools.BlendingToZero(m_Texture1, "alpha", 0.5f, Holoville.HOTween.EaseType.Linear);
                m_Next = m_Texture1;
            }

            m_Index++;
            // With three textures the index runs 0, 1, 2, 0. The count is reread on each pass.
            if (m_Index >= TGameInitial.Instance.m_FlyShipTextureList.Count)
            {
                m_Index = 0;
            }

            yield return new WaitForSeconds(3f);
        }
    }
}
