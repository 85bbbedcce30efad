/*
 * Hides its own game object once more than two seconds have built up in Update, resetting the
 * counter so a reactivation waits again.
 */
using UnityEngine;

public class TEmotionActive : MonoBehaviour
{
    private const int EMOTION_TIME = 2;

    private float                           m_EmotionCount;

    private void Start()
    {
        m_EmotionCount = 0;
    }

    private void Update()
    {
        m_EmotionCount += Time.deltaTime;
        if (m_EmotionCount > EMOTION_TIME)
        {
            m_EmotionCount = 0;
            gameObject.SetActive(false);
        }
    }
}
