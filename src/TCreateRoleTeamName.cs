/*
 * Shows and hides the team name dialog. FadeIn fades the panel in and grows the board from zero
 * scale, and FadeOut reverses both. Each blocks TCreateRoleUI input until its 0.5 s tween ends.
 */
using UnityEngine;


using Holoville.HOTween;
using Holoville.HOTween.Core;

public class TCreateRoleTeamName : MonoBehaviour {
	
	public UIPanel					m_Panel;
	public Transform				m_Board;

	void Awake () {
	
	}

	public void FadeIn() {
		TCreateRoleUI.s_IsCanInput = false;

		this.gameObject.SetActive( true );

		m_Panel.alpha = 0.0f;
		m_Panel.BlendingToOne( "alpha", 0.5f, EaseType.EaseOutSine, 0.0f, 1, true, null, null );

		m_Board.localScale = Vector3.zero;
		m_Board.LocalScaleTo( Vector3.one, 0.5f, EaseType.EaseOutBack, 0.0f, 1, true, FadeInFinish, null );
	}

	protected void FadeInFinish() { 
		TCreateRoleUI.s_IsCanInput = true;
	}

	public void FadeOut() {
		TCreateRoleUI.s_IsCanInput = false;

		// Stops any running tweens on the panel and board first, so a fade-out that starts during
		// the fade-in does not compete with it. FadeOutFinish then reopens input instead of
		// FadeInFinish.
		HOTween.Kill( m_Panel );
		m_Panel.BlendingToZero( "alpha", 0.5f, EaseType.EaseOutSine, 0.0f, 1, true, null, null );

		HOTween.Kill( m_Board );
		m_Board.LocalScaleTo( Vector3.zero, 0.5f, EaseType.EaseInBack, 0.0f, 1, true, FadeOutFinish, null );
	}

	protected void FadeOutFinish() { 
		this.gameObject.SetActive( false );

		TCreateRoleUI.s_IsCanInput = true;

		// Once hidden, the mask entry for this dialog is removed.
		TMaskUI.Instance.DeleteMaskUI( TMaskUI.MASK_TYPE.TEAMNAME_UI );
	}
}
