/*
 * One reward slot on the point exchange board. Initial stores the exchange record and index, and
 * ChangeIcon shows either a role head or a reward icon with its count and price, and sets e_Type
 * to the matching mail reward kind. OnClick registers the slot with TPointActivity, then warns
 * when points fall short or opens the exchange mask when the reward kind can be used. GetOpen and
 * GetClose turn the collider and the taken mark off or on.
 */
using UnityEngine;

public class TPointActivityRewardInfo : MonoBehaviour
{
	public GameObject m_MoneyObject;
	public UISprite m_Icon;
	public UILabel m_MoneyCount;

	public GameObject m_RoleObject;
	public UISprite m_Frame;
	public UISprite m_Head;
	public UILabel m_RoleNum;

	public UILabel m_Point;
	public UISprite m_Get;

	protected int m_Index = 0;
	public TRankExchangeDataCenter.TRankExchangeData m_RankData;
	public TRoleDataCenter.TRoleData m_RoleData = null;

	public TGlobalEnum.SYSMAIL_TYPE e_Type;
	public TGlobalEnum.EXCHANGE_TYPE e_ExchangeType;

	public void Initial(TRankExchangeDataCenter.TRankExchangeData iData, int iIndex)
	{
		if(null == iData)
			return;

		m_RankData = iData;
		m_Index = iIndex;
		ChangeIcon();
	}

	protected void RoleOpen()
	{
		m_MoneyObject.SetActive(false);
		m_RoleObject.SetActive(true);
		
		// For role rewards, ExchaParameter1 holds the role's data ID.
		m_RoleData = TRoleDataCenter.Instance.GetData(m_RankData.ExchaParameter1);
		UIAtlas iAtlas = TGameInitial.GetHeadAtlas(m_RoleData.Rare);
		if(iAtlas != null)
			m_Head.atlas = iAtlas;
		m_Head.spriteName = m_RoleData.DataID;
		m_Frame.spriteName = TTools.AttributeToFrameSpriteName(m_RoleData.Property1);
	}

	protected void OtherOpen()
	{
		m_MoneyObject.SetActive(true);
		m_RoleObject.SetActive(false);
	}

	public void ChangeIcon()
	{
		// ExchaType 2 shows a role with a count from ExchaParameter2, and 3 shows a role without a
		// count. Types 1 and 4 parse ExchaParameter1 as a number that picks the icon; if it fails
		// to parse, the slot's views stay as they were.
		if(m_RankData.ExchaType == 2)
		{
			RoleOpen();
			
			m_RoleNum.cachedGameObject.SetActive(true);
			m_RoleNum.text = m_RankData.ExchaParameter2.ToString();
			e_Type = TGlobalEnum.SYSMAIL_TYPE.ROLE;
		}
		else if( m_RankData.ExchaType == 3 )
		{
			RoleOpen();
			
			m_RoleNum.cachedGameObject.SetActive(false);
			e_Type = TGlobalEnum.SYSMAIL_TYPE.ROLE;
		}
		else if(m_RankData.ExchaType == 1)
		{
			int iInt = 0;
			if(int.TryParse(m_RankData.ExchaParameter1, out iInt))
			{
				OtherOpen();
				
				// Sub-types 1, 2 and 3 map to reward icons 1 to 3 for gem, coin and friend.
				if(iInt == 1)
				{					
					m_Icon.spriteName = TTools.RewardIconSpriteName(1);
					e_Type = TGlobalEnum.SYSMAIL_TYPE.GEM;
				}
				else if(iInt == 2)
				{
					m_Icon.spriteName = TTools.RewardIconSpriteName(2);
					e_Type = TGlobalEnum.SYSMAIL_TYPE.COIN;
				}
				else if(iInt == 3)
				{
					e_Type = TGlobalEnum.SYSMAIL_TYPE.FRIEND;
					m_Icon.spriteName = TTools.RewardIconSpriteName(3);
				}
				m_Icon.MakePixelPerfect();
				m_MoneyCount.text = "X" + m_RankData.ExchaParameter2.ToString();
			}
		}
		else if(m_RankData.ExchaType == 4)
		{
			int iInt = 0;
			if(int.TryParse(m_RankData.ExchaParameter1, out iInt))
			{
				OtherOpen();
				// Sub-types 1 to 3 map to reward icons 5 to 7 for backpack limit, friend limit and
				// energy.
				if( 1 == iInt )
				{
					e_Type = TGlobalEnum.SYSMAIL_TYPE.EXTEND_BACKBAG_LIMIT;
					m_Icon.spriteName = TTools.RewardIconSpriteName(5);
				}
				else if( 2 == iInt )
				{
					e_Type = TGlobalEnum.SYSMAIL_TYPE.EXTEND_FRIEND_LIMIT;
					m_Icon.spriteName = TTools.RewardIconSpriteName(6);
				}
				else if( 3 == iInt )
				{
					e_Type = TGlobalEnum.SYSMAIL_TYPE.RECOVER_ENERGY;
					m_Icon.spriteName = TTools.RewardIconSpriteName(7);
				}
				m_Icon.MakePixelPerfect();
				m_MoneyCount.text = "X" + m_RankData.ExchaParameter2.ToString();
			}
		}

		// The price is shown for every type, including types that matched no branch.
		m_Point.text = m_RankData.Price.ToString();
		
	}

	void OnClick()
	{
		TPointActivity.Instance.GetClickObject(m_Index);
		TAudioManager.Instance.PlaySound(TGlobalEnum.SE_TYPE.SE01003.ToString(), 1);

		// Compares m_UsePoint with the price of the slot just stored by GetClickObject.
		if(TPlayer.Instance.PlayerData.m_LeaderboardPointData.m_UsePoint < TPointActivity.s_ExchangeData.m_RankData.Price)
		{
			// dialog point not enough
			TMaskUI.Instance.EnableWarningUI(TLocalizationSystem.Instance.GetText("RANK_EXCHANGE"),
			                                 TLocalizationSystem.Instance.GetText("RANK_POINT_NOT_ENOUGH"),
			                                 TLocalizationSystem.Instance.GetText("CHECK_BUTTON"),
			                                 TWarningUIButton.BUTTON_TYPE.NONE,
			                                 string.Empty,
			                                 TWarningUIButton.BUTTON_TYPE.CANCEL );
		}
		else
		{
			// When the reward kind cannot be used, the click ends without any message.
			if(!TPlayer.Instance.IsRewardCanUse(e_Type))
			{
				return;
			}
			TMaskUI.Instance.EnableMaskUI(TMaskUI.MASK_TYPE.RANK_EXCHANGE, false);
		}
	}

	public void GetOpen()
	{
		// A taken slot stops receiving clicks and shows its mark; GetClose reverses both.
		GetComponent<BoxCollider>().enabled = false;
		m_Get.cachedGameObject.SetActive(true);
	}

	public void GetClose()
	{
		GetComponent<BoxCollider>().enabled = true;
		m_Get.cachedGameObject.SetActive(false);
	}
}
