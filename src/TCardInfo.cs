/*
 * Shows one owned monster as a card tile and opens its detail view after a long press. Initial
 * copies level, favourite mark, frame, head sprite, status badge, action round and rune symbol
 * from the member. Update only runs while the component is enabled. Once the press has lasted
 * TGlobal.s_PRESS_TIME since m_Timer, it loads the RoleInfo prefab, and the LoadFinish callback
 * attaches and fills that prefab.
 */
using UnityEngine;
using Holoville.HOTween;
using Holoville.HOTween.Plugins;

public class TCardInfo : MonoBehaviour
{
	protected const float PRESS_TIME = 1.0f;
	public UIWidget m_Group;
	public UILabel m_Level;
	public UILabel m_Status;
	public UISprite m_Head;
	public UISprite m_Favorite;
	public UISprite m_Frame;
	public UIButton m_Button;

	public UIScrollView m_ScrollView;

	public GameObject m_SelectGroup;
	public UILabel m_SelectNumber;
	public GameObject m_Mask;
	public UILabel m_CDLabel;
	public UISprite m_Symbol1;

	protected TPlayerData.TMember m_PlayerMember;
	protected TRoleDataCenter.TRoleData m_RoleData;
	protected bool m_IsPress = false;
	protected float m_Timer;
	
	void Awake()
	{
		// Update starts switched off; Update and OnDrag both switch it off again, so it only runs
		// while something has enabled the component.
		enabled = false;
        m_Group.hideIfOffScreen = true;
	}
	
	void Update()
	{
		if(m_IsPress)
		{
			if(Time.time - m_Timer >= TGlobal.s_PRESS_TIME)
			{
				TPrefabLoader.LoadPrefabWithInstance("UI/RoleInfo", string.Empty, LoadFinish, "Load Prefab", true);
				TAudioManager.Instance.PlaySound(TGlobalEnum.SE_TYPE.SE01003.ToString(), 1);
				m_IsPress = false;
				enabled = false;
			}
		}
	}
	
	void OnEnable()
	{
		// When this card's member is the one currently shown by TRoleInfoUI, the tile is refilled
		// from that member's current data.
		if(TRoleInfoUI.s_ShowRoleMember != null && TRoleInfoUI.s_ShowRoleMember == m_PlayerMember){
			Initial(m_PlayerMember);
		}
	}
	
	public TPlayerData.TMember Member
	{
		get { return m_PlayerMember; }
	}
	
	public TRoleDataCenter.TRoleData RoleData
	{
		get { return m_RoleData; }
	}
	
	public void Initial(TPlayerData.TMember iMonster)
	{
		UIAtlas _Atlas;
		// A null member, or one without role data, returns early and leaves whatever the card
		// showed before.
		if (iMonster == null)
		{
			return;
		}
		m_RoleData = iMonster.RoleData;
		if (m_RoleData == null)
		{
			return;
		}
		m_PlayerMember = iMonster;
		if (m_Level != null)
		{
			m_Level.text = TTools.LevelLabel(m_PlayerMember.m_Level, m_RoleData, iMonster);
		}
		if(m_Favorite!=null){
			if(TCoreTools.Has<TPlayerData.STATUS_TYPE>(m_PlayerMember.e_Status, TPlayerData.STATUS_TYPE.FAVORITE)){
				m_Favorite.gameObject.SetActive(true);
			}else{
				m_Favorite.gameObject.SetActive(false);
			}
		}
		if(m_Frame != null){
			m_Frame.spriteName = TTools.AttributeToCardReviweSpriteName(m_RoleData.Property1);
			m_Frame.MakePixelPerfect();
		}
		if(m_Head != null){
			_Atlas = TGameInitial.GetHeadAtlas(m_RoleData.Rare);
			if(_Atlas != null){
				m_Head.atlas = _Atlas;
			}
			m_Head.spriteName = m_RoleData.DataID;
			m_Head.width = TGlobal.s_HeadPicWidth;
			m_Head.height = TGlobal.s_HeadPicHeight;
		}
		if(m_Status != null)
		{
			// Badge precedence: LEADER or USED shows FIGHT; otherwise a PlayerPrefs value of 1
			// under "RoleSN" plus the serial number shows NEW; otherwise the badge is hidden.
			if(TCoreTools.Has <TPlayerData.STATUS_TYPE>(m_PlayerMember.e_Status, TPlayerData.STATUS_TYPE.LEADER) ||
			   TCoreTools.Has <TPlayerData.STATUS_TYPE>(m_PlayerMember.e_Status, TPlayerData.STATUS_TYPE.USED))
			{	
				m_Status.gameObject.SetActive(true);
				m_Status.text = "FIGHT";
				m_Status.gradientBottom = Color.cyan;
			}else{
				if(PlayerPrefs.GetInt("RoleSN" + m_PlayerMember.m_SerialNumber.ToString(), 0) == 1)
				{
					m_Status.gameObject.SetActive(true);
					m_Status.text = "NEW";
					m_Status.gradientBottom = Color.yellow;
				}else{
					m_Status.gameObject.SetActive(false);
				}
			}
		}
		m_CDLabel.text = m_RoleData.ActionRound.ToString();
		m_Symbol1.spriteName = TTools.NumberToSymbolBoard(m_RoleData.Rune1);
		
		m_SelectGroup.SetActive(false);
		m_Mask.SetActive(false);
	}
	
	void OnDrag(Vector2 delta)
	{
		// A drag cancels a pending long press.
		m_IsPress = false;
		enabled = false;
	}
	
	protected void LoadFinish(GameObject iObj)
	{
		// The loaded object is kept only if it carries TRoleInfoUI. It is then parented to the
		// game UI root and given the card's local position plus the head sprite's panel position.
		if(iObj == null)
		{
			return;
		}
		TRoleInfoUI _Info = iObj.GetComponent<TRoleInfoUI>();
		if(_Info != null)
		{
			TCoreTools.AddChild(TSystem.Instance.GameUISystem.transform, iObj.transform);
			_Info.Initial(m_PlayerMember, transform.localPosition + m_Head.panel.transform.localPosition);
		}else{
			Destroy(iObj);
		}
	}
}
