/*
 * Drives a touch effect from the primary mouse button: a press starts every particle system in
 * m_Particles, re-enables the touch and trail objects and moves them to the pointer's world
 * position; a release stops the particles and hides the trail. Awake calls Stop first, so nothing
 * plays before the first press.
 */
using UnityEngine;

public class TTouchEffect : MonoBehaviour {

    public GameObject m_FollowEffect;
    public GameObject m_TouchEffect;
    public Camera m_TargetCamera;
    public ParticleSystem[] m_Particles;
    public GameObject m_TrailEffect;

    void Awake()
    {
        Stop();
    }

	void Start () {
	
	}

	void Update () {

        if (Input.GetMouseButtonDown(0))
        {
            Play();

            // After the first check the object is inactive, so the second check always activates
            // it; an object that was already active is switched off and on within one frame, and
            // its components receive OnDisable and then OnEnable.
            if (m_TouchEffect.activeSelf)
            {
                m_TouchEffect.SetActive(false);
            }

            if (false == m_TouchEffect.activeSelf)
            {
                m_TouchEffect.SetActive(true);
            }

            if (m_TrailEffect.activeSelf)
            {
                m_TrailEffect.SetActive(false);
            }

            if (false == m_TrailEffect.activeSelf)
            {
                m_TrailEffect.SetActive(true);
            }

            Vector3 mousePos = Input.mousePosition;

            // ScreenToWorldPoint reads z as the distance in front of the camera, so a camera at
            // local z -10 places the point 10 units ahead.
            mousePos.z = -m_TargetCamera.transform.localPosition.z;                 // 距離uCameraを指定する

            m_TouchEffect.transform.position = m_TargetCamera.ScreenToWorldPoint(mousePos);
            // The follow object is positioned only on the press frame; nothing in this class moves
            // it while the button is held.
            m_FollowEffect.transform.position = m_TouchEffect.transform.position;
        }
        else if (Input.GetMouseButtonUp(0))
        {
            Stop();
        }
	}

    /// <summary>
    /// パーティクル  スタート
    /// </summary>
    protected void Play()
    {
        foreach (ParticleSystem l_Iter in m_Particles)
        {
            l_Iter.Play();
        }
    }

    /// <summary>
    /// パーティクル  ストップ
    /// </summary>
    protected void Stop()
    {
        foreach (ParticleSystem l_Iter in m_Particles)
        {
            l_Iter.Stop();
        }

        m_TrailEffect.SetActive(false);
    }
}
