/*
 * Plays the full-screen cut-in shown when a battle role triggers its skill. Awake keeps a single
 * instance in s_Instance, calls Initial to load the current skill member's picture, colors, voice
 * text and skill-name texture, then hides the object. Play fades the panel in and starts two
 * chains of HOTween callbacks. The panel fade leads to WordStep, which slides in the text and
 * starts three jitter coroutines. The role picture's move leads through RoleStep2 and RoleStep3 to
 * Finish, which runs the queued callbacks and deactivates the object.
 */
using Holoville.HOTween;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TSkillTriggerController : MonoBehaviour {

	//================================================================================
	//    Variable
	//================================================================================
	protected static TSkillTriggerController s_Instance;

	public UIPanel				m_Panel;
	public UITexture			m_RolePic;

	public Vector3				m_FadeInPos				= new Vector3(200, 0, 0);
	public Color				m_FadeInColor			= new Color(200f / 255, 0.5f, 000f / 255, 255f / 255);
	public UISprite				m_BGTop;
	public UISprite				m_BGDown;
	public UISprite				m_SkillNameBG;
	public UITexture			m_SkillNameTexture;
	public UILabel				m_TalkWord;
	public Transform			m_WordRoot;
	public Transform			m_SkillName;
	public UITexture			m_SpeedLine1;
	public UITexture			m_SpeedLine2;
	public UITexture			m_SpeedLine3;
	protected Vector3			m_SpeedLine1Pos;
	protected Vector3			m_SpeedLine2Pos;
	protected Vector3			m_SpeedLine3Pos;

	protected TRoleVoiceDataCenter.TRoleVoiceData	m_RoleVoiceData;
	
	protected event System.Action	m_CompleteCB;
	
	public static TSkillTriggerController Instance {
		get { return s_Instance; }
	}
	
	//================================================================================
	//    Unity Interface
	//================================================================================

	private void Awake() {
		// A second controller destroys its own object, leaving Instance on the first.
		if (s_Instance == null) {
			s_Instance		= this;
			
			Initial ();
			gameObject.SetActive(false);
		}
		else {
			Destroy(gameObject);
		}
	}
	
	void OnDestroy() {
		if (s_Instance == this) {
			s_Instance		= null;
		}
		StopAllCoroutines();
	}

	//================================================================================
	//    Interface
	//================================================================================
	public void Play (System.Action iCallback) {
		gameObject.SetActive(true);
		
		m_Panel.alpha	= 0.0f;
		m_SpeedLine1.alpha	= 0.0f;
		m_SpeedLine2.alpha	= 0.0f;
		m_SpeedLine3.alpha	= 0.0f;
		
		TCoreTools.BlendingToOne(m_Panel, "alpha", 0.25f, EaseType.Linear, 0.0f, 1, true, WordStep, null, false, false);

		if (m_RoleVoiceData != null) {
			TAudioManager.Instance.PlayVoice( m_RoleVoiceData.SkillVoice );
		}
		
		m_RolePic.color = m_FadeInColor;
		// The picture slides to m_FadeInPos in 0.75 s, RoleStep2 then moves it to (0, -48) in 1 s,
		// and RoleStep3 fades the panel out in 0.5 s, so Finish runs about 2.25 s after Play.
		// Meanwhile the tint goes from m_FadeInColor to (0.5, 0.5, 0) over 1 s.
		TCoreTools.LocalPositionTo(m_RolePic.transform, m_FadeInPos, 0.75f, EaseType.EaseOutBack, 0.0f, 1, true, RoleStep2, null, false, false);
		TCoreTools.ColorTo(m_RolePic, new Color(0.5f, 0.5f, 000f / 255, 255f / 255), 1f, EaseType.EaseOutSine, 0.0f, 1, true, null, null, false, false);
		
		if (iCallback != null) {
			// Callbacks are added, not replaced, so several Play calls before Finish each get
			// their callback run once when the sequence ends.
			m_CompleteCB += iCallback;
		}
	}
	
	protected void RoleStep2() {
		TCoreTools.LocalPositionTo(m_RolePic.transform, new Vector3(0, -48, 0), 1.0f, EaseType.EaseOutSine, 0.0f, 1, true, RoleStep3, null, false, false);
	}
	
	protected void RoleStep3() {
		TCoreTools.BlendingToZero(m_Panel, "alpha", 0.5f, EaseType.Linear, 0.0f, 1, true, Finish, null, false, false);
	}
	
	protected void Finish() {
		if (m_CompleteCB != null) {
			m_CompleteCB();
			// Cleared after invoking, so the next Play starts with no leftover callbacks.
			m_CompleteCB = null;
		}
		
		// Deactivating the object also stops the endless speed-line coroutines that WordStep
		// started.
		gameObject.SetActive(false);
	}

	protected void WordStep() {
		TCoreTools.LocalPositionTo(m_WordRoot, new Vector3(120, 450, 0), 0.5f, EaseType.EaseOutSine, 0.0f, 1, true, null, null, false, false);
		// The skill name starts 0.25 s after the word root. Each tween takes 0.5 s, ending at x
		// 120 and x 0.
		TCoreTools.LocalPositionTo(m_SkillName, new Vector3(0, 110, 0), 0.5f, EaseType.EaseOutSine, 0.25f, 1, true, null, null, false, false);
		TCoreTools.BlendingToOne(m_SpeedLine1, "alpha", 0.1f, EaseType.Linear, 0.0f, 1, true, null, null, false, false);
		TCoreTools.BlendingToOne(m_SpeedLine2, "alpha", 0.1f, EaseType.Linear, 0.0f, 1, true, null, null, false, false);
		TCoreTools.BlendingToOne(m_SpeedLine3, "alpha", 0.1f, EaseType.Linear, 0.0f, 1, true, null, null, false, false);

		StartCoroutine(SpeedLine1());
		StartCoroutine(SpeedLine2());
		StartCoroutine(SpeedLine3());
	}
	
	public void Initial () {
		// Without a battle, or without a role for TStateSkill.se_Member, nothing is set up and the
		// object keeps its scene values.
		if (TBattle.Instance == null) {
			return;
		}
		TBattleRoleBase _RoleBase = TBattle.Instance.GetMember(TStateSkill.se_Member);
		if (_RoleBase == null) {
			return;
		}
		
		m_RolePic.mainTexture = TBattleCamera.Instance.m_PlayerMonsters[(int) TStateSkill.se_Member].GetSprite();
		m_RolePic.MakePixelPerfect();
		m_RolePic.transform.localScale = Vector3.one * 1.5f;
		// Property1 values 1 to 5 pick matching bg_nameNN and bg_NN sprites. Any other value
		// leaves the sprites unchanged.
		if (_RoleBase.RoleData.Property1 == 1) {
			m_SkillNameBG.spriteName	= "bg_name01";
			m_BGTop.spriteName			= "bg_01";
			m_BGDown.spriteName			= "bg_01";
		}
		else if (_RoleBase.RoleData.Property1 == 2) {
			m_SkillNameBG.spriteName	= "bg_name02";
			m_BGTop.spriteName			= "bg_02";
			m_BGDown.spriteName			= "bg_02";
		}
		else if (_RoleBase.RoleData.Property1 == 3) {
			m_SkillNameBG.spriteName	= "bg_name03";
			m_BGTop.spriteName			= "bg_03";
			m_BGDown.spriteName			= "bg_03";
		}
		else if (_RoleBase.RoleData.Property1 == 4) {
			m_SkillNameBG.spriteName	= "bg_name04";
			m_BGTop.spriteName			= "bg_04";
			m_BGDown.spriteName			= "bg_04";
		}
		else if (_RoleBase.RoleData.Property1 == 5) {
			m_SkillNameBG.spriteName	= "bg_name05";
			m_BGTop.spriteName			= "bg_05";
			m_BGDown.spriteName			= "bg_05";
		}
		
		// The picture starts 1000 units left of its x and the texts 1000 units right of theirs.
		// Play and WordStep tween them in from these positions.
		m_RolePic.transform.localPosition	= new Vector3(-1000, -48, 0);
		m_WordRoot.localPosition			= new Vector3(1000, 450, 0);
		m_SkillName.localPosition			= new Vector3(1000, 110, 0);
		
		// The cached positions are the centers the coroutines jitter around, so they are read here
		// before any jitter moves the lines.
		m_SpeedLine1Pos						= m_SpeedLine1.transform.localPosition;
		m_SpeedLine2Pos						= m_SpeedLine2.transform.localPosition;
		m_SpeedLine3Pos						= m_SpeedLine3.transform.localPosition;

		m_RoleVoiceData						= TRoleVoiceDataCenter.Instance.GetData(_RoleBase.RoleData.DataID);
		if (m_RoleVoiceData != null) {
			m_TalkWord.text					= TLocalizationSystem.Instance.GetText( m_RoleVoiceData.SkillVoice );
		}

		TBattle.Instance.GetActiveSkillTexture(_RoleBase.RoleData.ActiveSkillID, LoadSkillNameTextureFinish);
	}

	private IEnumerator SpeedLine1() {
		while (true) {
			// Integer Random.Range excludes its maximum, so each offset is -3 to 2, redrawn every
			// 0.05 s around the cached center.
			int _X	= UnityEngine.Random.Range(-3, 3);
			int _Y	= UnityEngine.Random.Range(-3, 3);
			
			m_SpeedLine1.transform.localPosition	= m_SpeedLine1Pos + new Vector3(_X, _Y, 0);
			
			yield return new WaitForSeconds(0.05f);
		}
	}
	
	private IEnumerator SpeedLine2() {
		while (true) {
			int _X	= UnityEngine.Random.Range(-3, 3);
			int _Y	= UnityEngine.Random.Range(-3, 3);
			// Rotation is -5 to 4 degrees, drawn fresh every 0.1 s and not accumulated.
			int _R	= UnityEngine.Random.Range(-5, 5);
			
			m_SpeedLine2.transform.localPosition	= m_SpeedLine2Pos + new Vector3(_X, _Y, 0);
			m_SpeedLine2.transform.localRotation	= Quaternion.Euler(0, 0, _R);
			
			yield return new WaitForSeconds(0.1f);
		}
	}
	
	private IEnumerator SpeedLine3() {
		while (true) {
			int _X	= UnityEngine.Random.Range(-5, 5);
			int _Y	= UnityEngine.Random.Range(-3, 3);
			
			m_SpeedLine3.transform.localPosition	= m_SpeedLine3Pos + new Vector3(_X, _Y, 0);
			
			yield return new WaitForSeconds(0.05f);
		}
	}

	protected void LoadSkillNameTextureFinish(Texture iTexture) {
		m_SkillNameTexture.alpha	= 1.0f;
		// Alpha is reset to 1 first, so a successful load is visible even after an earlier null
		// texture hid the name. A null texture hides it again.
		if (iTexture == null) {
			m_SkillNameTexture.alpha = 0.0f;
			return;
		}
		
		m_SkillNameTexture.mainTexture	= iTexture;
		m_SkillNameTexture.MakePixelPerfect();
		
		// Asks Unity to unload assets that are no longer referenced after the texture swap.
		Resources.UnloadUnusedAssets();
	}
}
