/*
 * Makes the attached object's local position jitter around a saved origin for a set time and then
 * puts it back. Shake turns the time and range enums into seconds and an amplitude through GetTime
 * and GetRange, saves the origin only when no shake is running, and enables the component. Update
 * then adds a new random offset each frame until the timer passes the duration, and then disables
 * itself. Stop ends a running shake early. Awake caches the transform that Shake reads and
 * disables the component, so Awake must run before Shake.
 */
using UnityEngine;

public class TShake : MonoBehaviour
{
    public enum SHAKERANGE_TYPE
    { 
	    SHORT = 0,
	    MIDDLE,
	    LARGE,
		MAX
    }//震動的距離
    public enum SHAKETIME_TYPE
    {
	    QUICK = 0,
	    MIDDLE,
	    LONG,
        MAX
    }//控制震動的時間
    public enum SHAKE_TYPE
    {
        RANDOM = 0,
        HORIZONTAL,
        VERTICAL,
		MAX
    }//震動類型

    /// <summary>
    /// GetTime returns these durations in seconds, and GetRange returns these ranges as the plus or
    /// minus amplitude added to localPosition.
    /// </summary>
    public const float LONG_TIME=2.0f;
    public const float MIDDLE_TIME=1.0f;
    public const float QUICK_TIME=0.5f;
    public const int RANGE_SHORT =10;
    public const int RANGE_MEDIUM=20;
    public const int RANGE_LARGE =40;
	
    protected bool m_IsRandom;
    protected Transform m_MyTransform;
    protected float m_ShakeRange;
    protected float m_Timer;
    protected float m_ShakeTime;
    /// <summary>
    /// Update and Stop restore this position when a shake ends, and Shake overwrites it only while
    /// the component is disabled.
    /// </summary>
    protected Vector3 m_OriginalPos;
    protected SHAKE_TYPE e_ShakeType;
    
    void Awake()
    {
        m_MyTransform = this.transform;
        this.enabled = false;
    }

	void Update () {
        // The timer is checked only after this frame's offset is applied, so the frame that ends
        // the shake moves the object and restores it in the same call.
        m_Timer += Time.deltaTime;
        // A MAX shake type matches no case and leaves the offset at zero, so the object stays at
        // its origin until the timer runs out.
        Vector3 bufferPos=Vector3.zero;

        switch (e_ShakeType)
        {
            case SHAKE_TYPE.RANDOM:
                // Offsets never build up, because each frame is the origin plus a fresh offset.
                // With LARGE, each axis gets a float in -40..40.
                bufferPos = new Vector3(Random.Range(-m_ShakeRange, m_ShakeRange), Random.Range(-m_ShakeRange, m_ShakeRange), 0.0f);
                break;
            case SHAKE_TYPE.VERTICAL:
                bufferPos = new Vector3(0.0f, Random.Range(-m_ShakeRange, m_ShakeRange), 0.0f);
                break;
            case SHAKE_TYPE.HORIZONTAL:
                bufferPos = new Vector3(Random.Range(-m_ShakeRange, m_ShakeRange), 0.0f, 0.0f);
                break;
        }

        m_MyTransform.localPosition = m_OriginalPos + bufferPos;

        // The test is strictly greater than. With MIDDLE (1.0 s) at 60 fps, the shake stops on
        // about the 61st frame.
        if (m_Timer > m_ShakeTime)
        {
            this.enabled = false;
            m_IsRandom = false;
            m_ShakeTime = 0.0f;
            m_MyTransform.localPosition = m_OriginalPos;
        }       
	}

    /// <summary>
    /// MAX or any value not listed returns 0, so the first Update with a positive deltaTime ends
    /// the shake at once.
    /// </summary>
    public static float GetTime(SHAKETIME_TYPE iType)//依照震動時間類別給震動時間
    {
        float timeRank = 0.0f;
        switch (iType)
        {
            case SHAKETIME_TYPE.LONG:
                return LONG_TIME;
            case SHAKETIME_TYPE.MIDDLE:
                return MIDDLE_TIME;
            case SHAKETIME_TYPE.QUICK:
                return QUICK_TIME;
        }
        return timeRank;
    }
    
    /// <summary>
    /// MAX or any value not listed gives a range of 0, so the timer runs but the object never
    /// moves.
    /// </summary>
    public static float GetRange(SHAKERANGE_TYPE iType)//依照震動範圍給震動距離
    {    	
        switch (iType)
        {
            case SHAKERANGE_TYPE.SHORT:
                return RANGE_SHORT;
            case SHAKERANGE_TYPE.MIDDLE:
                return RANGE_MEDIUM;
            case SHAKERANGE_TYPE.LARGE:
                return RANGE_LARGE;
        }
        return 0.0f;
    }    
    
    /// <summary>
    /// The start position is read only when no shake is active, so calling this again mid-shake
    /// keeps the existing origin.
    /// </summary>
    public void Shake(SHAKE_TYPE iShakeType, SHAKETIME_TYPE iTimeType,SHAKERANGE_TYPE iRangeType)
    {                       
        m_ShakeTime = GetTime(iTimeType);
        m_ShakeRange = GetRange(iRangeType);

        m_IsRandom = false;         
        e_ShakeType = iShakeType;
        // The timer resets on every call, so calling Shake during a shake restarts the full
        // duration with the new settings.
        m_Timer = 0;
        if (!this.enabled)
            m_OriginalPos = m_MyTransform.localPosition;
        this.enabled = true;
    }

    public void Stop()
    {
        // Returning early when idle keeps Stop from writing an origin left over from a finished
        // shake into localPosition.
        if (!this.enabled)
            return;

        this.enabled = false;
        m_IsRandom = false;
        m_ShakeTime = 0.0f;
        m_MyTransform.localPosition = m_OriginalPos;
    }
}
