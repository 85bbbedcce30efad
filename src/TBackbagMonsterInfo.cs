/*
 * Drives one backpack cell for a single member. Initial fills the level, head, frame, favourite
 * mark and status label from the member and its role data, and the ChangeTo methods set the mask
 * and button for the current bag mode. A press held past the global press time loads a role info
 * prefab. A click either follows the current tutorial step or hands the cell to the backbag UI for
 * viewing, selling or selection, then shows the returned selection number.
 */
using UnityEngine;
using System;

public class TBackbagMonsterInfo : MonoBehaviour
{
	protected const float PRESS_TIME = 1;
	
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
	public GameObject m_DataRoot;

	/// <summary>
	/// Set only by Initial, after both the member and its role data are non-null; the ChangeTo
	/// methods do nothing while it is null.
	/// </summary>
	protected TPlayerData.TMember m_PlayerMember;
	protected TRoleDataCenter.TRoleData m_RoleData;
	
	public TPlayerData.TMember Member
	{
		get
		{
			return m_PlayerMember;
		}
	}

	public TRoleDataCenter.TRoleData RoleData
	{
		get
		{
			return m_RoleData;
		}
	}

	/// <summary>
	/// Long-press state. OnPress sets the flag and start time, and OnClick and OnDrag clear it, so
	/// a tap or drag before the threshold cancels the pending load.
	/// </summary>
	protected bool m_IsPress;
	protected float m_Timer;
	
	// Use this for initialization
	void Awake()
	{
		
	}
	
	// Update is called once per frame
	void Update()
	{
		if (m_IsPress == true)
		{
			// The flag is cleared right after the load starts, so one press opens the prefab once;
			// LoadFinish receives the instance.
			if (Time.time - m_Timer >= TGlobal.s_PRESS_TIME)
			{
				TPrefabLoader.LoadPrefabWithInstance("UI/RoleInfo", string.Empty, LoadFinish, "Load Prefab");
				TAudioManager.Instance.PlaySound(TGlobalEnum.SE_TYPE.SE01003.ToString(), 1);

				m_IsPress = false;
			}
		}

		// Each frame the status label copies a shared fade value, so every cell shows the same
		// status alpha.
		m_Status.alpha = TBackbagUI.Instance.m_RoleStatusFadeValue;
	}

	void OnEnable()
	{
	}

	public void Initial(TPlayerData.TMember iMonster)
	{
		// A null member or null role data returns early and leaves the cell showing its previous
		// contents.
		if (iMonster == null)
			return;

		m_RoleData = iMonster.RoleData;
		if (m_RoleData == null)
		{
			return;
		}
		
		// During the tutorial, dragging from this cell is switched off.
		if (TPlayer.Instance.PlayerData.m_ToturialType != TGlobalEnum.TUTORIAL_TYPE.FINISH)
		{
			UIDragScrollView tUIDragScrollView = m_Group.GetComponent<UIDragScrollView>();
			tUIDragScrollView.enabled = false;
		}
		
		m_PlayerMember = iMonster;
		
		if (m_Level != null)
		{
			m_Level.text = TTools.LevelLabel(m_PlayerMember.m_Level, m_RoleData, iMonster);
		}
		
		if (m_Favorite != null)
		{
			if (TCoreTools.Has(m_PlayerMember.e_Status, TPlayerData.STATUS_TYPE.FAVORITE) == true)
			{
				m_Favorite.gameObject.SetActive(true);
			}
			else
			{
				m_Favorite.gameObject.SetActive(false);
			}
		}

		if (m_Frame != null)
		{
			m_Frame.spriteName = TTools.AttributeToFrameSpriteNameLarge(m_RoleData.Property1);
			m_Frame.MakePixelPerfect();
		}

		if (m_Head != null)
		{
			UIAtlas tTempUIAtlas = TGameInitial.GetHeadAtlas(m_RoleData.Rare);

			if (tTempUIAtlas != null)
			{
				m_Head.atlas = tTempUIAtlas;
			}

			m_Head.spriteName = m_RoleData.DataID;

			m_Head.width = TGlobal.s_HeadPicWidth;
			m_Head.height = TGlobal.s_HeadPicHeight;
		}

		if (m_Status != null)
		{
			// FIGHT takes priority over NEW: a leader or used member shows FIGHT even when marked
			// new. NEW comes from the PlayerPrefs key "RoleSN" plus the serial number being set to
			// 1.
			if (TCoreTools.Has(m_PlayerMember.e_Status, TPlayerData.STATUS_TYPE.LEADER) == true ||
				TCoreTools.Has(m_PlayerMember.e_Status, TPlayerData.STATUS_TYPE.USED) == true)
			{
				m_Status.gameObject.SetActive(true);
				
				m_Status.text = "FIGHT";
				m_Status.gradientBottom = Color.cyan;
			}
			else if (PlayerPrefs.GetInt("RoleSN" + m_PlayerMember.m_SerialNumber.ToString(), 0) == 1)
			{
				m_Status.gameObject.SetActive(true);
				
				m_Status.text = "NEW";
				m_Status.gradientBottom = Color.yellow;
			}
			else
			{
				m_Status.gameObject.SetActive(false);
			}
		}

		m_CDLabel.text = m_RoleData.ActionRound.ToString();

		m_Symbol1.spriteName = TTools.NumberToSymbolBoard(m_RoleData.Rune1);

		// For the POWERUP bag type, the cell starts in the select state; otherwise the mask and
		// selection number are hidden.
		if (TSequenceAndFilter.se_Type != TSequenceAndFilter.BAGS_TYPE.POWERUP)
		{
			m_Mask.SetActive(false);
			m_SelectGroup.SetActive(false);
		}
		else
		{
			ChangeToSelect();
		}
	}

	public void ChangeToSell()
	{
		if (m_PlayerMember == null)
			return;

		// In sell mode, favourite, used or offered members are masked and cannot be clicked.
		if (TCoreTools.Has(m_PlayerMember.e_Status, TPlayerData.STATUS_TYPE.FAVORITE) == true ||
			TCoreTools.Has(m_PlayerMember.e_Status, TPlayerData.STATUS_TYPE.USED) == true ||
			TCoreTools.Has(m_PlayerMember.e_Status, TPlayerData.STATUS_TYPE.OFFER) == true)
		{
			m_Mask.SetActive(true);
			m_Button.isEnabled = false;
		}
		else
		{
			m_Mask.SetActive(false);
			m_Button.isEnabled = true;
		}
	}

	public void ChangeToSelect()
	{
		if (m_PlayerMember == null)
			return;

		// Same rule as selling, plus the member currently held in s_SelectMember, so that member
		// cannot pick itself.
		if (TCoreTools.Has(m_PlayerMember.e_Status, TPlayerData.STATUS_TYPE.FAVORITE) == true ||
			TCoreTools.Has(m_PlayerMember.e_Status, TPlayerData.STATUS_TYPE.USED) == true ||
			TCoreTools.Has(m_PlayerMember.e_Status, TPlayerData.STATUS_TYPE.OFFER) == true ||
			m_PlayerMember.m_SerialNumber == TBackbagUI.s_SelectMember.m_SerialNumber)
		{
			m_Mask.SetActive(true);
			m_Button.isEnabled = false;
		}
		else
		{
			m_Mask.SetActive(false);
			m_Button.isEnabled = true;
		}
	}
	
	public void ChangeToNormal()
	{
		if (m_PlayerMember == null)
			return;

		m_Mask.SetActive(false);
		m_Button.isEnabled = true;

		// Also hides the selection number and mask through Cancel.
		Cancel();
	}

	void OnPress(bool iIsPress)
	{
		// Long press is off until the tutorial finishes; a release does not clear the flag here.
		if (TPlayer.Instance.PlayerData.m_ToturialType != TGlobalEnum.TUTORIAL_TYPE.FINISH)
			return;
		
		if (iIsPress == true)
		{
			m_IsPress = true;
			m_Timer = Time.time;
		}
	}
	
	void OnClick()
	{
		m_IsPress = false;

		// In tutorial 2 only certain steps react. Step 16 ignores the click without a sound, step
		// 17 advances and then selects this cell through ResetSelect, and steps 9 and 30 open the
		// role check. The return after the sound skips the normal mode handling.
		if (TPlayer.Instance.PlayerData.m_ToturialType == TGlobalEnum.TUTORIAL_TYPE.TUTORIAL_2 &&
			TTutorial2.Instance != null)
		{
			if (TTutorial2.Instance.e_Step == TTutorial2.STEP_TYPE.TUTORIAL_16)
			{
				return;
			}

			if (TTutorial2.Instance.e_Step == TTutorial2.STEP_TYPE.TUTORIAL_17)
			{
				TTutorial2.Instance.Next(ResetSelect);
			}
			else if (TTutorial2.Instance.e_Step == TTutorial2.STEP_TYPE.TUTORIAL_9)
			{
				TMaskUI.s_IsCanInput = true;
				
				TBackbagUI.s_SelectMember = m_PlayerMember;
				
				TMaskUI.Instance.EnableMaskUI(TMaskUI.MASK_TYPE.ROLE_CHECk);
			}
			else if (TTutorial2.Instance.e_Step == TTutorial2.STEP_TYPE.TUTORIAL_30)
			{
				TMaskUI.s_IsCanInput = true;
				
				TBackbagUI.s_SelectMember = m_PlayerMember;
				
				TMaskUI.Instance.EnableMaskUI(TMaskUI.MASK_TYPE.ROLE_CHECk);
			}

			TAudioManager.Instance.PlaySound(TGlobalEnum.SE_TYPE.SE01003.ToString(), 1);

			return;
		}

		if (TBackbagUI.Instance.StatusType == TBackbagUI.STATUS_TYPE.NORMAL)
		{
			// Ignored while the role info panel is showing.
			if (TRoleInfoUI.Instance != null && TRoleInfoUI.Instance.IsShow == true)
				return;

			TBackbagUI.s_SelectMember = m_PlayerMember;
			TMaskUI.Instance.EnableMaskUI(TMaskUI.MASK_TYPE.ROLE_CHECk);
		}
		else if (TBackbagUI.Instance.StatusType == TBackbagUI.STATUS_TYPE.SELL)
		{
			// Result of SelectSell: -1 renumbers the whole sell list, 0 only masks a favourite
			// member, and a positive value is shown as this cell's selection number.
			int iIndex = TBackbagUI.Instance.SelectSell(this);
			if (iIndex == -1)
			{
				TBackbagUI.Instance.ResetSellListSelectIndex();
			}
			else if (iIndex == 0)
			{
				if (TCoreTools.Has(m_PlayerMember.e_Status, TPlayerData.STATUS_TYPE.FAVORITE))
				{
					m_Mask.SetActive(true);
				}
			}
			else
			{
				ResetSelectIndex(iIndex);
			}
		}
		else if (TBackbagUI.Instance.StatusType == TBackbagUI.STATUS_TYPE.SELECT)
		{
			if (TBackbagUI.s_IsSingleSelect == true)
			{
				TBackbagUI.Instance.SelectSingleRoleForPowerUpOrEVO(this);
			}
			else
			{
				int iIndex = TBackbagUI.Instance.SelectRoleForPowerUpOrEVO(this);
				if (iIndex == -1)
				{
					TBackbagUI.Instance.ResetPowerUpListSelectIndex();
				}
				else if (iIndex == 0)
				{
					if (TCoreTools.Has(m_PlayerMember.e_Status, TPlayerData.STATUS_TYPE.FAVORITE))
					{
						m_Mask.SetActive(true);
					}
				}
				else
				{
					ResetSelectIndex(iIndex);
				}
			}
		}
		
		TAudioManager.Instance.PlaySound(TGlobalEnum.SE_TYPE.SE01003.ToString(), 1);
	}

	/// <summary>
	/// Same handling as a click in SELECT mode, except that a result of 0 does no favourite
	/// masking.
	/// </summary>
	protected void ResetSelect()
	{
		if (TBackbagUI.s_IsSingleSelect == true)
		{
			TBackbagUI.Instance.SelectSingleRoleForPowerUpOrEVO(this);
		}
		else
		{
			int iIndex = TBackbagUI.Instance.SelectRoleForPowerUpOrEVO(this);
			if (iIndex == -1)
			{
				TBackbagUI.Instance.ResetPowerUpListSelectIndex();
			}
			else if (iIndex != 0)
			{
				ResetSelectIndex(iIndex);
			}
		}
	}

	void OnDrag(Vector2 delta)
	{
		m_IsPress = false;
	}

	/// <summary>
	/// Attaches the prefab to the game UI root and opens it at the cell position plus the head
	/// panel's offset; an object without TRoleInfoUI is destroyed.
	/// </summary>
	protected void LoadFinish(GameObject iObj)
	{
		if (iObj == null)
		{
			return;
		}

		TRoleInfoUI tRole = iObj.GetComponent<TRoleInfoUI>();
		
		if (tRole != null)
		{
			TCoreTools.AddChild(TSystem.Instance.GameUISystem.transform, iObj.transform);
			
			tRole.Initial(m_PlayerMember, transform.localPosition + m_Head.panel.transform.localPosition);
		}
		else
		{
			UnityEngine.Object.Destroy(iObj);
		}
	}

	/// <summary>
	/// Shows the number and mask but leaves the button enabled, so the cell can still be clicked;
	/// ShowSelectMarkAndDontSelect also disables it.
	/// </summary>
	public void ResetSelectIndex(int iIndex)
	{
		m_SelectGroup.SetActive(true);
		m_SelectNumber.text = iIndex.ToString();
		m_Mask.SetActive(true);
	}
	
	public void Cancel()
	{
		m_SelectGroup.SetActive(false);
		m_Mask.SetActive(false);
	}
	
	public void ShowSelectMarkAndDontSelect(int iIndex)
	{
		m_SelectGroup.SetActive(true);
		m_SelectNumber.text = iIndex.ToString();
		m_Mask.SetActive(true);
		m_Button.isEnabled = false;
	}

	/// <summary>
	/// Refreshes the favourite mark. In power-up, evolution, sell or select modes, a favourite
	/// member loses its selection number, is masked and disabled, and is removed from the temporary
	/// selection; clearing the flag does not re-enable the cell.
	/// </summary>
	public void SetFavorite(TPlayerData.TMember iMonster)
	{
		if (m_Favorite != null)
		{
			bool tFlag = TCoreTools.Has(iMonster.e_Status, TPlayerData.STATUS_TYPE.FAVORITE);

			m_Favorite.gameObject.SetActive(tFlag);
			
			if (TBackbagUI.Instance.StatusType == TBackbagUI.STATUS_TYPE.POWERUP ||
			    TBackbagUI.Instance.StatusType == TBackbagUI.STATUS_TYPE.EVOLUTION ||
			    TBackbagUI.Instance.StatusType == TBackbagUI.STATUS_TYPE.SELL ||
			    TBackbagUI.Instance.StatusType == TBackbagUI.STATUS_TYPE.SELECT)
			{
				if (tFlag == true)
				{
					m_SelectGroup.SetActive(false);
					m_Mask.SetActive(true);
					m_Button.isEnabled = false;
					
					TBackbagUI.Instance.RemoveTempSelectPowerUp(this);
				}
			}
		}
	}
}
