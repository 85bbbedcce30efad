/*
 * Holds the player's state as a lazily created singleton and applies the game's edits to it:
 * roster members, five teams of four slots, friends and invites, mail rewards, stage progress and
 * the tutorial step. Instance creates the object on first access, and its constructor builds a
 * fresh TPlayerData and achievement manager, resets the shared unlock list and looks up the tagged
 * super collider. After player data is filled in, DataPrepare turns saved serial numbers into team
 * slots, selects the saved team, marks the offered role and seeds activity stages. Update advances
 * an energy-recovery countdown by each call's unscaled frame time and sends a recover request to
 * the server when it reaches zero. The check methods decide whether a menu or reward may proceed
 * and, when it may not, raise a warning or mask through TMaskUI and return false.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Fenvelin.Network;
using Fenvelin.Network.T2048;

public class TPlayer
{
	#region Member
	/// <summary>
	/// Single shared instance. Create fills it and Release clears it, so the next Instance access
	/// builds a new player with fresh data.
	/// </summary>
	protected static TPlayer s_Instance;
	public static TGlobalEnum.LOGIN_TYPE e_LoginType;
	public static TGlobalEnum.ACCUNT_TYPE e_AccuntType;
	/// <summary>
	/// Shared by every instance. Initail replaces it with a new empty list each time a TPlayer is
	/// constructed.
	/// </summary>
	public static List<string> s_UnlockIsland;

	protected TPlayerData m_PlayerData;
	/// <summary>
	/// Points at an element of m_PlayerData.m_TeamArray rather than a copy, so edits to that team
	/// show through here. Set only by SelectTeam, NextTeam and PreTeam, and it stays null until one
	/// of them runs.
	/// </summary>
	protected TPlayerData.TTeam m_SelectedTeam;
	/// <summary>
	/// A single object that is reused. Both SetSelectFriend overloads clear it and refill it
	/// instead of replacing it.
	/// </summary>
	protected TPlayerData.TMember m_SelectFriend;
	protected TAchievementManager m_AchievementManager;
#endregion

#region Static Member
	/// <summary>
	/// Never returns null, because each access calls Create first. An access after Release
	/// therefore builds a brand-new player.
	/// </summary>
	static public TPlayer Instance
	{
		get
		{
			Create ();
			return ( s_Instance );
		}
	}

	public static string s_AccuntID = String.Empty;

	/// <summary>
	/// Found by the "SuperCollider" tag during Initail. TutorialNextStep toggles its BoxCollider,
	/// enabling it when leaving TUTORIAL_1 and disabling it at FINISH.
	/// </summary>
	public static GameObject s_SuperCollider;
	public static BoxCollider s_SuperColliderCollider;
#endregion
#region static fields
/// <summary>
/// Whole seconds left until energy recovers. Update recomputes it on every call while a recovery is
/// pending, and it is clamped at 0.
/// </summary>
static public int s_RecoverSecond;

/// <summary>
/// Unscaled seconds accumulated since the pending recovery began counting. Update resets it to 0
/// whenever no recovery is pending.
/// </summary>
static public float s_AccTime;
#endregion

#region Property
	public TPlayerData PlayerData
	{
		get
		{
			return ( m_PlayerData );
		}
	}
    public TPlayerData.TTeam SelectedTeam
    {
    	get
    	{
    		return( m_SelectedTeam );
    	}
    }
	public TPlayerData.TMember SelectFriend
	{
		get
		{
			return ( m_SelectFriend );
		}
	}

	public TAchievementManager AchievementManager
	{
		get
		{
			return ( m_AchievementManager );
		}
	}
#endregion

#region Public Method
	protected TPlayer()
	{
		// Runs only once per object, because the constructor is protected and Create builds a new
		// TPlayer only when s_Instance is null.
		this.Initail ();
	}
	
	/// <summary>
	/// The finalizer leaves the static unlock list shared by every instance alone: a newer instance
	/// from Create may already hold it, and Initail builds a fresh one for each instance.
	/// </summary>
	~TPlayer()
	{
		m_PlayerData = null;
		m_SelectFriend = null;
	}

	public static void Create()
	{
		if ( s_Instance == null )
		{
			s_Instance = new TPlayer ();
		}
	}
	
	/// <summary>
	/// Drops only the static reference. The old object's data is not cleared here; the finalizer
	/// clears it later.
	/// </summary>
	public static void Release()
	{
		if ( s_Instance != null )
		{
			s_Instance = null;
		}
	}

	/// <summary>
	/// Order matters for callers of the static members: the unlock list and the super collider are
	/// reset for every new instance, not only for the first.
	/// </summary>
	protected void Initail()
	{
		m_PlayerData = new TPlayerData ();
        m_SelectFriend = new TPlayerData.TMember();
		m_AchievementManager = new TAchievementManager();
		s_UnlockIsland = new List<string>();
		s_UnlockIsland.Clear();

		// FindGameObjectWithTag returns null when no active object carries the tag, which leaves
		// the collider reference unset. The null checks in TutorialNextStep rely on this.
		s_SuperCollider = GameObject.FindGameObjectWithTag ( "SuperCollider" );
		
		if ( s_SuperCollider != null )
		{
			s_SuperColliderCollider = s_SuperCollider.GetComponent<BoxCollider> ();
		}
	}
	
	/// <summary>
	/// Reports whether PlayerData exists. It is true from construction onward and false once the
	/// finalizer has nulled it.
	/// </summary>
	public bool IsInitial()
	{
		if ( m_PlayerData == null )
			return ( false );
		else
			return ( true );
	}

	/// <summary>
	/// Updates the energy time.
	/// </summary>
	public void  Update()
	{
		// A nonzero m_EnergyUseTimeTick means a recovery is pending. A zero value stops the
		// countdown.
		if ( this.PlayerData.m_EnergyUseTimeTick != 0 )
		{
			s_AccTime += UnityEngine.Time .unscaledDeltaTime;
			// The two energy times are used as TimeSpan ticks (100 ns each). Example: a difference
			// of 600,000,000 ticks is 60 s, so with s_AccTime = 12.7 the result is 60 - 12 = 48;
			// once s_AccTime passes 60 the Max clamps it to 0.
			s_RecoverSecond = Mathf.Max( (int)(new System.TimeSpan ( this.PlayerData.m_EnergyRecoverTime - this.PlayerData.m_EnergyNowTime ) ).TotalSeconds - (int)s_AccTime, 0 );
			// Zeroing the tick here makes the next Update take the else branch and reset
			// s_AccTime, so the request is sent once per recovery.
			if( s_RecoverSecond == 0)
			{
				this.PlayerData.m_EnergyUseTimeTick = 0; 
				this.PlayerData.m_EnergyRecoverTime = 0; 
				TConnectServer.Instance.SendAction ( new TCSend_RecoverEnergy () );
			}
		}
		else
		{
			s_AccTime = 0.0f;
		}
	}

	/// <summary>
	/// Adds a new member.
	/// </summary>
	/// <returns><c>true</c>, if member was added, <c>false</c> otherwise.</returns>
	public bool AddMember ( TRoleDataCenter.TRoleData iData, int iExp, int iSerialNumber, int iStatus, int iSkillLevel, bool iIsNew = false )
	{
		// A null role yields false and nothing is added to the roster.
		if ( iData == null )
		{
			return ( false );
		}

		TPlayerData.TMember l_NewMember = new TPlayerData.TMember();
		if ( l_NewMember == null )
		{
			TDebug.Error ( "無法建立怪物物件" );
			return ( false );
		}


		l_NewMember.SetID ( iData.DataID );
		l_NewMember.ResetByExp( iExp );
		l_NewMember.m_SerialNumber = iSerialNumber;
		// iStatus is cast directly to the STATUS_TYPE flags without checking its range.
		l_NewMember.e_Status = (TPlayerData.STATUS_TYPE)iStatus;
		l_NewMember.m_SkillLevel = iSkillLevel;

        // Stores a per-serial-number flag "RoleSN<sn>" = 1 in PlayerPrefs only for members marked
        // as newly obtained.
        if ( iIsNew == true )
        {
            PlayerPrefs.SetInt( "RoleSN" + iSerialNumber.ToString(), 1 );
        }
        
		// The member is appended without checking whether the serial number is already in the
		// roster.
		m_PlayerData.m_MemberList.Add ( l_NewMember );
		
		return true;
    }
    /// <summary>
    /// Removes the member.
    /// </summary>
    /// <param name="iIndex">I index.</param>
    public void RemoveMember ( int iIndex )
    {
        if ( iIndex < 0 || iIndex >= m_PlayerData.m_MemberList.Count)
        {
            return;
        }
        
        m_PlayerData.m_MemberList.RemoveAt ( iIndex );
    }

	public void RemoveMemberBySN ( int iSN )
	{
		// Removes only the first member with that serial number. The break is required because
		// removing from a List during foreach makes the next MoveNext throw.
		foreach ( TPlayerData.TMember _member in m_PlayerData.m_MemberList )
		{
			if ( _member.m_SerialNumber == iSN )
			{
				m_PlayerData.m_MemberList.Remove ( _member );
				break;
			}
		}
	}
    
    /// <summary>
    /// Fills one slot of one team (team 0–4, slot 0–3) with a copy of the roster member that has
    /// serial number iMonsterSN. An SN of -1 clears the slot instead.
    /// </summary>
    public void  SetTeamMember ( int iTeamIndex, int iMemberIndex, int iMonsterSN )
    {
        if ( iTeamIndex < 0 || iTeamIndex >= 5 )
        {
            return;
        }

        if ( iMemberIndex < 0 || iMemberIndex >= 4)
        {
            return;
        }

		if ( iMonsterSN == -1 )
		{
			m_PlayerData.m_TeamArray[ iTeamIndex ].m_TeamMember [ iMemberIndex ].Clear ();
			return;	
		}

		// When no roster member has that serial number, the slot keeps its previous contents.
		foreach ( TPlayerData.TMember _member in m_PlayerData.m_MemberList )
		{
			if ( _member.m_SerialNumber == iMonsterSN )
			{
				// Adds the USED flag to the roster member itself, so that member shows as in use
				// even though the slot holds a copy.
				_member.e_Status = TCoreTools.Add<TPlayerData.STATUS_TYPE>( _member.e_Status, TPlayerData.STATUS_TYPE.USED );
				m_PlayerData.m_TeamArray[ iTeamIndex ].m_TeamMember [ iMemberIndex ].Copy ( _member );				
				break;
			}
		}
    }
    
    /// <summary>
    /// Records only the slot's serial number. The slot contents are built from these numbers later,
    /// when DataPrepare calls SetTeamMember.
    /// </summary>
    public void SetTeamMemberSN ( int iTeamIndex, int iMemberIndex, int iMonsterSN )
    {
        if ( iTeamIndex < 0 || iTeamIndex >= 5 )
        {
            return;
        }
        
        if ( iMemberIndex < 0 || iMemberIndex >= 4)
        {
            return;
        }
        
        m_PlayerData.m_TeamArray[ iTeamIndex ].m_MemberSerialNumber [ iMemberIndex ] = iMonsterSN;
    }

	#region team
    /// <summary>
    /// Updates both the saved index and the m_SelectedTeam reference. An index outside 0–4 changes
    /// neither.
    /// </summary>
    public void SelectTeam ( int iTeamIndex )
    {
        if ( iTeamIndex < 0 || iTeamIndex >= 5 )
        {
            return;
        }

        m_PlayerData.SelectTeamIndex = iTeamIndex;
        m_SelectedTeam = m_PlayerData.m_TeamArray [ iTeamIndex ];
    }

    /// <summary>
    /// Wraps forward from 4 to 0. The bound of five teams is the same one used in SelectTeam.
    /// </summary>
    public void NextTeam()
    {
        m_PlayerData.SelectTeamIndex++;
        if ( m_PlayerData.SelectTeamIndex >= 5 )
        {
            m_PlayerData.SelectTeamIndex = 0;
        }
        
        m_SelectedTeam = m_PlayerData.m_TeamArray[ m_PlayerData.SelectTeamIndex ];
    }
    
    /// <summary>
    /// Wraps backward from 0 to 4.
    /// </summary>
    public void PreTeam()
    {
        m_PlayerData.SelectTeamIndex--;

        if ( m_PlayerData.SelectTeamIndex < 0 )
        {
            m_PlayerData.SelectTeamIndex = 4;
        }
        
        m_SelectedTeam = m_PlayerData.m_TeamArray[ m_PlayerData.SelectTeamIndex ];
    }
	#endregion
	#region select friend
	/// <summary>
	/// A null argument leaves the current selection unchanged. Otherwise the friend's role ID and
	/// level replace whatever was selected.
	/// </summary>
	public void SetSelectFriend ( TFriendDataCenter.TFriendData iFriendData )
	{
		if ( iFriendData == null )
		{
			return;
		}

		m_SelectFriend.Clear();

		m_SelectFriend.SetID( iFriendData.RoleID );
		m_SelectFriend.ResetByLevel( iFriendData.RoleLV );
	}
	/// <summary>
	/// Same as the overload above, but takes the offered role ID and level from a battle friend
	/// record.
	/// </summary>
	public void SetSelectFriend ( TBattleFriend iFriendData )
	{
		if ( iFriendData == null )
		{
			return;
		}

		m_SelectFriend.Clear();

		m_SelectFriend.SetID( iFriendData.m_OfferRoleID );
		m_SelectFriend.ResetByLevel( iFriendData.m_OfferRoleLV );
	}
	#endregion

    /// <summary>
    /// Returns true once slot 0 (the leader) holds a member, whatever the other slots contain. An
    /// empty leader slot shows the NEED_LEADER warning and returns false. It also returns false,
    /// without a warning, when no team has been selected yet.
    /// </summary>
    public bool IsTeamFull()
    {
        if ( m_SelectedTeam == null ) 
        {
            return false;
        }

        // An empty slot is either null or carries serial number -1.
        if (m_SelectedTeam.m_TeamMember[0] == null || m_SelectedTeam.m_TeamMember[0].m_SerialNumber == -1)
        {
            TMaskUI.Instance.EnableWarningUI ( TLocalizationSystem.Instance.GetText ( "TEAM_EDIT_MENU" ), 
                                               TLocalizationSystem.Instance.GetText ( "NEED_LEADER"), 
                                               TLocalizationSystem.Instance.GetText ( "CHECK_BUTTON"),
			                                   TWarningUIButton.BUTTON_TYPE.NONE, string.Empty, TWarningUIButton.BUTTON_TYPE.CANCEL );
            return false;
        }

        return true;
    }

	#region Friend List
	#region friend
	/// <summary>
	/// Ignores a friend whose m_PlayerID is already in the list, so each player ID appears at most
	/// once.
	/// </summary>
	public void AddFriend ( TPlayerData.TFriendData iFriend )
	{
		if ( iFriend == null ) 
		{
			return;
		}

		foreach ( TPlayerData.TFriendData _friend in m_PlayerData.m_FriendList )
		{
			if ( _friend.m_PlayerID.Equals( iFriend.m_PlayerID ) )
			{
				return;
			}
		}

		m_PlayerData.m_FriendList.Add ( iFriend );
	}

	/// <summary>
	/// Removes the first friend whose m_PlayerID matches. A null or empty ID does nothing.
	/// </summary>
	public void RemoveFriend ( string iUDID )
	{
		if ( string.IsNullOrEmpty ( iUDID ) )
		{
			return;
		}

		foreach ( TPlayerData.TFriendData _friend in m_PlayerData.m_FriendList )
		{
			if ( _friend.m_PlayerID.Equals( iUDID ) )
			{
				// The break right after Remove avoids continuing an enumeration over a list that
				// has just changed.
				m_PlayerData.m_FriendList.Remove ( _friend );
				break;
			}
		}
	}
	#endregion
	#region friend invite
	/// <summary>
	/// Same duplicate rule as AddFriend, applied to the separate invite list.
	/// </summary>
	public void AddFriendInvite ( TPlayerData.TFriendData iFriend )
	{
		if ( iFriend == null ) 
		{
			return;
		}
		
		foreach ( TPlayerData.TFriendData _friend in m_PlayerData.m_FriendInviteList )
		{
			if ( _friend.m_PlayerID.Equals( iFriend.m_PlayerID ) )
			{
				return;
			}
		}
		
		m_PlayerData.m_FriendInviteList.Add ( iFriend );
	}
	
	public void RemoveFriendInvite ( string iUDID )
	{
		if ( string.IsNullOrEmpty ( iUDID ) )
		{
			return;
		}
		
		foreach ( TPlayerData.TFriendData _friend in m_PlayerData.m_FriendInviteList )
		{
			if ( _friend.m_PlayerID.Equals( iUDID ) )
			{
				m_PlayerData.m_FriendInviteList.Remove ( _friend );
				break;
			}
		}
	}
	#endregion
	#endregion

	/// <summary>
	/// Adds a mail reward only if no mail in the list has the same m_ID.
	/// </summary>
	public void AddReward ( TPlayerData.TMailInfo iMailInfo )
	{
		if ( iMailInfo == null )
		{
			return;
		}
		
		foreach ( TPlayerData.TMailInfo _mailinfo in m_PlayerData.m_MailList )
		{
			if ( _mailinfo.m_ID.Equals( iMailInfo.m_ID ) )
			{
				return;
			}
		}
		
		m_PlayerData.m_MailList.Add ( iMailInfo );
	}
	
	public void RemoveReward ( string iID )
	{
		if ( string.IsNullOrEmpty ( iID ) )
		{
			return;
		}
		
		foreach ( TPlayerData.TMailInfo _mailinfo in m_PlayerData.m_MailList )
		{
			if ( _mailinfo.m_ID.Equals( iID ) )
			{
				m_PlayerData.m_MailList.Remove ( _mailinfo );
				break;
			}
		}
	}
	
	/// <summary>
	/// Works like RemoveReward, but on the system mail list, matching on mail_id.
	/// </summary>
	public void RemoveSysReward ( string iID )
	{
		if ( string.IsNullOrEmpty ( iID ) )
		{
			return;
		}
		
		foreach ( TSysMailInfo _mailinfo in m_PlayerData.m_SysMailInfoList )
		{
			if ( _mailinfo.mail_id.Equals( iID ) )
			{
				m_PlayerData.m_SysMailInfoList.Remove ( _mailinfo );
				break;
			}
		}
	}


	/// <summary>
	/// Must run after player data is loaded. Slots are rebuilt first so that SelectTeam points
	/// m_SelectedTeam at teams that already hold member copies; after that come the offered role
	/// and the activity stages.
	/// </summary>
	public void DataPrepare ()
	{
		for ( int i = 0; i < this.PlayerData.m_TeamArray.Length; i ++ )
		{
			// Each call looks up the saved serial number in the roster and marks that member USED.
			// A saved -1 clears the slot.
			this.SetTeamMember ( i, 0, this.PlayerData.m_TeamArray[i].m_MemberSerialNumber[0] );
			this.SetTeamMember ( i, 1, this.PlayerData.m_TeamArray[i].m_MemberSerialNumber[1] );
			this.SetTeamMember ( i, 2, this.PlayerData.m_TeamArray[i].m_MemberSerialNumber[2] );
		}
		Instance.SelectTeam ( this.PlayerData.SelectTeamIndex );
		this.SetOfferRole ( this.PlayerData.m_OfferRoleSN );
		this.PrepareActivity ();
	}

	/// <summary>
	/// Gacha records are appended without a duplicate check. A null record is ignored.
	/// </summary>
	public void AddGachaData ( TPlayerData.TGachaData iGachaData )
	{
		if ( iGachaData == null )
		{
			return;
		}

		this.PlayerData.m_GachaList.Add ( iGachaData );
	}

	/// <summary>
	/// Returns the roster index of the first member with that serial number. When none matches it
	/// returns 0.
	/// </summary>
	public int GetMemberIndexBySN ( int iSN )
	{
		for ( int i = 0; i < this.PlayerData.m_MemberList.Count; i ++ )
		{
			if ( this.PlayerData.m_MemberList [ i ].m_SerialNumber ==  iSN )
			{
				return ( i );
			}
		}

		return ( 0 );
	}

	/// <summary>
	/// Moves the OFFER flag. It is cleared from the previous offered member, then set on the roster
	/// member whose serial number is iSN, and that member's RoleData becomes m_OfferRoleData.
	/// </summary>
	public void SetOfferRole ( int iSN )
	{
		if ( this.PlayerData.m_OfferRoleMember != null )
		{
			this.PlayerData.m_OfferRoleMember.e_Status = TCoreTools.Remove<TPlayerData.STATUS_TYPE>( this.PlayerData.m_OfferRoleMember.e_Status, TPlayerData.STATUS_TYPE.OFFER );
		}

		this.PlayerData.m_OfferRoleSN = iSN;
		// Cleared before the search so that no match leaves no offered member and nothing flagged
		// OFFER.
		this.PlayerData.m_OfferRoleMember = null;

		foreach ( TPlayerData.TMember _member in this.PlayerData.m_MemberList )
		{
			if ( _member.m_SerialNumber == this.PlayerData.m_OfferRoleSN )
			{
				this.PlayerData.m_OfferRoleMember = _member;
				break;
			}
		}

		if ( this.PlayerData.m_OfferRoleMember != null )
		{
			this.PlayerData.m_OfferRoleData = this.PlayerData.m_OfferRoleMember.RoleData;
			this.PlayerData.m_OfferRoleMember.e_Status = TCoreTools.Add<TPlayerData.STATUS_TYPE>( this.PlayerData.m_OfferRoleMember.e_Status, TPlayerData.STATUS_TYPE.OFFER );
		}

	}	


	/// <summary>
	/// Linear search of the friend list by player ID.
	/// </summary>
	public bool IsFriend ( string iID )
	{
		foreach ( TPlayerData.TFriendData _friend in this.PlayerData.m_FriendList )
		{
			if ( _friend.m_PlayerID.Equals ( iID ) )
			{
				return ( true );
			}
		}

		return ( false );
	}

	/// <summary>
	/// Records a normal stage under island iID. Returns true only when the island was new and its
	/// list was created. Adding to an existing island returns false, the same result as a duplicate
	/// serial number. Example: the first call for "A" returns true, and a later call with a new
	/// number for "A" adds the stage but returns false.
	/// </summary>
	public bool AddNewStage ( string iID, int iNumber, TGlobalEnum.STAGE_STATUS ieStatus, int iPassCount )
	{
		if ( this.PlayerData.m_StageStatusData.ContainsKey ( iID ) )
		{
			foreach ( TPlayerData.TStageData _stage in this.PlayerData.m_StageStatusData[ iID ] )
			{
				if ( _stage.m_SerialNumber == iNumber )
				{
					return ( false );
				}
			}

			TPlayerData.TStageData _newStage = new TPlayerData.TStageData();
			if ( _newStage != null )
			{
				_newStage.m_SerialNumber = iNumber;
				_newStage.e_Status = ieStatus;
				_newStage.m_PassCount = iPassCount;

				this.PlayerData.m_StageStatusData[ iID ].Add ( _newStage );
			}
		}
		else
		{
			List<TPlayerData.TStageData> _newStageData = new List<TPlayerData.TStageData>();
			if ( _newStageData == null )
			{
				return ( false );
			}

			TPlayerData.TStageData _newStage = new TPlayerData.TStageData();
			if ( _newStage != null )
			{
				_newStage.m_SerialNumber = iNumber;
				_newStage.e_Status = ieStatus;
				_newStage.m_PassCount = iPassCount;

				_newStageData.Add ( _newStage );
			}

			this.PlayerData.m_StageStatusData.Add ( iID, _newStageData );

			return ( true );
		}

		return ( false );
	}
	/// <summary>
	/// Same add rules and return values as AddNewStage, applied to the activity stage dictionary.
	/// </summary>
	public bool AddNewActivityStage ( string iID, int iNumber, TGlobalEnum.STAGE_STATUS ieStatus, int iPassCount )
	{
		if ( this.PlayerData.m_ActivityStageStatusData.ContainsKey ( iID ) )
		{
			foreach ( TPlayerData.TStageData _stage in this.PlayerData.m_ActivityStageStatusData[ iID ] )
			{
				if ( _stage.m_SerialNumber == iNumber )
				{
					return ( false );
				}
			}
			
			TPlayerData.TStageData _newStage = new TPlayerData.TStageData();
			if ( _newStage != null )
			{
				_newStage.m_SerialNumber = iNumber;
				_newStage.e_Status = ieStatus;
				_newStage.m_PassCount = iPassCount;
				
				this.PlayerData.m_ActivityStageStatusData[ iID ].Add ( _newStage );
			}
		}
		else
		{
			List<TPlayerData.TStageData> _newStageData = new List<TPlayerData.TStageData>();
			if ( _newStageData == null )
			{
				return ( false );
			}
			
			TPlayerData.TStageData _newStage = new TPlayerData.TStageData();
			if ( _newStage != null )
			{
				_newStage.m_SerialNumber = iNumber;
				_newStage.e_Status = ieStatus;
				_newStage.m_PassCount = iPassCount;
				
				_newStageData.Add ( _newStage );
			}
			
			this.PlayerData.m_ActivityStageStatusData.Add ( iID, _newStageData );
			
			return ( true );
		}
		
		return ( false );
	}
    /// <summary>
    /// Same add rules and return values as AddNewStage, applied to the hard-mode stage dictionary.
    /// </summary>
    public bool AddNewHardStage(string iID, int iNumber, TGlobalEnum.STAGE_STATUS ieStatus, int iPassCount)
    {
        if (this.PlayerData.m_HardStageStatusData.ContainsKey(iID))
        {
            foreach (TPlayerData.TStageData _stage in this.PlayerData.m_HardStageStatusData[iID])
            {
                if (_stage.m_SerialNumber == iNumber)
                {
                    return (false);
                }
            }

            TPlayerData.TStageData _newStage = new TPlayerData.TStageData();
            if (_newStage != null)
            {
                _newStage.m_SerialNumber = iNumber;
                _newStage.e_Status = ieStatus;
                _newStage.m_PassCount = iPassCount;

                this.PlayerData.m_HardStageStatusData[iID].Add(_newStage);
            }
        }
        else
        {
            List<TPlayerData.TStageData> _newStageData = new List<TPlayerData.TStageData>();
            if (_newStageData == null)
            {
                return (false);
            }

            TPlayerData.TStageData _newStage = new TPlayerData.TStageData();
            if (_newStage != null)
            {
                _newStage.m_SerialNumber = iNumber;
                _newStage.e_Status = ieStatus;
                _newStage.m_PassCount = iPassCount;

                _newStageData.Add(_newStage);
            }

            this.PlayerData.m_HardStageStatusData.Add(iID, _newStageData);

            return (true);
        }

        return (false);
    }

    /// <summary>
    /// Statuses only ever rise: for an existing entry each stage status is replaced only by a
    /// greater enum value. Example: a stored stage-1 status of CLEAR is kept when a lower one is
    /// passed in. Returns true only when a new entry is created.
    /// </summary>
    public bool AddStoryStage ( string iID, TGlobalEnum.STAGE_STATUS iStage1Status, TGlobalEnum.STAGE_STATUS iStage2Status )
    {
        TPlayerData.TStoryStageData _data = null;
        bool l_Flag = false;

		if ( this.PlayerData.m_StoryStageStatusData.ContainsKey ( iID ) )
        {
            _data = this.PlayerData.m_StoryStageStatusData[ iID ];
            if ( _data.m_Stage1Status < iStage1Status )
            {
                _data.m_Stage1Status = iStage1Status;
            }

            if ( _data.m_Stage2Status < iStage2Status )
            {
                _data.m_Stage2Status = iStage2Status;
            }
        }
        else
        {
            _data = new TPlayerData.TStoryStageData ();
            _data.m_Stage1Status = iStage1Status;
            _data.m_Stage2Status = iStage2Status;
        
            this.PlayerData.m_StoryStageStatusData.Add ( iID, _data );
            l_Flag = true;
        }

        string l_Debug = string.Format( "add story stage data:{0},{1},{2}", iID, iStage1Status, iStage2Status );
        TDebug.Log ( l_Debug );
        return l_Flag;
    }

	/// <summary>
	/// Calls Formation on every team in the array, in order.
	/// </summary>
	public void TeamRefresh ()
	{
		for ( int i = 0; i < this.PlayerData.m_TeamArray.Length; i ++ )
		{
			this.PlayerData.m_TeamArray[i].Formation();
		}
	}

	/// <summary>
	/// Advances one step per call through TUTORIAL_1 → TUTORIAL_2 → TUTORIAL_3 → CREATE_ROLE →
	/// GACHA → FINISH. Any other value, and FINISH itself, is left unchanged.
	/// </summary>
	public void TutorialNextStep()
	{
		if ( m_PlayerData.m_ToturialType == TGlobalEnum.TUTORIAL_TYPE.FINISH )
		{
			return;
		}

		if ( m_PlayerData.m_ToturialType == TGlobalEnum.TUTORIAL_TYPE.TUTORIAL_1 )
		{
			if ( s_SuperColliderCollider != null )
			{
				// The super collider stays enabled from the end of TUTORIAL_1 until the tutorial
				// reaches FINISH.
				s_SuperColliderCollider.enabled = true;
			}
            m_PlayerData.m_ToturialType = TGlobalEnum.TUTORIAL_TYPE.TUTORIAL_2;
		}
		else if ( m_PlayerData.m_ToturialType == TGlobalEnum.TUTORIAL_TYPE.TUTORIAL_2 )
		{
            m_PlayerData.m_ToturialType = TGlobalEnum.TUTORIAL_TYPE.TUTORIAL_3;
		}
		else if ( m_PlayerData.m_ToturialType == TGlobalEnum.TUTORIAL_TYPE.TUTORIAL_3 )
		{
            m_PlayerData.m_ToturialType = TGlobalEnum.TUTORIAL_TYPE.CREATE_ROLE;
		}
		else if ( m_PlayerData.m_ToturialType == TGlobalEnum.TUTORIAL_TYPE.CREATE_ROLE )
		{
            m_PlayerData.m_ToturialType = TGlobalEnum.TUTORIAL_TYPE.GACHA;
		}
		else if ( m_PlayerData.m_ToturialType == TGlobalEnum.TUTORIAL_TYPE.GACHA )
		{
			m_PlayerData.m_ToturialType = TGlobalEnum.TUTORIAL_TYPE.FINISH;
            // Entering FINISH also runs the game manager's BulledAndMailInitial and turns gacha
            // input back on.
            TGameManager.Instance.BulledAndMailInitial();
            TGachaButton.s_IsCanInput = true;

			if ( s_SuperColliderCollider != null )
			{
				s_SuperColliderCollider.enabled = false;
			}
		}
	}

	/// <summary>
	/// Looks at other teams' saved serial numbers, never at this team's own slots, to see whether
	/// they hold the same serial number as slot iMemberIndex of team iTeamIndex.
	/// </summary>
	public bool IsMemberInOtherTeam ( int iTeamIndex, int iMemberIndex )
	{
		for ( int i = 0; i < this.PlayerData.m_TeamArray.Length; i ++ )
		{
			if ( i == iTeamIndex )
			{
				continue;
			}

			for ( int j = 0; j < 2; j ++ )
			{
				if ( this.PlayerData.m_TeamArray[i].m_MemberSerialNumber[ j ] == this.PlayerData.m_TeamArray[iTeamIndex].m_MemberSerialNumber[ iMemberIndex ] )
				{
					return ( true );
				}
			}
		}

		return ( false );
	}

	/// <summary>
	/// Seeds activity progress. For each activity island ID not yet in m_ActivityStageStatusData,
	/// every stage of that island with RequireStage 0 is added as NEW with zero passes. Islands
	/// already present are skipped, so calling this again does not reset existing progress.
	/// </summary>
	public void PrepareActivity()
	{
		List<TActivityInfo> l_IslandEventList;

		l_IslandEventList = TBOManager.Instance.GetActivity ();

		if ( l_IslandEventList == null )
		{
			return;
		}

		if ( this.PlayerData.m_ActivityStageStatusData == null )
		{
			return;
		}


		foreach ( TActivityInfo _info in l_IslandEventList )
		{
			if ( _info == null )
			{
				continue;
			}

			foreach ( TActivityXML _eventXml in _info.xml_id )
			{
				if ( _eventXml == null )
				{
					continue;
				}

				if ( this.PlayerData.m_ActivityStageStatusData.ContainsKey ( _eventXml.id ) )
				{
					continue;
				}

				// A null stage list for an island skips that island, and it will be tried again on
				// the next call.
				List<TSpecialStageDataCenter.TStageData> l_shopStage = TSpecialStageDataCenter.Instance.GetIslandStage ( _eventXml.id );

				if ( l_shopStage == null )
				{
					continue;
				}

				foreach ( TSpecialStageDataCenter.TStageData _stage in l_shopStage )
				{
					if ( _stage.RequireStage != 0 )
					{
						continue;
					}

					TPlayerData.TStageData _newStage = new TPlayerData.TStageData();
					if ( _newStage != null )
					{
						_newStage.m_SerialNumber = _stage.StageNumber;
						_newStage.e_Status = TGlobalEnum.STAGE_STATUS.NEW;
						_newStage.m_PassCount = 0;

						List<TPlayerData.TStageData> _newStageData = new List<TPlayerData.TStageData>();
						_newStageData.Add ( _newStage );
						// Later stages with RequireStage 0 on the same island join the list added
						// for the first one.
						if ( this.PlayerData.m_ActivityStageStatusData.ContainsKey ( _eventXml.id ) )
						{
							this.PlayerData.m_ActivityStageStatusData[ _eventXml.id ].Add ( _newStage );
						}
						else
						{
							this.PlayerData.m_ActivityStageStatusData.Add ( _eventXml.id, _newStageData );
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// True only when every stage on every island is CLEAR. An empty dictionary also gives true.
	/// </summary>
	public bool IsAllStageClear ()
	{
		foreach ( KeyValuePair<string, List<TPlayerData.TStageData>> _data in Instance.PlayerData.m_StageStatusData )
		{
			for ( int i = 0; i < _data.Value.Count; i ++ )
			{
				if ( _data.Value [ i ].e_Status != TGlobalEnum.STAGE_STATUS.CLEAR )
				{
					return ( false );
				}
			}
		}
		return ( true );
	}

	/// <summary>
	/// Walks islands in the dictionary's enumeration order and returns the key of the last island
	/// passed before the loop stops. Example: A has (CLEAR, CLEAR) and B has (NEW, NEW). A sets the
	/// result to "A", B's first stage is NEW so the loop breaks, and the method returns "A". If the
	/// very first island stops the loop, the result is the empty string.
	/// </summary>
	public string GetNewIsland( bool iIsBattleBack )
	{
        string l_Value = string.Empty;
        
		foreach ( KeyValuePair<string, List<TPlayerData.TStageData>> _data in this.PlayerData.m_StageStatusData )
		{
            if ( iIsBattleBack == true )
            {
                // With iIsBattleBack, an island with an empty stage list never stops the loop, so
                // it becomes the current result.
                if ( _data.Value.Count != 0 )
                {
                    bool l_IsOpen = true;
                    for ( int i = 0; i < _data.Value.Count; i ++ )
                    {
                        if ( _data.Value [ i ].e_Status != TGlobalEnum.STAGE_STATUS.NEW )
                        {
                            l_IsOpen = false;
                        }
                    }

                    if ( l_IsOpen )
                    {
                        break;
                    }

                    if ( _data.Value[0].e_Status == TGlobalEnum.STAGE_STATUS.NEW )
			        {
				        break;
			        }
                }
            }
            else
            {
                if ( _data.Value [ 0 ].e_Status == TGlobalEnum.STAGE_STATUS.NEW )
			    {
				    break;
			    }
            }

            l_Value = _data.Key;
		}

        return ( l_Value );
	}

    /// <summary>
    /// Same walk as GetNewIsland, with two differences when iIsBattleBack is true. An island whose
    /// stages are all NEW is returned itself rather than the one before it, and an island with an
    /// empty stage list stops the walk. Example: A (CLEAR) then B (NEW) returns "B" when
    /// battle-back is true and "A" when it is false.
    /// </summary>
    public string GetNewHardIsland( bool iIsBattleBack )
	{
        string l_Value = string.Empty;
		foreach ( KeyValuePair<string, List<TPlayerData.TStageData>> _data in this.PlayerData.m_HardStageStatusData )
		{
            if ( iIsBattleBack == true )
            {
                if ( _data.Value.Count != 0 )
                {
                    bool l_IsOpen = true;
                    for ( int i = 0; i < _data.Value.Count; i ++ )
                    {
                        if ( _data.Value [ i ].e_Status != TGlobalEnum.STAGE_STATUS.NEW )
                        {
                            l_IsOpen = false;
                        }
                    }

                    if ( l_IsOpen )
                    {
                        return ( _data.Key );
                    }

                    if ( _data.Value[0].e_Status == TGlobalEnum.STAGE_STATUS.NEW )
			        {
				        break;
			        }
                }
                else
                {
                    break;
                }
            }
            else
            {
                if ( _data.Value [ 0 ].e_Status == TGlobalEnum.STAGE_STATUS.NEW )
			    {
				    break;
			    }
            }

            l_Value = _data.Key;
		}

        return ( l_Value );
	}

    /// <summary>
    /// Types other than the ones handled here always return true. RECOVER_ENERGY is refused while
    /// energy is at or above its maximum. The two limit extensions go through the reward checks,
    /// and ROLE goes through the bag-capacity check.
    /// </summary>
    public bool IsRewardCanUse( TGlobalEnum.SYSMAIL_TYPE ieType, bool iIsMail = false )
    {
        if ( ieType == TGlobalEnum.SYSMAIL_TYPE.RECOVER_ENERGY )
        {
			if( Instance.PlayerData.m_CurrentEnergyPoint >= Instance.PlayerData.m_MaxEnergyPoint )
			{
                TMaskUI.Instance.EnableWarningUI(TLocalizationSystem.Instance.GetText("BUY_STAMINA"),
                                                 TLocalizationSystem.Instance.GetText("BUY_STAMINA_ERROR_MSG"),
                                                 TLocalizationSystem.Instance.GetText("CHECK_BUTTON"),
                                                 TWarningUIButton.BUTTON_TYPE.NONE, string.Empty, TWarningUIButton.BUTTON_TYPE.CANCEL);
				return ( false );
			}
		}
		else if ( ieType == TGlobalEnum.SYSMAIL_TYPE.EXTEND_BACKBAG_LIMIT || ieType == TGlobalEnum.SYSMAIL_TYPE.EXTEND_FRIEND_LIMIT )
		{
		    if ( this.BackgeOrSocialCheck ( true, iIsMail, ieType ) == false )
            {
                return ( false );
            }
		}
        else if (ieType == TGlobalEnum.SYSMAIL_TYPE.ROLE)
        {
            if (this.BackgeOrSocialCheck(false) == false)
            {
                return (false);
            }
        }
	    return ( true );
    }
	/// <summary>
	/// The bag-capacity check applies to EVENT and BATTLE, and also whenever the static main-menu
	/// button state is BACKBAG or ADVENTURE, whatever ieType is. SOCIAL is refused once the friend
	/// count reaches the friend limit.
	/// </summary>
	public bool IsMainMenuModuleCheck ( TVillageFunction.FUNCTION_TYPE ieType )
    {
		if ( ieType == TVillageFunction.FUNCTION_TYPE.EVENT || ieType == TVillageFunction.FUNCTION_TYPE.BATTLE 
		    || TMainMenuButton.se_UIType == TMainMenuButton.BUTTON_TYPE.BACKBAG || TMainMenuButton.se_UIType == TMainMenuButton.BUTTON_TYPE.ADVENTURE )
		{
		    if ( this.BackgeOrSocialCheck ( false ) == false )
            {
                return ( false );
            }
		}
		else if ( ieType == TVillageFunction.FUNCTION_TYPE.SOCIAL && Instance.PlayerData.m_FriendList.Count >= Instance.PlayerData.m_FriendLimitPoint )
        {
            // At the hard friend cap the player can only delete friends, so a warning is shown.
            // Below the cap, the FRIEND_LIST_FULL mask is shown instead.
            if ( Instance.PlayerData.m_FriendLimitPoint >= TFenvelinCloudData.FRIEND_MAX )
            {
                string l_Contant = TLocalizationSystem.Instance.GetText( "MAIL_FRIENDLIST_FULL" ) + TFenvelinCloudData.FRIEND_MAX.ToString() + "\n" + TLocalizationSystem.Instance.GetText( "SLOTS_FRIEND_FULL_DELET" );
                TMaskUI.Instance.EnableWarningUI ( TLocalizationSystem.Instance.GetText ( "SYSTEM" ), l_Contant, 
			                                       TLocalizationSystem.Instance.GetText ( "CHECK_BUTTON" ),
			                                       TWarningUIButton.BUTTON_TYPE.NONE, string.Empty, TWarningUIButton.BUTTON_TYPE.CANCEL );
            }
            else
            {
			    TMaskUI.Instance.EnableMaskUI ( TMaskUI.MASK_TYPE.FRIEND_LIST_FULL, null );
            }

            return false;
        }
	    return ( true );
    }

    /// <summary>
    /// With iIsReward false, this checks the roster against m_MonsterLimit and ignores the other
    /// parameters. With iIsReward true, it refuses an extension whose limit is already at its
    /// maximum, using mail wording and a MAIL_CHECK button when iIsMail is true.
    /// </summary>
    protected bool BackgeOrSocialCheck( bool iIsReward, bool iIsMail = false, TGlobalEnum.SYSMAIL_TYPE ieType = TGlobalEnum.SYSMAIL_TYPE.NONE )
    {
        if ( iIsReward == false )
        {
            // The check is strict: a roster exactly at m_MonsterLimit still passes, and only one
            // over the limit is refused.
            if ( Instance.PlayerData.m_MemberList.Count > Instance.PlayerData.m_MonsterLimit )
            {
                // At the hard backpack cap the warning tells the player to sell. Below it, the
                // BAGS_FULL mask is shown.
                if ( Instance.PlayerData.m_MonsterLimit >= TFenvelinCloudData.BACKBAG_MAX )
                {
                    string l_FullContant = TLocalizationSystem.Instance.GetText("MAIL_PARTNERLIST_FULL") + TFenvelinCloudData.BACKBAG_MAX.ToString() + "\n" + TLocalizationSystem.Instance.GetText("SLOTS_PARTNER_FULL_SELL" );
                    TMaskUI.Instance.EnableWarningUI(TLocalizationSystem.Instance.GetText("SYSTEM"),
                                                     l_FullContant, TLocalizationSystem.Instance.GetText("CHECK_BUTTON"),
                                                    TWarningUIButton.BUTTON_TYPE.NONE, string.Empty, TWarningUIButton.BUTTON_TYPE.CANCEL);
                }
                else
                {
                    TMaskUI.Instance.EnableMaskUI(TMaskUI.MASK_TYPE.BAGS_FULL, null);
                }

                return false;
            }

            return true;
        }
        
        string l_Text = string.Empty;
        string l_Contant = string.Empty;
        TWarningUIButton.BUTTON_TYPE l_EventButtonType = TWarningUIButton.BUTTON_TYPE.NONE;
        
        // The mail path sets a cancel label and the MAIL_CHECK button type. The purchase path
        // below passes button type NONE and leaves the cancel text empty.
        if ( iIsMail == true )
        {
            l_EventButtonType = TWarningUIButton.BUTTON_TYPE.MAIL_CHECK;
            l_Text = TLocalizationSystem.Instance.GetText( "REWARD_GET_ASK" );
            if ( ieType == TGlobalEnum.SYSMAIL_TYPE.EXTEND_BACKBAG_LIMIT )
            {
                l_Contant = TLocalizationSystem.Instance.GetText( "MAIL_PARTNERLIST_FULL" ) + TFenvelinCloudData.BACKBAG_MAX.ToString() + "\n" + TLocalizationSystem.Instance.GetText( "MAIL_CHECK" );
                if ( this.CheckBackgeOrSocial ( l_Text, l_Contant, ieType, l_EventButtonType, TLocalizationSystem.Instance.GetText( "CANCEL_BUTTON" ) ) == false )
                {
                    return ( false );
                }
            }
            else if ( ieType == TGlobalEnum.SYSMAIL_TYPE.EXTEND_FRIEND_LIMIT )
            {
                l_Contant = TLocalizationSystem.Instance.GetText( "MAIL_FRIENDLIST_FULL" ) + TFenvelinCloudData.FRIEND_MAX.ToString() + "\n" + TLocalizationSystem.Instance.GetText( "MAIL_CHECK" );
                if ( this.CheckBackgeOrSocial ( l_Text, l_Contant, ieType, l_EventButtonType, TLocalizationSystem.Instance.GetText( "CANCEL_BUTTON" ) ) == false )
                {
                    return ( false );
                }
            }

            return true;
        }

        if ( ieType == TGlobalEnum.SYSMAIL_TYPE.EXTEND_FRIEND_LIMIT )
        {
            l_Contant = TLocalizationSystem.Instance.GetText( "BUY_FRIENDLIST_MAX" ) + TFenvelinCloudData.FRIEND_MAX.ToString();
            l_Text = TLocalizationSystem.Instance.GetText( "BUY_FRIENDLIST" );
            if ( this.CheckBackgeOrSocial ( l_Text, l_Contant, ieType, l_EventButtonType ) == false )
            {
                return ( false );
            }
        }
        else if ( ieType == TGlobalEnum.SYSMAIL_TYPE.EXTEND_BACKBAG_LIMIT )
        {
            l_Contant = TLocalizationSystem.Instance.GetText( "BUY_PARTNERLIST_MAX" ) + TFenvelinCloudData.BACKBAG_MAX.ToString();
            l_Text = TLocalizationSystem.Instance.GetText( "BUY_PARTNERLIST" );
            if ( this.CheckBackgeOrSocial ( l_Text, l_Contant, ieType, l_EventButtonType ) == false )
            {
                return ( false );
            }
        }

        return true;
    }

    /// <summary>
    /// Returns false and shows the given warning when the limit for ieType has already reached its
    /// maximum. Types other than the two extensions always pass.
    /// </summary>
    protected bool CheckBackgeOrSocial( string iTitle, string iContant, TGlobalEnum.SYSMAIL_TYPE ieType, TWarningUIButton.BUTTON_TYPE ieButtonType, string _Cancel = "" )
    {
         if ( ieType == TGlobalEnum.SYSMAIL_TYPE.EXTEND_FRIEND_LIMIT )
        {
            if ( Instance.PlayerData.m_FriendLimitPoint >= TFenvelinCloudData.FRIEND_MAX )
            {
                TMaskUI.Instance.EnableWarningUI ( iTitle, iContant, 
			                                       TLocalizationSystem.Instance.GetText ( "CHECK_BUTTON" ),
                                                   ieButtonType, _Cancel, TWarningUIButton.BUTTON_TYPE.CANCEL );
	                return false;
            }
        }
        else if ( ieType == TGlobalEnum.SYSMAIL_TYPE.EXTEND_BACKBAG_LIMIT )
        {
            if ( Instance.PlayerData.m_MonsterLimit >= TFenvelinCloudData.BACKBAG_MAX )
            {
                TMaskUI.Instance.EnableWarningUI ( iTitle, iContant, 
			                                       TLocalizationSystem.Instance.GetText ( "CHECK_BUTTON" ),
                                                   ieButtonType, _Cancel, TWarningUIButton.BUTTON_TYPE.CANCEL );
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// When the roster is over m_MonsterLimit, this opens the bag menu by sending OnClick to the
    /// bag button and returns false. DontRequireReceiver prevents an error if nothing on that
    /// object handles the message.
    /// </summary>
    public bool checkAndDirtToBackge()
    {
        if (Instance.PlayerData.m_MemberList.Count > Instance.PlayerData.m_MonsterLimit)
        {
            TMainMenuButton l_Button = TMainMenuUI.Instance.m_BagsButton.GetComponent<TMainMenuButton>();
            l_Button.gameObject.SendMessage( "OnClick", SendMessageOptions.DontRequireReceiver );
            return false;
        }

        return true;
    }

    /// <summary>
    /// Assist entries are appended without a duplicate check, unlike friends and rewards. A null
    /// entry is ignored.
    /// </summary>
    public void AddAssist(TPlayerData.TAssistInfo iAssistInfo)
	{
		if ( iAssistInfo == null )
		{
			return;
		}
		
		this.PlayerData.m_AssistList.Add ( iAssistInfo );
    }

    /// <summary>
    /// Removes the first assist entry whose m_PlayerID matches. The break ends the enumeration
    /// before the changed list is enumerated again.
    /// </summary>
    public void RemoveAssist(string iID)
    {
        foreach (TPlayerData.TAssistInfo _asstinfo in this.PlayerData.m_AssistList)
        {
            if (_asstinfo.m_PlayerID.Equals(iID))
            {
                this.PlayerData.m_AssistList.Remove(_asstinfo);
                break;
            }
        }
    }

#endregion

}
