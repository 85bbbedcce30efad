/*
 * Runs the role creation screen. Three portraits rotate through center, right and left slots, and
 * the centered one is the selected role, whose stats are shown. A team name is then checked and a
 * create request is sent to the server. Static fields carry state shared with the buttons,
 * portraits and name dialog: s_IsCanInput gates clicks, and s_TeamName and s_SelectRoleID hold the
 * choices. After the request, Update waits for s_ReadyChangeModule and
 * TSynchronizeUI.s_IsCanFadeOut before preparing player data and switching to the main menu.
 */
using UnityEngine;


public class TCreateRoleUI : MonoBehaviour {
	
	public enum FINISH_FLAG_TYPE {NONE, CREATE_ROLE_OK, TEAM_DATA_OK}

	public enum ROLE_TYPE {ROLE1, ROLE2, ROLE3, MAX}
	
	public UISprite				m_Property;
	public UISprite				m_Symbol;
	public UILabel				m_CDValue;
	
	/// <summary>
	/// These arrays are indexed by role, with one entry per ROLE_TYPE.
	/// </summary>
	public GameObject[]			m_RoleSelect = new GameObject[3];
	public Transform[]			m_RolePicTrans = new Transform[3];
	public GameObject[]			m_SelectGlow = new GameObject[3];

	public TCreateRoleMove[]	m_MoveScript = new TCreateRoleMove[3];
	
	public static bool			s_IsCanInput = true;
	public static string		s_TeamName = string.Empty;
	public static string		s_SelectRoleID = string.Empty;
	public static bool			s_ReadyChangeModule = false;

	protected static TCreateRoleUI	s_Instance = null;
	
	/// <summary>
	/// Indexed by ROLE_POSITION_TYPE, not by role. Awake stores each portrait's starting local
	/// position, so the portraits' starting places become the center (0), right (1) and left (2)
	/// slots.
	/// </summary>
	protected Vector3[]			m_Position = new Vector3[3];
	/// <summary>
	/// MAX means no role is chosen yet, so the first SelectRole call from Loaded is never skipped.
	/// </summary>
	protected ROLE_TYPE			e_CurrentRole = ROLE_TYPE.MAX;

	public static TCreateRoleUI Instance {
		get {
			return s_Instance;
		}
	}

	void Awake() {
		if ( s_Instance == null ) {
			s_Instance = this;
			
			for ( int i = 0; i < 3; i++ ) {
				m_Position[i] = m_RolePicTrans[i].localPosition;
			}
			
			// Statics keep their values across scene loads, so each new screen resets them.
			s_IsCanInput = true;
			s_ReadyChangeModule = false;
		}
		else {
			// Removes only the duplicate component.
			DestroyObject( this );
		}
	}

	void OnDestroy() {
		if ( s_Instance == this ) {
			s_Instance = null;
		}
	}

	void Loaded() {
		TAudioManager.Instance.PrepareSESetting( TGlobalEnum.SOUND_TYPE.COMMON.ToString() );
		
		SelectRole( ROLE_TYPE.ROLE1 );
	}

	void Initial() {		
	}

	// Update is called once per frame
	void Update () {					
		// Polled every frame. The flag is cleared after the switch so the switch runs once.
		if ( TSynchronizeUI.s_IsCanFadeOut && s_ReadyChangeModule ) {
			TPlayer.Instance.DataPrepare();

			ChangeModule();

			s_ReadyChangeModule = false;
		}
	}

	/// <summary>
	/// Rotates all three portraits one slot. The right arrow moves center to right, right to left
	/// and left to center, and the left arrow moves them the other way. The role entering the
	/// center becomes e_CurrentRole and is the only one with its selection marker and glow on.
	/// </summary>
	public void Next( bool iIsRightArrow ) { 
		if ( iIsRightArrow ) {
			for ( int i = 0; i < 3; i++ ) {			
				if ( m_MoveScript[i].e_PositionType == TCreateRoleMove.ROLE_POSITION_TYPE.CENTER ) {
					m_RoleSelect[i].SetActive( false );
					m_SelectGlow[i].SetActive( false );
					m_MoveScript[i].Move( m_Position[(int)TCreateRoleMove.ROLE_POSITION_TYPE.RIGHT], 
										  TCreateRoleMove.ROLE_POSITION_TYPE.RIGHT );
				}
				else if ( m_MoveScript[i].e_PositionType == TCreateRoleMove.ROLE_POSITION_TYPE.RIGHT ) {
					m_RoleSelect[i].SetActive( false );
					m_SelectGlow[i].SetActive( false );
					m_MoveScript[i].Move( m_Position[(int)TCreateRoleMove.ROLE_POSITION_TYPE.LEFT], 
										  TCreateRoleMove.ROLE_POSITION_TYPE.LEFT );
				}
				else if ( m_MoveScript[i].e_PositionType == TCreateRoleMove.ROLE_POSITION_TYPE.LEFT ) {
					m_RoleSelect[i].SetActive( true );
					m_SelectGlow[i].SetActive( true );
					m_MoveScript[i].Move( m_Position[(int)TCreateRoleMove.ROLE_POSITION_TYPE.CENTER], 
										  TCreateRoleMove.ROLE_POSITION_TYPE.CENTER );
					e_CurrentRole = (ROLE_TYPE)i;	
				}
			}
		}
		else {
			for ( int i = 0; i < 3; i++ ) {			
				if ( m_MoveScript[i].e_PositionType == TCreateRoleMove.ROLE_POSITION_TYPE.CENTER ) {
					m_RoleSelect[i].SetActive( false );
					m_SelectGlow[i].SetActive( false );
					m_MoveScript[i].Move( m_Position[(int)TCreateRoleMove.ROLE_POSITION_TYPE.LEFT], 
										  TCreateRoleMove.ROLE_POSITION_TYPE.LEFT );
				}
				else if ( m_MoveScript[i].e_PositionType == TCreateRoleMove.ROLE_POSITION_TYPE.LEFT ) {
					m_RoleSelect[i].SetActive( false );
					m_SelectGlow[i].SetActive( false );
					m_MoveScript[i].Move( m_Position[(int)TCreateRoleMove.ROLE_POSITION_TYPE.RIGHT], 
										  TCreateRoleMove.ROLE_POSITION_TYPE.RIGHT );
				}
				else if ( m_MoveScript[i].e_PositionType == TCreateRoleMove.ROLE_POSITION_TYPE.RIGHT ) {
					m_RoleSelect[i].SetActive( true );
					m_SelectGlow[i].SetActive( true );
					m_MoveScript[i].Move( m_Position[(int)TCreateRoleMove.ROLE_POSITION_TYPE.CENTER], 
										  TCreateRoleMove.ROLE_POSITION_TYPE.CENTER );
					e_CurrentRole = (ROLE_TYPE)i;
				}
			}
		}

		ResetSelectID();
	}

	/// <summary>
	/// Brings ieType to the center and shifts the others so all three slots stay filled. lID is the
	/// slot the chosen role leaves. From LEFT the others rotate center to right and right to left;
	/// from RIGHT they rotate center to left and left to right. For example, with ROLE2 on the
	/// right, ROLE2 moves to the center, the centered role goes left and the left one goes right.
	/// If the chosen role is already centered, lID is CENTER and the others stay put.
	/// </summary>
	public void SelectRole( ROLE_TYPE ieType ) { 
		if ( e_CurrentRole == ieType ) return;

		e_CurrentRole = ieType;
		
		TCreateRoleMove.ROLE_POSITION_TYPE lID = TCreateRoleMove.ROLE_POSITION_TYPE.MAX;
		
		for ( int i = 0; i < 3; i++ ) {					
			if ( i == (int)e_CurrentRole ) {
				lID = m_MoveScript[i].e_PositionType;
				m_RoleSelect[i].SetActive( true );
				m_SelectGlow[i].SetActive( true );
				m_MoveScript[i].Move( m_Position[(int)TCreateRoleMove.ROLE_POSITION_TYPE.CENTER], 
									  TCreateRoleMove.ROLE_POSITION_TYPE.CENTER );
				break;
			}
		}
		
		for ( int i = 0; i < 3; i++ ) {							
			if ( i == (int)e_CurrentRole ) continue;
			
			m_RoleSelect[i].SetActive( false );
			m_SelectGlow[i].SetActive( false );
			
			if ( lID == TCreateRoleMove.ROLE_POSITION_TYPE.LEFT ) {
				if ( m_MoveScript[i].e_PositionType == TCreateRoleMove.ROLE_POSITION_TYPE.CENTER ) {
					m_MoveScript[i].Move( m_Position[(int)TCreateRoleMove.ROLE_POSITION_TYPE.RIGHT], 
										  TCreateRoleMove.ROLE_POSITION_TYPE.RIGHT );
				}
				else if ( m_MoveScript[i].e_PositionType == TCreateRoleMove.ROLE_POSITION_TYPE.RIGHT ) {
					m_MoveScript[i].Move( m_Position[(int)TCreateRoleMove.ROLE_POSITION_TYPE.LEFT], 
										  TCreateRoleMove.ROLE_POSITION_TYPE.LEFT );	
				}
			}
			else if ( lID == TCreateRoleMove.ROLE_POSITION_TYPE.RIGHT ) {
				if ( m_MoveScript[i].e_PositionType == TCreateRoleMove.ROLE_POSITION_TYPE.CENTER ) {
					m_MoveScript[i].Move( m_Position[(int)TCreateRoleMove.ROLE_POSITION_TYPE.LEFT], 
										  TCreateRoleMove.ROLE_POSITION_TYPE.LEFT );
				}
				else if ( m_MoveScript[i].e_PositionType == TCreateRoleMove.ROLE_POSITION_TYPE.LEFT ) {
					m_MoveScript[i].Move( m_Position[(int)TCreateRoleMove.ROLE_POSITION_TYPE.RIGHT], 
										  TCreateRoleMove.ROLE_POSITION_TYPE.RIGHT );
				}
			}
		}
		
		ResetSelectID();
	}

	/// <summary>
	/// Maps the current role to a fixed role ID. When role data is loaded, it fills the rune
	/// symbol, attribute icon and ActionRound label from that ID. If the data center or the entry
	/// is missing, the widgets keep their previous values.
	/// </summary>
	protected void ResetSelectID() {		
		if ( e_CurrentRole == ROLE_TYPE.ROLE1 ) {
			s_SelectRoleID = "M01030001";
		}
		else if ( e_CurrentRole == ROLE_TYPE.ROLE2 ) {			
			s_SelectRoleID = "M02030004";
		}
		else if ( e_CurrentRole == ROLE_TYPE.ROLE3 ) {			
			s_SelectRoleID = "M03030007";
		}
								
		if ( TRoleDataCenter.Instance != null ) {
			TRoleDataCenter.TRoleData lRoleData = TRoleDataCenter.Instance.GetData( s_SelectRoleID );
			
			if ( lRoleData != null ) {	
				m_Symbol.spriteName = TTools.NumberToSymbolBoard( lRoleData.Rune1 );		
				m_Property.spriteName = TTools.AttributeToSpriteName( lRoleData.Property1 );
				
				m_CDValue.text = lRoleData.ActionRound.ToString();			
			}
		}
	}

	public void TeamNameInputFadeIn() {
		
		TMaskUI.Instance.EnableMaskUI( TMaskUI.MASK_TYPE.TEAMNAME_UI, null );
	}

	public void TeamNameInputFadeOut() {
		TMaskUI.Instance.DisableMaskUI( TMaskUI.MASK_TYPE.TEAMNAME_UI );
	}

	public void OnSubmit() {
	}
	
	/// <summary>
	/// Rejects an empty name, or one longer than 8 characters, with a warning and reopens input.
	/// Otherwise it blocks input, stores the name, shows the sync mask and sends the create
	/// request. The 8-character limit matches the cap OnInput applies while typing.
	/// </summary>
	public void CreateRoleOver( string iTeamName ) {
		if ( iTeamName.Length == 0 ) {
			TMaskUI.Instance.EnableWarningUI( TLocalizationSystem.Instance.GetText( "INPUT_TEAM_NAME" ), 
											  TLocalizationSystem.Instance.GetText( "INPUT_TEAM_NAME_MSG" ),
											  TLocalizationSystem.Instance.GetText( "CHECK_BUTTON" ), 
											  TWarningUIButton.BUTTON_TYPE.NONE, 
											  string.Empty, 
											  TWarningUIButton.BUTTON_TYPE.CANCEL );

			s_IsCanInput = true;

			return;
		}

		if ( iTeamName.Length > 8 ) {
			TMaskUI.Instance.EnableWarningUI( TLocalizationSystem.Instance.GetText( "INPUT_TEAM_NAME_LONG" ), 
											  TLocalizationSystem.Instance.GetText( "INPUT_TEAM_NAME_MSG" ),
											  TLocalizationSystem.Instance.GetText( "CHECK_BUTTON" ), 
											  TWarningUIButton.BUTTON_TYPE.NONE, 
											  string.Empty, 
											  TWarningUIButton.BUTTON_TYPE.CANCEL );
			s_IsCanInput = true;
			
			return;
		}

		s_IsCanInput = false;

		s_TeamName = iTeamName;
			
		TMaskUI.Instance.EnableMaskUI( TMaskUI.MASK_TYPE.SYNCHRONIZE_UI, null );
	
		TConnectServer.Instance.SendAction( new Fenvelin.Network.T2048.TCSend_CreateRole() );
	}

	/// <summary>
	/// Static, so it needs no instance. It leaves for the main menu and removes both masks the
	/// creation flow opened.
	/// </summary>
	protected static void ChangeModule() {
		TGameManager.Instance.GoToMainMenu();

		TMaskUI.Instance.DisableMaskUI( TMaskUI.MASK_TYPE.TEAMNAME_UI );
		
		TMaskUI.Instance.DisableMaskUI( TMaskUI.MASK_TYPE.SYNCHRONIZE_UI );
	}
}
