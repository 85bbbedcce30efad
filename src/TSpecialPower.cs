/*
 * Plays a skill cut-in sequence. Initial stores the member, portrait, localized skill name and a
 * completion callback. Play then drops the portrait in, stretched, from above. Each later step
 * runs as the callback of the previous tween, so the order is fixed: Step2 shows the name and
 * squashes the portrait, and Step3 restores the portrait's scale. Step4 plays the role's skill
 * voice and blows the name and portrait up while fading them out, and Finish hides the object and
 * invokes the callback. Meanwhile Update flickers the two shine textures.
 */
using UnityEngine;
using System;

using Holoville.HOTween;
using Holoville.HOTween.Core;

public class TSpecialPower : MonoBehaviour 
{
    public UIPanel		m_Panel;

    public UISprite		m_BG;

    public UITexture	m_RolePicture;
    public UITexture	m_LeftShine;
    public UITexture	m_RightShine;
    
    public UILabel		m_SkillName;

    protected string			m_SkillID;
    protected TBattleMember   	m_BattleMember;

    /// <summary>
    /// Each Initial call clears earlier subscribers before adding its own, so Finish fires only
    /// the latest callback.
    /// </summary>
    protected event Action m_CompleteCB;



    private void Awake()
    {
        // Starts hidden; Play activates it.
        gameObject.SetActive(false);
    }


	private void Update()
    {
        SwichShine();
    }

    /// <summary>
    /// Call this before Play. Play uses m_SkillID for the sound, and Step4 uses m_BattleMember. A
    /// null texture keeps whatever portrait was set before.
    /// </summary>
    public void Initial(TBattleMember iMember, Texture iTexture, string iSkillID, Action iCallback)
    {
        m_BattleMember = iMember;

        if (iTexture != null)
        {
            m_RolePicture.mainTexture = iTexture;
            m_RolePicture.MakePixelPerfect();
        }

        m_SkillID = iSkillID;

        TSkillDataCenter.TSkillData tSkillData = TSkillDataCenter.Instance.GetData(m_SkillID);

        // When no skill data exists the name is cleared, so a previous skill's name does not
        // linger.
        if (tSkillData != null)
        {
            m_SkillName.text = TLocalizationSystem.Instance.GetText("SKILLNAME_" + m_SkillID);
        }
        else
        {
            m_SkillName.text = string.Empty;
        }

        m_CompleteCB = null;

        if (iCallback != null)
        {
            m_CompleteCB += iCallback;
        }
    }

    public void Play()
    {
        gameObject.SetActive(true);

		// Earlier tweens are killed so that a replay does not compete with a sequence still
		// running.
		Holoville.HOTween.HOTween.Kill(m_Panel);
		Holoville.HOTween.HOTween.Kill(m_SkillName);
		Holoville.HOTween.HOTween.Kill(m_SkillName.transform);
		Holoville.HOTween.HOTween.Kill(m_RolePicture);
		Holoville.HOTween.HOTween.Kill(m_RolePicture.transform);

        m_Panel.alpha = 0.0f;
        TCoreTools.BlendingToOne(m_Panel, "alpha", 0.1f, EaseType.EaseOutSine, 0.0f, 1, true, null,null,false,false);

        m_SkillName.gameObject.SetActive(false);
        
        m_RolePicture.alpha = 1.0f;
        
        // The current position is saved as the drop-in target. The portrait then jumps to y=1000,
        // stretched to 0.25 by 2, and tweens back over 0.2s before calling Step2.
        Vector3 pos = m_RolePicture.transform.localPosition;
        m_RolePicture.transform.localPosition = new Vector3(0.0f, 1000.0f, 0.0f);
        m_RolePicture.transform.localScale = new Vector3(0.25f, 2.0f, 1.0f);
        TCoreTools.LocalPositionTo(m_RolePicture.transform, pos, 0.2f, EaseType.EaseOutSine, 0.0f, 1, true, Step2, null,false,false);

        // The shines start in opposite states, so SwichShine's toggle makes them alternate.
        Extension.SetActive(m_LeftShine, true);
        Extension.SetActive(m_RightShine, false);

        TAudioManager.Instance.PlaySound(m_SkillID, 1);

        m_BG.color = Color.black;
        m_BG.alpha = 0.75f;
    }

    protected void Step2()
    {
        m_SkillName.gameObject.SetActive(true);
        m_SkillName.alpha = 0.0f;
        m_SkillName.transform.localScale = Vector3.one;
        TCoreTools.BlendingToOne(m_SkillName,"alpha", 1.0f, EaseType.EaseOutSine, 0.0f, 1, true, null, null,false,false);

        // The portrait squashes to 2 by 0.5 over 0.2s. Step3 then returns it to scale 1 over
        // another 0.2s.
        TCoreTools.LocalScaleTo(m_RolePicture.transform, new Vector3(2.0f, 0.5f, 1.0f), 0.2f, EaseType.EaseOutSine, 0.0f, 1, true, Step3, null,false,false);
    }

    protected void Step3()
    {
        TCoreTools.LocalScaleTo(m_RolePicture.transform, Vector3.one, 0.2f, EaseType.EaseOutSine, 0.0f, 1, true, Step4, null,false,false);
    }

    protected void Step4()
    {
        // The role's data ID is read by member index. An empty ID skips the voice lookup, and
        // missing voice data skips playback.
        string tID = TBattle.Instance.m_BattleMember[(int)m_BattleMember.e_Member].RoleData.DataID;
        TRoleVoiceDataCenter.TRoleVoiceData tRoleVoiceData = null;

        if (tID != string.Empty)
        {
            tRoleVoiceData = TRoleVoiceDataCenter.Instance.GetData(tID);
        }

        if (tRoleVoiceData != null)
        {
            TAudioManager.Instance.PlayVoice(tRoleVoiceData.SkillVoice);
        }

        // All four tweens wait a 1s delay and then run for 0.5s. Name and portrait hold still
        // before growing 50 times while fading out. Only the last tween carries Finish.
        TCoreTools.BlendingToZero(m_SkillName,"alpha", 0.5f, EaseType.EaseOutSine, 1.0f, 1, true, null, null,false,false);
        TCoreTools.LocalScaleTo(m_SkillName.transform, Vector3.one * 50.0f, 0.5f, EaseType.EaseOutSine, 1.0f, 1, true, null, null,false,false);

        TCoreTools.BlendingToZero(m_RolePicture, "alpha", 0.5f, EaseType.EaseOutSine, 1.0f, 1, true, null, null,false,false);
        TCoreTools.LocalScaleTo(m_RolePicture.transform, Vector3.one * 50.0f, 0.5f, EaseType.EaseOutSine, 1.0f, 1, true, Finish, null,false,false);
    }

    protected void Finish()
    {
        gameObject.SetActive(false);

        if (m_CompleteCB != null)
        {
            m_CompleteCB();
        }
    }

    protected void SwichShine()
    {
        // Every fifth frame both textures flip state.
        if (Time.frameCount % 5 == 0)
        {
            Extension.SetActive(m_LeftShine, !m_LeftShine.gameObject.activeSelf);
            Extension.SetActive(m_RightShine, !m_RightShine.gameObject.activeSelf);
        }
    }
}
