/*
 * Fills one friend entry in a friend list with the friend's name, rank, friend type, friend points
 * and the stats of the role they offer, from either offline friend data or an online battle friend
 * record. Each Initial overload stores its source, sets the labels, then looks the offered role up
 * in TRoleDataCenter to fill cooldown, rune symbol, level-scaled HP and attack, frame and head
 * sprite. Clicking copies the stored battle friend into TGlobal.s_SelectBattleFriend and opens the
 * battle check of the UI matching TGlobal.s_BattleType. OnClick reads m_BattleFriendData, so it
 * relies on the online overload having been called first.
 */
using Fenvelin.Network.T2048;
using UnityEngine;

/// <summary>
/// 好友選單 每一個好友頭像套版
/// </summary>
public class TFriend : MonoBehaviour {
	/// <summary>
	/// Set only by the offline overload of Initial.
	/// </summary>
	protected TFriendDataCenter.TFriendData m_FriendData;
	/// <summary>
	/// Set only by the online overload of Initial, and the source OnClick copies from.
	/// </summary>
	protected TBattleFriend m_BattleFriendData;

	public UISprite m_FriendHeadFrame;
	public UISprite m_FriendPic;
	public UILabel m_Rank;
	public UILabel m_FriendName;
	public UILabel m_FriendType;
	public UILabel m_FP;
	public UILabel m_CD;
	public UISprite m_Symbol1;
	public UILabel m_HP;
	public UILabel m_Atk;
	public UISprite m_FriendTypeBG;
	public UILabel m_Level;
	public UIWidget m_Source;
	public UIWidget m_DataRoot;
	public UIWidget m_VisibleTest;

	/// <summary>
	/// Drops the references to the data records when the entry is destroyed.
	/// </summary>
	private void OnDestroy(){
		m_FriendData = null;
		m_BattleFriendData = null;
	}


	/// <summary>
	/// Initial離線好友資料
	/// </summary>
	public void Initial(TFriendDataCenter.TFriendData iFriendData){
		m_FriendData = iFriendData;
		m_FriendName.text = m_FriendData.Name;
		m_Rank.text = m_FriendData.Rank.ToString();
		
		TPressHeadShowRole lHeadShow = m_FriendPic.GetComponent<TPressHeadShowRole>();
		if( lHeadShow != null ){
			lHeadShow.OfflineFriendInitial(m_FriendData);
		}

		// FriendType 1 is shown as adventurer and 2 as friend; any other value leaves the type
		// label, point text and tag background as the prefab had them.
		if( m_FriendData.FriendType == 1 )
		{
			m_FriendType.text = TLocalizationSystem.Instance.GetText( TGlobalEnum.FRIEND_TYPE.ADVENTURER.ToString() );
			m_FP.text = TFormula.GetFriendPoint(TGlobalEnum.FRIEND_TYPE.ADVENTURER).ToString() + "pt";
			m_FriendTypeBG.spriteName = "btn_tag_off";
		}
		else if( m_FriendData.FriendType == 2 )
		{
			m_FriendType.text = TLocalizationSystem.Instance.GetText( TGlobalEnum.FRIEND_TYPE.FRIEND.ToString() );
			m_FP.text = TFormula.GetFriendPoint(TGlobalEnum.FRIEND_TYPE.FRIEND).ToString() + "pt";
			m_FriendTypeBG.spriteName = "btn_tag_on";
		}


		TRoleDataCenter.TRoleData lRoleData;
		// If the role ID is not found, cooldown, stats, frame and picture keep their prefab
		// values, but the level label is still written below.
		lRoleData = TRoleDataCenter.Instance.GetData( m_FriendData.RoleID);
		if( lRoleData != null ){
			m_CD.text = lRoleData.ActionRound.ToString() ;
			m_Symbol1.spriteName = TTools.NumberToSymbolBoard(lRoleData.Rune1);

			// HP and attack pass the base value, the max value, the level range 1 to MaxLV and the
			// friend's role level to TFormula.LinearInterpolation, and the result is floored to a
			// whole number for display.
			m_HP.text = Mathf.FloorToInt(TFormula.LinearInterpolation( (float)lRoleData.HP, (float)lRoleData.MaxHp, 1f, (float)lRoleData.MaxLV, (float)m_FriendData.RoleLV )).ToString();
			m_Atk.text = Mathf.FloorToInt(TFormula.LinearInterpolation( (float)lRoleData.BasicATK, (float)lRoleData.BasicMaxATK,1f, (float)lRoleData.MaxLV, (float)m_FriendData.RoleLV )).ToString();
			m_FriendHeadFrame.spriteName = TTools.AttributeToFrameSpriteName( lRoleData.Property1 );
			
			

			// The head atlas is picked by role rarity; when none is returned the current atlas is
			// kept, but the sprite name is still set from DataID.
			UIAtlas lHeadAtlas = TGameInitial.GetHeadAtlas(lRoleData.Rare);
			if ( lHeadAtlas != null )
			{
				m_FriendPic.atlas = lHeadAtlas;
			}
			m_FriendPic.spriteName = lRoleData.DataID;
			
			// Resets the size so heads from different atlases appear at the same size.
			m_FriendPic.width = TGlobal.s_HeadPicWidth;
			m_FriendPic.height = TGlobal.s_HeadPicHeight;
		}

		// The offline entry writes "Lv n" directly, while the online entry uses TTools.LevelLabel.
		m_Level.text = "Lv " + m_FriendData.RoleLV.ToString();
	}

	/// <summary>
	/// Initial線上好友資料(mongodb)
	/// </summary>
	public void Initial(TBattleFriend iFriendData){
		m_BattleFriendData = iFriendData;
		m_FriendName.text = m_BattleFriendData.m_PlayerName;
		m_Rank.text = m_BattleFriendData.m_Rank.ToString();

		// In every tutorial state other than FINISH, dragging on this entry no longer scrolls the
		// list.
		if( TPlayer.Instance.PlayerData.m_ToturialType != TGlobalEnum.TUTORIAL_TYPE.FINISH ){
			UIDragScrollView lDragView = m_Source.GetComponent<UIDragScrollView>();
			lDragView.enabled = false;
		}

		TPressHeadShowRole lHeadShow = m_FriendPic.GetComponent<TPressHeadShowRole>();
		if( lHeadShow != null ){
			lHeadShow.OnlineFriendInitial(m_BattleFriendData);
		}

		// Same type mapping as the offline overload: 1 is adventurer, 2 is friend, other values
		// change nothing.
		if( m_BattleFriendData.m_FriendType == 1 )
		{
			m_FriendType.text = TLocalizationSystem.Instance.GetText( TGlobalEnum.FRIEND_TYPE.ADVENTURER.ToString() );
			m_FP.text = TFormula.GetFriendPoint(TGlobalEnum.FRIEND_TYPE.ADVENTURER).ToString() + "pt";
			m_FriendTypeBG.spriteName = "btn_tag_off";
		}
		else if( m_BattleFriendData.m_FriendType == 2 )
		{
			m_FriendType.text = TLocalizationSystem.Instance.GetText( TGlobalEnum.FRIEND_TYPE.FRIEND.ToString() );
			m_FP.text = TFormula.GetFriendPoint(TGlobalEnum.FRIEND_TYPE.FRIEND).ToString() + "pt";
			m_FriendTypeBG.spriteName = "btn_tag_on";
		}


		TRoleDataCenter.TRoleData lRoleData;
		lRoleData = TRoleDataCenter.Instance.GetData( m_BattleFriendData.m_OfferRoleID);
		if( lRoleData != null ){
			m_CD.text = lRoleData.ActionRound.ToString() ;
			m_Symbol1.spriteName = TTools.NumberToSymbolBoard(lRoleData.Rune1);

			m_HP.text = Mathf.FloorToInt(TFormula.LinearInterpolation( (float)lRoleData.HP, (float)lRoleData.MaxHp, 1f, (float)lRoleData.MaxLV, (float)m_BattleFriendData.m_OfferRoleLV )).ToString();
			m_Atk.text = Mathf.FloorToInt(TFormula.LinearInterpolation( (float)lRoleData.BasicATK, (float)lRoleData.BasicMaxATK,1f, (float)lRoleData.MaxLV, (float)m_BattleFriendData.m_OfferRoleLV )).ToString();
			m_FriendHeadFrame.spriteName = TTools.AttributeToFrameSpriteName( lRoleData.Property1 );
			
			


			UIAtlas lHeadAtlas = TGameInitial.GetHeadAtlas(lRoleData.Rare);
			if ( lHeadAtlas != null )
			{
				m_FriendPic.atlas = lHeadAtlas;
			}
			m_FriendPic.spriteName = lRoleData.DataID;
			
			m_FriendPic.width = TGlobal.s_HeadPicWidth;
			m_FriendPic.height = TGlobal.s_HeadPicHeight;
		}
		else
		{
			// An unknown offered role hides the cooldown, rune, attack and picture and puts an
			// error text in the HP label.
			m_CD.gameObject.SetActive(false);
			m_Symbol1.gameObject.SetActive(false);
			m_HP.text = "Data Error!!!";
			m_Atk.gameObject.SetActive(false);
			m_FriendPic.gameObject.SetActive(false);
		}

		// lRoleData may be null here when the role lookup failed.
		m_Level.text = TTools.LevelLabel(m_BattleFriendData.m_OfferRoleLV, lRoleData, null);
	}


	void OnClick()
	{
		TAudioManager.Instance.PlaySound(TGlobalEnum.SE_TYPE.SE01003.ToString(), 1);
	    // A new TBattleFriend is built and filled field by field, so the global selection is its
	    // own object rather than this entry's record.
	    TGlobal.s_SelectBattleFriend = new TBattleFriend();
		TGlobal.s_SelectBattleFriend.m_PlayerName = m_BattleFriendData.m_PlayerName;
		TGlobal.s_SelectBattleFriend.m_PlayerID = m_BattleFriendData.m_PlayerID;
		TGlobal.s_SelectBattleFriend.m_Rank = m_BattleFriendData.m_Rank;
		TGlobal.s_SelectBattleFriend.m_OfferRoleID = m_BattleFriendData.m_OfferRoleID;
		TGlobal.s_SelectBattleFriend.m_OfferRoleLV = m_BattleFriendData.m_OfferRoleLV;
		TGlobal.s_SelectBattleFriend.m_FriendType = m_BattleFriendData.m_FriendType;
		TGlobal.s_SelectBattleFriend.m_SkillLevel = m_BattleFriendData.m_SkillLevel;
		TGlobal.s_SelectBattleFriend.m_Passive1Get = m_BattleFriendData.m_Passive1Get;
		TGlobal.s_SelectBattleFriend.m_Passive2Get = m_BattleFriendData.m_Passive2Get;

		// During TUTORIAL_2 the tutorial step is advanced first and runs ToBattleCheck as its
		// callback; in every other state the battle check opens at once.
		if( TPlayer.Instance.PlayerData.m_ToturialType == TGlobalEnum.TUTORIAL_TYPE.TUTORIAL_2 )
		{
			TTutorial2.Instance.Next(ToBattleCheck);
		}
		else
		{
			ToBattleCheck();
		}

	}
	

	/// <summary>
	/// Sends the player to the battle confirmation of the UI that owns the current mode. A mode
	/// other than NORMAL, HARD, ACTIVITY, ROLE or COMPETE does nothing.
	/// </summary>
	protected void ToBattleCheck(){
		
		// NORMAL and HARD battles switch the adventure UI to its battle check status, while
		// ACTIVITY, ROLE and COMPETE hand off to their own UI singletons.
		if( TGlobal.s_BattleType == TGlobalEnum.BATTLE_TYPE.NORMAL || TGlobal.s_BattleType == TGlobalEnum.BATTLE_TYPE.HARD ){
			TAdventureUI.Instance.ChangeStatus(TAdventureUI.STATUS_TYPE.BATTLECHECK);
		}
		else if( TGlobal.s_BattleType == TGlobalEnum.BATTLE_TYPE.ACTIVITY || 
		         TGlobal.s_BattleType == TGlobalEnum.BATTLE_TYPE.ROLE )
		{
			TEventUI.Instance.ToBattleCheck();
		}
		else if (TGlobal.s_BattleType == TGlobalEnum.BATTLE_TYPE.COMPETE)
		{
			TCompeteUI.Instance.ToBattleCheck();
		}
		
	}

}
