/*
 * Flickers a light by mapping Perlin noise over time onto an intensity between its starting value
 * and that value plus addIntensity.
 */
using UnityEngine;

[RequireComponent(typeof(Light))]
public class CFX_LightFlicker : MonoBehaviour
{
	public float smoothFactor = 1.0f;
	public float addIntensity = 1.0f;
	public bool loop = false;

	private float minIntensity;
	private float maxIntensity;
	private float baseIntensity;
	
	protected Light m_Light;

	void Awake ()
	{
		m_Light = GetComponent<Light>();
		if (m_Light != null)
		{
			baseIntensity = m_Light.intensity;
		}
	}

	void OnEnable()
	{
		// The range is rebuilt on each enable from the intensity read once in Awake.
		minIntensity = baseIntensity;
		maxIntensity = minIntensity + addIntensity;
    }

    void Update ()
    {
	    if (m_Light != null)
	    {
	    	m_Light.intensity = Mathf.Lerp(minIntensity, maxIntensity, Mathf.PerlinNoise(Time.time * smoothFactor, 0));
	    }
    }
}
