/*
 * Plays an effect on an empty island. The widget shakes while a set of beams fades and grows in
 * one after another; then clouds part, a main light blooms, the island brightens from black to
 * white and the whole root fades out. Play starts the sequence and raises the input mask. The last
 * beam's alpha tween calls BeamShowFinish, and the island's scale tween calls Finish, which runs
 * the stored callback once. OriginalStatus kills the tweens and restores the state captured in
 * Awake so the effect can play again.
 */
using UnityEngine;
using System;
using Holoville.HOTween;

public class TEmptyIslandEffect : MonoBehaviour {
    public UITexture[]      m_Beams;
    public UITexture        m_MainLight;
    public UITexture        m_Cloud1;
    public UITexture        m_Cloud2;
    public UITexture        m_Cloud3;
    public UITexture        m_Cloud4;
    public UITexture        m_EmptyIsland;
    public UIWidget         m_Root;
    public TIsland          m_Island;

    protected Vector3[] m_CloudPos;
    protected Vector3   m_EmptyScale;
    protected bool      m_IsShake;
    protected float     m_Time;
    protected event Action m_Callback;

    /// <summary>
    /// Captures the cloud positions and the island scale for OriginalStatus to restore.
    /// </summary>
    void Awake(){
        for(int i = 0;i < m_Beams.Length;i++){
            m_Beams[i].gameObject.SetActive(false);
        }
        m_MainLight.gameObject.SetActive(false);
        m_CloudPos = new Vector3[4];
        m_CloudPos[0] = m_Cloud1.transform.localPosition;
        m_CloudPos[1] = m_Cloud2.transform.localPosition;
        m_CloudPos[2] = m_Cloud3.transform.localPosition;
        m_CloudPos[3] = m_Cloud4.transform.localPosition;
        m_EmptyScale = m_EmptyIsland.transform.localScale;
    }

	void Start () {
        m_Time = Time.time;
	}
	
	void Update () {
        if(m_IsShake){
            // Integer Random.Range excludes its maximum, so each offset is -5..4. The position is
            // set outright, so the last offset stays after shaking stops.
            int x = UnityEngine.Random.Range(-5, 5);
            int y = UnityEngine.Random.Range(-5, 5);
            transform.localPosition = new Vector3(x, y, 0);
        }
	}

    public void Play(Action iCallback){
        TMainMenuUI.Instance.EnableMask(null);
        m_IsShake = true;
        m_EmptyIsland.transform.localScale = Vector3.one;
        m_EmptyIsland.color = Color.black;
        m_MainLight.gameObject.SetActive(false);
        m_Root.alpha = 1;

        TAudioManager.Instance.PlaySound(TGlobalEnum.SE_TYPE.SE01016.ToString(), 1);

        for(int i = 0;i < m_Beams.Length;i++){
            m_Beams[i].gameObject.SetActive(true);
            m_Beams[i].alpha = 0;
            m_Beams[i].transform.localScale = Vector3.zero;
            // Only the last beam's tween carries BeamShowFinish. With four beams at delays of 0,
            // 0.1, 0.2 and 0.3 s, it fires at 0.8 s. If m_Beams is empty, it never fires.
            if(i == m_Beams.Length-1){
                TCoreTools.BlendingToOne(m_Beams[i], "alpha", 0.5f, EaseType.EaseOutSine, i * 0.1f, 1, true, BeamShowFinish, null, false, false);
            } else {
                TCoreTools.BlendingToOne(m_Beams[i], "alpha", 0.5f, EaseType.EaseOutSine, i * 0.1f, 1, true, null, null, false, false);
            }
            TCoreTools.LocalScaleTo(m_Beams[i].transform, Vector3.one, 0.5f, EaseType.EaseOutSine, i * 0.1f, 1, true, null, null, false, false);
        }

        if(iCallback != null){
            // Assigned, not added: a new callback replaces a pending one, while null keeps the
            // pending one.
            m_Callback = iCallback;
        }
    }
    
    protected void BeamShowFinish(){
        m_IsShake = false;
        Vector3 tOffset = new Vector3(100, 0, 0);
        // Clouds move 100 units from wherever they are now: clouds 1 and 4 go left, and 2 and 3 go
        // right.
        TCoreTools.LocalPositionTo(m_Cloud1.transform, m_Cloud1.transform.localPosition - tOffset, 1, EaseType.EaseOutSine, 0, 1, true, null, null, false, false);
        TCoreTools.LocalPositionTo(m_Cloud2.transform, m_Cloud2.transform.localPosition + tOffset, 1, EaseType.EaseOutSine, 0, 1, true, null, null, false, false);
        TCoreTools.LocalPositionTo(m_Cloud3.transform, m_Cloud3.transform.localPosition + tOffset, 1, EaseType.EaseOutSine, 0, 1, true, null, null, false, false);
        TCoreTools.LocalPositionTo(m_Cloud4.transform, m_Cloud4.transform.localPosition - tOffset, 1, EaseType.EaseOutSine, 0, 1, true, null, null, false, false);

        m_MainLight.gameObject.SetActive(true);
        m_MainLight.alpha = 0;
        m_MainLight.transform.localScale = Vector3.zero;
        TCoreTools.BlendingToOne(m_MainLight, "alpha", 0.5f, EaseType.EaseOutSine, 0, 1, true, null, null, false, false);
        TCoreTools.LocalScaleTo(m_MainLight.transform, Vector3.one*3, 0.5f, EaseType.EaseOutSine, 0, 1, true, null, null, false, false);
    
        // The island grows from the scale Play set (1) to 1.2 over 1 s and then calls Finish. The
        // 3 s color change and root fade keep running after the callback.
        TCoreTools.LocalScaleTo(m_EmptyIsland.transform, m_EmptyIsland.transform.localScale*1.2f, 1f, EaseType.EaseOutSine, 0, 1, true, Finish, null, false, false);
        TCoreTools.ColorTo(m_EmptyIsland, Color.white, 3, EaseType.EaseOutSine, 0, 1, true, null, null, false, false);

        TCoreTools.BlendingToZero(m_Root, "alpha", 3, EaseType.EaseOutSine, 0, 1, true, null, null, false, false);
    }

    public void OriginalStatus(){
        // Tweens are killed first so running ones cannot overwrite the reset values. m_Callback is
        // left as it is.
        HOTween.Kill(m_EmptyIsland);
        HOTween.Kill(m_Root);
        HOTween.Kill(m_MainLight);
        HOTween.Kill(m_Cloud1);
        HOTween.Kill(m_Cloud2);
        HOTween.Kill(m_Cloud3);
        HOTween.Kill(m_Cloud4);
        HOTween.Kill(m_EmptyIsland.transform);
        HOTween.Kill(m_MainLight.transform);
        HOTween.Kill(m_Cloud1.transform);
        HOTween.Kill(m_Cloud2.transform);
        HOTween.Kill(m_Cloud3.transform);
        HOTween.Kill(m_Cloud4.transform);

        m_IsShake = false;
        m_Cloud1.transform.localPosition = m_CloudPos[0];
        m_Cloud2.transform.localPosition = m_CloudPos[1];
        m_Cloud3.transform.localPosition = m_CloudPos[2];
        m_Cloud4.transform.localPosition = m_CloudPos[3];

        for(int i = 0;i < m_Beams.Length;i++){
            HOTween.Kill(m_Beams[i]);
            HOTween.Kill(m_Beams[i].transform);
            m_Beams[i].cachedGameObject.SetActive(false);
        }
        m_MainLight.gameObject.SetActive(false);
        m_MainLight.transform.localScale = Vector3.one;
        // A zero-duration tween snaps the island back to black.
        TCoreTools.ColorTo(m_EmptyIsland, Color.black, 0, EaseType.Linear, 0, 1, true, null, null, false, false);
        m_EmptyIsland.transform.localScale = m_EmptyScale;
        m_Root.alpha = 1;
    }

    protected void Finish(){
        if(m_Callback != null){
            m_Callback();
            m_Callback = null;
        }
    }
}
