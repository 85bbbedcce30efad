/*
 * Fills one reward slot from a type, a parameter string and a count. Types 2 and 3 show a role's
 * head and frame and attach a press handler for that role. Types 1 and 4 show an icon chosen from
 * the numeric parameter, and any other type hides the slot. OtherOpen and RoleOpen switch between
 * the icon layout and the head-plus-frame layout, and the count background is widened to fit long
 * counts.
 */
using UnityEngine;

public class TLeaderboardRewardInfo : MonoBehaviour 
{
	public UISprite				m_Icon;
	public GameObject			m_RoleObject;
	public UISprite				m_Head;
	public UISprite				m_Frame;
	public UISprite				m_CountBG1;
	public UILabel				m_Num;
	protected TRoleDataCenter.TRoleData	m_RoleData;
	protected int						m_SkillLevel;
	
	protected float				BG2_POS_X		= 20f;
	
	public void Initial(int ieType,string iReParam,int iCount)
	{
		gameObject.SetActive(true);
		
		m_SkillLevel = 0;
		
			
		int intParam					= 0;
		string stringParam				= string.Empty;
		
		// A numeric parameter fills intParam and leaves stringParam empty, while a non-numeric one
		// is kept as a role id. So a role type with a numeric parameter returns early with the
		// slot active but its layout unchanged.
		if(!int.TryParse(iReParam,out intParam))
		{
			stringParam					= iReParam;
		}
		
		if(ieType == 2)//Role
		{
			if(string.IsNullOrEmpty(stringParam))
			{
				return;
			}
			
			m_RoleData		= TRoleDataCenter.Instance.GetData(stringParam);
			
			if(m_RoleData == null)
			{
				return;
			}
			
			TPressHeadShowRole	pressHeadShowRole	= gameObject.AddComponent<TPressHeadShowRole>();
			if(pressHeadShowRole != null)
			{
				pressHeadShowRole.RoleInitial(m_RoleData,TPressHeadShowRole.STATUS_TYPE.ROLE,1,1,false,false);
			}
			
			RoleOpen();
			
			UIAtlas headerAtlas	= TGameInitial.GetHeadAtlas(m_RoleData.Rare);
			if(headerAtlas != null)
			{
				m_Head.atlas	= headerAtlas;
			}
			
			m_Head.spriteName	= m_RoleData.DataID;
			m_Frame.spriteName	= TTools.AttributeToFrameSpriteName(m_RoleData.Property1);
			
			m_Num.text			= iCount.ToString();
		}
		else if(ieType == 3)
		{
			// For type 3 the count is the role's skill level, so the count label and its
			// background are hidden instead of showing a number.
			if(string.IsNullOrEmpty(stringParam))
			{
				return;
			}
			
			m_RoleData		= TRoleDataCenter.Instance.GetData(stringParam);
			
			if(m_RoleData == null)
			{
				return;
			}
			
			TPressHeadShowRole	pressHeadShowRole	= gameObject.AddComponent<TPressHeadShowRole>();
			if(pressHeadShowRole != null)
			{
				// m_SkillLevel is set from iCount before the role press info is initialised.
				m_SkillLevel = iCount;
				pressHeadShowRole.RoleInitial(m_RoleData,TPressHeadShowRole.STATUS_TYPE.ROLE,m_SkillLevel,1,false,false);
			}
			
			RoleOpen();
			
			m_SkillLevel = iCount;
			
			UIAtlas headerAtlas	= TGameInitial.GetHeadAtlas(m_RoleData.Rare);
			if(headerAtlas != null)
			{
				m_Head.atlas	= headerAtlas;
			}
			
			m_Head.spriteName	= m_RoleData.DataID;
			m_Frame.spriteName	= TTools.AttributeToFrameSpriteName(m_RoleData.Property1);
			m_Num.cachedGameObject.SetActive(false);
			m_CountBG1.cachedGameObject.SetActive(false);
		}
		else if(ieType == 1)
		{
			OtherOpen();
			
			// Parameters 1 to 3 map to reward icons 1 to 3; other values keep the previous sprite.
			if(intParam == 1)
			{
				m_Icon.spriteName	= TTools.RewardIconSpriteName(1);
			}
			else if(intParam == 2)
			{
				m_Icon.spriteName	= TTools.RewardIconSpriteName(2);
			}
			else if(intParam == 3)
			{
				m_Icon.spriteName	= TTools.RewardIconSpriteName(3);
			}
			
			m_Icon.MakePixelPerfect();
			m_Num.text	= iCount.ToString();
		}
		else if(ieType == 4)
		{
			OtherOpen();
			
			// Here parameters 1 to 3 map to icons 5 to 7.
			if(intParam == 1)
			{
				m_Icon.spriteName	= TTools.RewardIconSpriteName(5);
			}
			else if(intParam == 2)
			{
				m_Icon.spriteName	= TTools.RewardIconSpriteName(6);
			}
			else if(intParam == 3)
			{
				m_Icon.spriteName	= TTools.RewardIconSpriteName(7);
			}
			
			m_Icon.MakePixelPerfect();
			m_Num.text	= iCount.ToString();
		}
		else
		{
			gameObject.SetActive(false);
		}
		
		// Counts of three or more characters widen the background to the label width plus 10:
		// "150" gets that, while "99" gets the fixed 40. The early returns above skip this step.
		if(m_Num.text.Length > 2)
		{
			m_CountBG1.width	= m_Num.width + 10;
		}
		else
		{
			m_CountBG1.width	= 40;
		}
			
	}
	
	protected void OtherOpen()
	{
		m_Icon.cachedGameObject.SetActive(true);
		m_Frame.cachedGameObject.SetActive(false);
		m_Head.cachedGameObject.SetActive(false);
	}
	
	protected void RoleOpen()
	{
		m_Icon.cachedGameObject.SetActive(false);
		m_Frame.cachedGameObject.SetActive(true);
		m_Head.cachedGameObject.SetActive(true);
	}
}
