/*
 * Routes clicks from the role creation buttons to TCreateRoleUI by e_ButtonType, and builds the
 * shared team name from typed characters. Clicks are ignored while TCreateRoleUI.s_IsCanInput is
 * false, which the portrait and name dialog animations set during their tweens.
 */
using UnityEngine;


public class TCreateRoleButton : MonoBehaviour {

	public enum BUTTON_TYPE {ROLE1_BUTTON, 
							 ROLE2_BUTTON, 
							 ROLE3_BUTTON, 
							 LEFT_BUTTON,   
							 RIGHT_BUTTON,  
							 CHECK_BUTTON,
							 NAME_CHECK_BUTTON,
							 BACK_BUTTON,
							 MAX};

	public BUTTON_TYPE	e_ButtonType;
	public UILabel			m_Label;
	public	string			m_SoundName;

	void OnClick() {
		if ( !TCreateRoleUI.s_IsCanInput ) return; 

		if ( e_ButtonType == BUTTON_TYPE.MAX ) return;

		if ( !string.IsNullOrEmpty( m_SoundName ) ) {
			TAudioManager.Instance.PlaySound( m_SoundName, 1 );
		}

		switch ( e_ButtonType ) {
			case BUTTON_TYPE.ROLE1_BUTTON:
				TCreateRoleUI.Instance.SelectRole( TCreateRoleUI.ROLE_TYPE.ROLE1 );
					break;
			case BUTTON_TYPE.ROLE2_BUTTON:
				TCreateRoleUI.Instance.SelectRole( TCreateRoleUI.ROLE_TYPE.ROLE2 );
					break;
			case BUTTON_TYPE.ROLE3_BUTTON:
				TCreateRoleUI.Instance.SelectRole( TCreateRoleUI.ROLE_TYPE.ROLE3 );
					break;
			case BUTTON_TYPE.LEFT_BUTTON:
				TCreateRoleUI.Instance.Next( false );
					break;
			case BUTTON_TYPE.RIGHT_BUTTON:
				TCreateRoleUI.Instance.Next( true );
					break;
			case BUTTON_TYPE.CHECK_BUTTON:
				TCreateRoleUI.Instance.TeamNameInputFadeIn();
					break;
			case BUTTON_TYPE.NAME_CHECK_BUTTON:
				// The label text, not s_TeamName, is what CreateRoleOver checks for length.
				TCreateRoleUI.Instance.CreateRoleOver( m_Label.text );
					break;
			case BUTTON_TYPE.BACK_BUTTON:
				TCreateRoleUI.Instance.TeamNameInputFadeOut();
					break;
		}
	}

	void OnInput( string iInput ) {
		UIInput lUIInput = GetComponent<UIInput>();
		if ( lUIInput == null ) return;

		// A backspace, or a label already 8 characters long, stores the label text unchanged.
		// Otherwise the new input is appended: label "abc" plus "d" stores "abcd", so the stored
		// name stops growing at 8.
		if ( iInput.Equals( "\b" ) || lUIInput.label.text.Length >= 8 ) {
			TCreateRoleUI.s_TeamName = lUIInput.label.text;
		}
		else {
			TCreateRoleUI.s_TeamName = lUIInput.label.text + iInput;
		}
	}

	public void OnSubmit() {
		if ( m_Label == null ) return;
		
		TCreateRoleUI.s_TeamName = m_Label.text;
	}
}
