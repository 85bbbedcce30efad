/*
 * Fills one leaderboard row. Initial shows an entry from the ranking list, PlayerInitial shows the
 * local player's own data, and both pass the rank number to LearderbaoarNo to choose the rank
 * badge. The background uses the blue sprite from m_Common2 for the local player's row and the
 * plain sprite from m_MainMenu otherwise.
 */
using UnityEngine;

public class TLeaderboardItemInfo : MonoBehaviour 
{
	public UISprite			m_Head;
	public UISprite			m_Frame;
	public UILabel			m_PlayerName;
	public UILabel			m_NO;
	public UISprite			m_NoPic;
	public UILabel			m_Leval;
	public UILabel			m_Rank;
	public UILabel			m_Point;
	public UISprite			m_BG;
	public UIAtlas			m_MainMenu;
	public UIAtlas			m_Common2;
	public string[]			m_SpriteName;
	public UILabel			m_PlayerID;
	public GameObject		m_NotInTips;
	public int				m_PlayerNo;
	
	protected int			m_RoleLevel;
	
	public void Initial(TPlayerData.TLaederboardData iLeaderboardData)
	{
		gameObject.SetActive(true);
		
		// The row is highlighted by comparing its player ID with the local player's.
		if(iLeaderboardData.m_PlayerID == TPlayer.Instance.PlayerData.m_PlayerID)
		{
			m_BG.atlas		= m_Common2;
			m_BG.spriteName	= "Adventure_FriendList_blue";
		}
		else
		{
			m_BG.atlas		= m_MainMenu;
			m_BG.spriteName	= "Adventure_FriendList";
		}
		
		TRoleDataCenter.TRoleData roleNameXMLData = TRoleDataCenter.Instance.GetData(iLeaderboardData.m_OfferRoleID);
		// When the role record is missing, head and frame keep their previous sprites, and
		// LevelLabel still receives the null record.
		if(roleNameXMLData != null)
		{
			UIAtlas headerAtlas = TGameInitial.GetHeadAtlas(roleNameXMLData.Rare);
			if(headerAtlas != null)
			{
				m_Head.atlas 		= headerAtlas;
			}
			m_Head.spriteName 	= roleNameXMLData.DataID;
			m_Frame.spriteName  = TTools.AttributeToFrameSpriteName(roleNameXMLData.Property1);
		}
		
		m_PlayerID.text		= TCoreTools.StringToDotString(iLeaderboardData.m_PlayerID,3,". ");
		m_PlayerName.text	= iLeaderboardData.m_PlayerName;
		m_Leval.text		= TTools.LevelLabel(iLeaderboardData.m_Level,roleNameXMLData);
		m_Rank.text			= iLeaderboardData.m_Rank.ToString();
		m_Point.text		= iLeaderboardData.m_TotalPoint.ToString();
		LearderbaoarNo(iLeaderboardData.m_NO);
		// The rank number is stored as given, including values that LearderbaoarNo does not
		// display.
		m_PlayerNo			= iLeaderboardData.m_NO;
	}
	
	public void PlayerInitial(bool iIsHaveNO)
	{
		// Without leaderboard point data, the row is left untouched and its active state
		// unchanged.
		if(TPlayer.Instance.PlayerData.m_LeaderboardPointData == null)
		{
			return;
		}
		gameObject.SetActive(true);
		
		m_BG.atlas						= m_Common2;
		m_BG.spriteName					= "Adventure_FriendList_blue";
		
		m_NotInTips.SetActive(false);
		
		TRoleDataCenter.TRoleData  	  roleNameXMLData 	= TRoleDataCenter.Instance.GetData(TPlayer.Instance.PlayerData.m_OfferRoleData.DataID);
		if(roleNameXMLData != null)
		{
			UIAtlas headerAtlas = TGameInitial.GetHeadAtlas(roleNameXMLData.Rare);
			if(headerAtlas != null)
			{
				m_Head.atlas 		= headerAtlas;
			}
			m_Head.spriteName 	= roleNameXMLData.DataID;
			m_Frame.spriteName  = TTools.AttributeToFrameSpriteName(roleNameXMLData.Property1);
		}

		m_PlayerID.text					= TCoreTools.StringToDotString(TPlayer.Instance.PlayerData.m_PlayerID,3,". ");
		m_PlayerName.text				= TPlayer.Instance.PlayerData.m_PlayerName;
		m_Leval.text					= TTools.LevelLabel(TPlayer.Instance.PlayerData.m_OfferRoleMember.m_Level,TPlayer.Instance.PlayerData.m_OfferRoleData);
		m_Rank.text						= TPlayer.Instance.PlayerData.m_Rank.ToString();
		m_Point.text					= TPlayer.Instance.PlayerData.m_LeaderboardPointData.m_TotalPoint.ToString();
		m_PlayerNo						= TPlayer.Instance.PlayerData.m_LeaderboardPointData.m_NO;
		
		// The badge is hidden and the not-in-ranking tip shown when the caller passes false or
		// when the rank number is 0. LearderbaoarNo(0) changes nothing, so the badge is hidden
		// here instead.
		if(iIsHaveNO)
		{
			LearderbaoarNo(TPlayer.Instance.PlayerData.m_LeaderboardPointData.m_NO);
			if(TPlayer.Instance.PlayerData.m_LeaderboardPointData.m_NO == 0)
			{
				m_NoPic.cachedGameObject.SetActive(false);
				m_NotInTips.SetActive(true);
			}	
		}
		else
		{
			m_NoPic.cachedGameObject.SetActive(false);
			m_NotInTips.SetActive(true);
		}
	}
	
	public void LearderbaoarNo(int iNo)
	{
		// Ranks 1 to 3 use badge sprites 0 to 2 with no number. Ranks 4 to 10 use sprite 3 and
		// ranks from 11 up use sprite 4, both with the number shown. Rank 0 or below leaves badge
		// and label as they were, and m_SpriteName needs five entries.
		if(iNo == 1)
		{
			m_NoPic.spriteName			= m_SpriteName[0];
			m_NO.cachedGameObject.SetActive(false);
		}
		else if(iNo == 2)
		{
			m_NoPic.spriteName			= m_SpriteName[1];
			m_NO.cachedGameObject.SetActive(false);
		}
		else if(iNo == 3)
		{
			m_NoPic.spriteName			= m_SpriteName[2];
			m_NO.cachedGameObject.SetActive(false);
		}
		else if(iNo > 3 && iNo <= 10)
		{
			m_NO.cachedGameObject.SetActive(true);
			m_NO.text					= iNo.ToString();						
			m_NoPic.spriteName			= m_SpriteName[3];
		}
		else if(iNo > 10)
		{
			
			m_NO.cachedGameObject.SetActive(true);
			m_NO.text					= iNo.ToString();
			m_NoPic.spriteName			= m_SpriteName[4];
		}
	}
}
