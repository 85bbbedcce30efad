/*
 * Main-menu buttons switch the one sub-menu panel that all buttons share through static fields. A
 * click plays a sound, runs tutorial hooks and then takes one of two paths. If no panel is open,
 * it loads the target prefab straight away. Otherwise it fades out the current panel, and
 * ChangeMenu loads the new one after the fade. LoadFinish parents the loaded object under the game
 * UI root, fades it in and stores it as s_CurrentSystem. s_IsChange blocks clicks between the
 * start of a switch and LoadFinish, and se_UIType lets the matching button reopen its section from
 * Awake.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Newtonsoft.Json;

/// <summary>
/// Main menu button.
/// </summary>
public class TMainMenuButton : MonoBehaviour
{
	/// <summary>
	/// Each value picks the section one button opens. CHECK and MAX have no work in OnClick's
	/// switch, so such a button only plays its sound and runs the trailing mask and SwitchMode
	/// calls.
	/// </summary>
	public enum BUTTON_TYPE
	{
		ADVENTURE,
		TEAM,
		BACKBAG,
		GACHA,
		VILLAGE,
		OPTION,
		CHECK,		
		MAIL,
		OFFER_ROLE,
		STORE,
		ACTIVITY,
		ASSIST,
		COMPETE,
		MAX,
	};
	
	/// <summary>
	/// Shared by all buttons and set when a switch starts, not when it finishes. It defaults to
	/// VILLAGE, so on first creation the Village button opens its section.
	/// </summary>
	public static BUTTON_TYPE se_UIType = BUTTON_TYPE.VILLAGE; // 前一個面板用
	public BUTTON_TYPE e_ButtonType;
	public string m_SoundName = string.Empty;
	/// <summary>
	/// Only one sub-menu is held at a time. Which one it is gets tested by its GameObject name
	/// containing a key such as "Team" or "StoreUI".
	/// </summary>
	protected static TSubMenu s_CurrentSystem;
	/// <summary>
	/// Set true before every load or FadeOut, and cleared by LoadFinish once the new panel is shown
	/// or the load returned null.
	/// </summary>
	protected static bool s_IsChange = false;  // 是否處于切換狀態
	
	// 是否為從戰鬥后回到冒險部分(回到冒険后跳入Village)
	public static bool s_IsBattleBack = false;	
	
	/// <summary>
	/// Raises the destroy event.
	/// </summary>
	void OnDestroy()
	{
	}
	
	/// <summary>
    /// Awake this instance.
    /// </summary>
	void Awake()
	{
		// Runs on every button. Only the one whose type matches se_UIType clicks itself, so the
		// last opened section comes back when the menu is rebuilt.
		if (se_UIType == e_ButtonType)
		{
			OnClick();
		}
	}
	
	/// <summary>
	/// Destroies the sub system.
	/// </summary>
	public static void DestroySubSystem()
	{
		// Nulling the reference sends the next click down the load-new path instead of calling
		// FadeOut on a destroyed panel.
		if (s_CurrentSystem != null)
		{
			GameObject.Destroy(s_CurrentSystem.gameObject);
			s_CurrentSystem = null;
		}
	}
	
	/// <summary>
	/// Raises the click event.
	/// </summary>
	void OnClick()
	{
		// Blocks every button while a fade-out or prefab load is in progress; LoadFinish clears
		// the flag once the new section is shown. If a load returns null, LoadFinish clears
		// it and removes the mask.
		if(s_IsChange)  // 是否處于切換狀態
		{
			return;
		}
		
		// While the Team panel is open and TTeamUI reports an empty member, every button is
		// ignored, so the player cannot leave Team in that state.
		if (s_CurrentSystem!=null && s_CurrentSystem.name.Contains("Team") && TTeamUI.Instance.IsEmptyMember())
			return;	
		
		if(m_SoundName != null)
		{	
			// The sound plays before the per-section guards. A click later rejected, for example
			// on an already open section or the store during a tutorial, still plays it.
			TAudioManager.Instance.PlaySound(m_SoundName, 1);
		}
		
		switch(e_ButtonType)
		{
			// 冒険
			case BUTTON_TYPE.ADVENTURE:
#region 冒険
				
				// The tutorial step advances before checkAndDirtToBackge, so it moves on even when
				// that check then ends the click.
				if(TPlayer.Instance.PlayerData.m_ToturialType == TGlobalEnum.TUTORIAL_TYPE.TUTORIAL_2 && TTutorial2.Instance.e_Step == TTutorial2.STEP_TYPE.TUTORIAL_49)
				{
					TMaskUI.s_IsCanInput = true;
					TTutorial2.Instance.Next();
				}

				// When this is false the click stops with no mask, no s_IsChange and no
				// SwitchMode.
				if(!TPlayer.Instance.checkAndDirtToBackge())
				{
					return;
				}

				// GetBuffData fetches buff data and then calls OnClick again. The early return
				// skips the se_UIType update and SwitchMode until that retry, which takes the else
				// branch once the refresh is no longer needed.
				if (TBOManager.Instance.IsBuffTimeRefresh())
				{
					TMaskUI.Instance.EnableMaskUI(TMaskUI.MASK_TYPE.SYNCHRONIZE_UI);
					StartCoroutine(GetBuffData());
					return;
				}
				else
				{
					// 未進入任何SubSytem(建新的) - 新建之冒険SubSytems
					if(s_CurrentSystem == null)
					{
						// 淨掉目前Mask TMainMenuUI
						TMainMenuUI.Instance.EnableMask();
						s_IsChange = true;
						// The loader calls LoadFinish with the instance, or with null if the load
						// fails.
						TPrefabLoader.LoadPrefabWithInstance ("UI/Adventure", string.Empty, LoadFinish, "Load Prefab");
					}
					// 已有進入SubSytem(能夠切換)
					else
					{
						// 已在Adventure下
						if (s_CurrentSystem.name.Contains("Adventure"))
						{
							// Returning here also skips the QR-scan mask removal and SwitchMode at
							// the end of OnClick.
							return;
						}
						
						// 淨掉目前Mask TMainMenuUI
						TMainMenuUI.Instance.EnableMask();
						s_IsChange = true;
						// The old panel fades first. ChangeMenu then runs on this same button and
						// reads its e_ButtonType to choose the prefab.
						s_CurrentSystem.FadeOut(ChangeMenu);
					}
				}
				
				// Recorded at once, so se_UIType already names the new section while its prefab is
				// still loading.
				se_UIType = BUTTON_TYPE.ADVENTURE;
#endregion
				break;
			// Upgrade
			case BUTTON_TYPE.TEAM:
#region Upgrade
				if(TPlayer.Instance.PlayerData.m_ToturialType == TGlobalEnum.TUTORIAL_TYPE.TUTORIAL_2 && TTutorial2.Instance.e_Step == TTutorial2.STEP_TYPE.TUTORIAL_40)
				{
					TMaskUI.s_IsCanInput = true;
					TTutorial2.Instance.Next();
				}
				
				// 未進入任何SubSytem(建新的) - 新建Team的SubSytems
				if(s_CurrentSystem == null)
				{
					// 淨掉目前Mask TMainMenuUI
					TMainMenuUI.Instance.EnableMask();
					s_IsChange = true;
					TPrefabLoader.LoadPrefabWithInstance ("UI/Team", string.Empty, LoadFinish, "Load Prefab");
				}
				else
				{ 
					// 已在Team下
					if (s_CurrentSystem.name.Contains("Team"))
					{
						return;
					}
					
					// 淨掉目前Mask TMainMenuUI
					TMainMenuUI.Instance.EnableMask();
					s_IsChange = true;
					s_CurrentSystem.FadeOut(ChangeMenu);
				}
				
				se_UIType = BUTTON_TYPE.TEAM;
#endregion
				// end
				break;
			// Backbag
			case BUTTON_TYPE.BACKBAG:
#region Backbag
				
				if(TPlayer.Instance.PlayerData.m_ToturialType == TGlobalEnum.TUTORIAL_TYPE.TUTORIAL_2 && TTutorial2.Instance.e_Step == TTutorial2.STEP_TYPE.TUTORIAL_6)
				{
					TMaskUI.s_IsCanInput = true;
					TTutorial2.Instance.Next();
				}
				
				// 未進入任何SubSytem(建新的) - 新建背包的SubSytems
				if(s_CurrentSystem == null)
				{
					// 淨掉目前Mask TMainMenuUI
					TMainMenuUI.Instance.EnableMask();
					s_IsChange = true;
					TPrefabLoader.LoadPrefabWithInstance ("UI/Backbag", string.Empty, LoadFinish, "Load Prefab" );
				}
				else
				{			    
					// 已在Backbag下
					if (s_CurrentSystem.name.Contains("Backbag"))
					{
						return;
					}
					
					// 淨掉目前Mask TMainMenuUI
					TMainMenuUI.Instance.EnableMask();
					s_IsChange = true;
					s_CurrentSystem.FadeOut(ChangeMenu);
				}
				
				se_UIType = BUTTON_TYPE.BACKBAG;
#endregion
				// end
				break;
			// Gacha
			case BUTTON_TYPE.GACHA:
#region Gacha
				if(TPlayer.Instance.PlayerData.m_ToturialType == TGlobalEnum.TUTORIAL_TYPE.GACHA && TTutorial4.Instance.e_Step == TTutorial4.STEP_TYPE.TUTORIAL_10)
				{
					TTutorial4.Instance.Next();
				}

				// 未進入任何SubSytem(建新的) - 新建抽蛋的SubSytems
				if(s_CurrentSystem == null)
				{
					// 淨掉目前Mask TMainMenuUI
					TMainMenuUI.Instance.EnableMask();
					s_IsChange = true;
					// Gacha passes its name and "UI" as two arguments, where the other sections
					// pass a full path and an empty string; ChangeMenu uses the same pair.
					TPrefabLoader.LoadPrefabWithInstance ("Gacha", "UI", LoadFinish, "Load Prefab");
				}
				else
				{		    
					// 已在Gacha下
					if (s_CurrentSystem.name.Contains("Gacha"))
					{
						return;
					}
					
					// 淨掉目前Mask TMainMenuUI
					TMainMenuUI.Instance.EnableMask();
					s_IsChange = true;
					s_CurrentSystem.FadeOut(ChangeMenu);
				}
				
				se_UIType = BUTTON_TYPE.GACHA;
#endregion
				// end
				break;
			// Village
			case BUTTON_TYPE.VILLAGE:
#region Village
				
				// 未進入任何SubSytem(建新的) - 新建村莊的SubSytems
				if(s_CurrentSystem == null)
				{
					// 淨掉目前Mask TMainMenuUI
					TMainMenuUI.Instance.EnableMask();
					s_IsChange = true;
					TPrefabLoader.LoadPrefabWithInstance ("UI/Village", string.Empty, LoadFinish, "Load Prefab");
				}
				else
				{
					// 已在Village下
					if (s_CurrentSystem.name.Contains("Village"))
					{
						return;
					}
				
					// 淨掉目前Mask TMainMenuUI
					TMainMenuUI.Instance.EnableMask();
					s_IsChange = true;
					s_CurrentSystem.FadeOut(ChangeMenu);
				}
				
				se_UIType = BUTTON_TYPE.VILLAGE;
#endregion
				break;
			// Option
			case BUTTON_TYPE.OPTION:
#region Load Option

				// Settings open as a mask overlay. s_CurrentSystem and s_IsChange are not touched,
				// so the current panel stays underneath.
				TGameSetting.s_PreType = TMaskUI.MASK_TYPE.MAX;
				TMaskUI.Instance.EnableMaskUI(TMaskUI.MASK_TYPE.GAME_SETTING);
				
#endregion
				break;
			// Nothing happens in the switch, but execution still reaches the QR-scan mask removal
			// and SwitchMode below.
			case BUTTON_TYPE.CHECK:
#region QRCode
				
#endregion
				break;
			// 主神召喚
			case BUTTON_TYPE.OFFER_ROLE:
#region
				
				// 未進入任何SubSytem(建新的) - 新建佣兵點券選角的SubSytems
				if(s_CurrentSystem == null)
				{
					// 淨掉目前Mask TMainMenuUI
					TMainMenuUI.Instance.EnableMask();
					s_IsChange = true;
					TPrefabLoader.LoadPrefabWithInstance ("UI/OfferRoleSelect", string.Empty, LoadFinish, "Load Prefab");
				}
				else
				{
					// 已在主神召喚下
					if (s_CurrentSystem.name.Contains("OfferRoleSelect"))
					{
						return;
					}
					
					// 淨掉目前Mask TMainMenuUI
					TMainMenuUI.Instance.EnableMask();
					s_IsChange = true;
					s_CurrentSystem.FadeOut(ChangeMenu);
				}
				
#endregion
				break;
			// 郵件MailRoot-MailSystem
			case BUTTON_TYPE.MAIL:

				if(TPlayer.Instance.PlayerData.m_ToturialType == TGlobalEnum.TUTORIAL_TYPE.GACHA && TTutorial4.Instance.e_Step == TTutorial4.STEP_TYPE.TUTORIAL_4)
				{
					TTutorial4.Instance.Next();
				}
#region Mail Sys
				
				// 未進入任何SubSytem(建新的) - 新建MailRoot的SubSytems
				if(s_CurrentSystem == null)
				{
					// 淨掉目前Mask TMainMenuUI
					TMainMenuUI.Instance.EnableMask();
					s_IsChange = true;
					TPrefabLoader.LoadPrefabWithInstance ("UI/MailRoot", string.Empty, LoadFinish, "Load Prefab");
				}
				else
				{
					// 已在MailRoot下
					if (s_CurrentSystem.name.Contains("MailRoot"))
					{
						return;
					}
					
					// 淨掉目前Mask TMainMenuUI
					TMainMenuUI.Instance.EnableMask();
					s_IsChange = true;
					s_CurrentSystem.FadeOut(ChangeMenu);
				}
				
				se_UIType = BUTTON_TYPE.MAIL;
				
#endregion
				// end
				break;
			case BUTTON_TYPE.STORE:
#region Store sys

				// The store only opens once the tutorial type is FINISH. Earlier it returns before
				// any mask or state change.
				if(TPlayer.Instance.PlayerData.m_ToturialType != TGlobalEnum.TUTORIAL_TYPE.FINISH)
				{
					return;
				}

				// 未進入任何SubSytem(建新的) - 新建StoreUI的SubSytems
				if(s_CurrentSystem == null)
				{
					// 淨掉目前Mask TMainMenuUI
					TMainMenuUI.Instance.EnableMask();
					s_IsChange = true;
					TPrefabLoader.LoadPrefabWithInstance ("UI/StoreUI", string.Empty, LoadFinish, "Load Prefab");
				}
				else
				{ 
					// 已在UI/StoreUI下
					if (s_CurrentSystem.name.Contains("StoreUI"))
					{
						return;
					}
					
					// 淨掉目前Mask TMainMenuUI
					TMainMenuUI.Instance.EnableMask();
					s_IsChange = true;
					s_CurrentSystem.FadeOut(ChangeMenu);
				}

#endregion
				// end
				break;
			// Event Activity
			case BUTTON_TYPE.ACTIVITY:
#region Activity page

				// 未進入任何SubSytem(建新的) - 新建EventUI的SubSytems
				if(s_CurrentSystem == null)
				{
					// 淨掉目前Mask TMainMenuUI
					TMainMenuUI.Instance.EnableMask();
					s_IsChange = true;
					TPrefabLoader.LoadPrefabWithInstance ("UI/EventUI", string.Empty, LoadFinish, "Load Prefab");
				}
				else
				{
					// 已在EventUI下
					if (s_CurrentSystem.name.Contains("EventUI"))
					{
						return;
					}
					
					// 淨掉目前Mask TMainMenuUI
					TMainMenuUI.Instance.EnableMask();
					s_IsChange = true;
					s_CurrentSystem.FadeOut(ChangeMenu);
				}
				
				se_UIType = BUTTON_TYPE.ACTIVITY;

#endregion
				// end
				break;
			// 別人的隊伍 assist
			case BUTTON_TYPE.ASSIST:
#region Assist

				// 未進入任何SubSytem(建新的) - 新建AssistUI的SubSytems
				if(s_CurrentSystem == null)
				{
					// 淨掉目前Mask TMainMenuUI
					TMainMenuUI.Instance.EnableMask();
					s_IsChange = true;
					TPrefabLoader.LoadPrefabWithInstance ("UI/AssistUI", string.Empty, LoadFinish, "Load Prefab");
				}
				else
				{
					// 已在AssistUI下
					if (s_CurrentSystem.name.Contains("AssistUI"))
					{
						return;
					}
					
					// 淨掉目前Mask TMainMenuUI
					TMainMenuUI.Instance.EnableMask();
					s_IsChange = true;
					s_CurrentSystem.FadeOut(ChangeMenu);
				}
				
				se_UIType = BUTTON_TYPE.ASSIST;

#endregion
				// end
				break;
				// 別人的隊伍 compete
			case BUTTON_TYPE.COMPETE:
				#region Compete
				
				// 未進入任何SubSytem(建新的) - 新建CompeteUI的SubSytems
				if(s_CurrentSystem == null)
				{
					// 淨掉目前Mask TMainMenuUI
					TMainMenuUI.Instance.EnableMask();
					s_IsChange = true;
					TPrefabLoader.LoadPrefabWithInstance ("UI/CompeteUI", string.Empty, LoadFinish, "Load Prefab");
				}
				else
				{
					// 已在CompeteUI下
					if (s_CurrentSystem.name.Contains("CompeteUI"))
					{
						return;
					}
					
					// 淨掉目前Mask TMainMenuUI
					TMainMenuUI.Instance.EnableMask();
					s_IsChange = true;
					s_CurrentSystem.FadeOut(ChangeMenu);
				}
				
				se_UIType = BUTTON_TYPE.COMPETE;
				
				#endregion
				// end
				break;
		}
		
		// Reached by every case that did not return. On the fade path SwitchMode runs now and
		// again in ChangeMenu after the fade.
		TMaskUI.Instance.DisableMaskUI(TMaskUI.MASK_TYPE.QRCODE_SCAN);
		TMainMenuUI.Instance.SwitchMode(e_ButtonType);
	}
	
	
	
	/// <summary>
	/// Loads the finish.
	/// </summary>
	/// <param name="iObj">I object.</param>
	void LoadFinish(GameObject iObj)
	{
		// A failed load removes the mask and unblocks the buttons without changing
		// s_CurrentSystem.
		if (iObj == null)
		{
			TMainMenuUI.Instance.DisableMask();
			s_IsChange = false;
			return;
		}
		
		// The mask is removed before the component check, so it is gone even when the object is
		// rejected below.
		TMainMenuUI.Instance.DisableMask();
		
		// Assigned before the check, so an object without TSubMenu is destroyed and leaves
		// s_CurrentSystem null.
		s_CurrentSystem = iObj.GetComponent<TSubMenu>();
		if (s_CurrentSystem == null)
		{
			GameObject.Destroy(iObj);
			return;
		}
		
		// Parented under the game UI root before FadeIn, and only after that are clicks allowed
		// again.
		TCoreTools.AddChild(TSystem.Instance.GameUISystem.transform, iObj.transform);
		s_CurrentSystem.FadeIn();
		s_IsChange = false;
	}
		
	/// <summary>
	/// Changes the menu.
	/// </summary>
	void ChangeMenu()
	{
		// Runs as the FadeOut callback of the old panel. s_CurrentSystem still refers to that
		// panel until LoadFinish replaces it.
		switch(e_ButtonType)
		{
			// 冒険
			case BUTTON_TYPE.ADVENTURE:
				TPrefabLoader.LoadPrefabWithInstance ("UI/Adventure", string.Empty, LoadFinish, "Load Prefab");
				se_UIType = BUTTON_TYPE.ADVENTURE;
				break;
			// Upgrades
			case BUTTON_TYPE.TEAM:
				TPrefabLoader.LoadPrefabWithInstance ("UI/Team", string.Empty, LoadFinish, "Load Prefab");				
				break;
			// Backbag
			case BUTTON_TYPE.BACKBAG:
				TPrefabLoader.LoadPrefabWithInstance ("UI/Backbag", string.Empty, LoadFinish, "Load Prefab");
				break;
			// Gacha
			case BUTTON_TYPE.GACHA:
				TPrefabLoader.LoadPrefabWithInstance ("Gacha", "UI", LoadFinish, "Load Prefab");
				break;
			// Village
			case BUTTON_TYPE.VILLAGE:
				TPrefabLoader.LoadPrefabWithInstance ("UI/Village", string.Empty, LoadFinish, "Load Prefab");
				se_UIType = BUTTON_TYPE.VILLAGE;
				break;
			// Option
			case BUTTON_TYPE.OPTION:
				
				// Never reached, because OnClick's Option case does not call FadeOut.
				break;
			// 主神召喚
			case BUTTON_TYPE.OFFER_ROLE:
				TPrefabLoader.LoadPrefabWithInstance ("UI/OfferRoleSelect", string.Empty, LoadFinish, "Load Prefab");
				break;

			// 郵件MailRoot-MailSystem
			case BUTTON_TYPE.MAIL:
				TPrefabLoader.LoadPrefabWithInstance ("UI/MailRoot", string.Empty, LoadFinish, "Load Prefab");
				break;
			case BUTTON_TYPE.STORE:
				TPrefabLoader.LoadPrefabWithInstance ("UI/StoreUI", string.Empty, LoadFinish, "Load Prefab");
				break;
			case BUTTON_TYPE.ACTIVITY:
				TPrefabLoader.LoadPrefabWithInstance ("UI/EventUI", string.Empty, LoadFinish, "Load Prefab");
				break;
			// 別人的隊伍 assist
			case BUTTON_TYPE.ASSIST:
				TPrefabLoader.LoadPrefabWithInstance ("UI/AssistUI", string.Empty, LoadFinish, "Load Prefab");
				break;
			// 別人的隊伍 compete
			case BUTTON_TYPE.COMPETE:
				TPrefabLoader.LoadPrefabWithInstance ("UI/CompeteUI", string.Empty, LoadFinish, "Load Prefab");
				break;
		}

		// Repeats the mode switch made in OnClick, this time after the fade has finished.
		TMainMenuUI.Instance.SwitchMode(e_ButtonType);
	}
	
	/// <summary>
	/// Loads the option finish.
	/// </summary>
	/// <param name="iObj">I object.</param>
	void LoadOptionFinish(GameObject iObj)
	{
		// Like LoadFinish, but it keeps the panel in a local, so s_CurrentSystem is left as it
		// was. On null it returns without touching the mask or s_IsChange.
		if (iObj == null)
		{
			return;
		}
		
		TMainMenuUI.Instance.DisableMask();
		
		TSubMenu uSystem = iObj.GetComponent<TSubMenu>();
		if (uSystem == null)
		{
			GameObject.Destroy(iObj);
			return;
		}
		
		TCoreTools.AddChild(TSystem.Instance.GameUISystem.transform, iObj.transform);
		uSystem.FadeIn();	
		s_IsChange = false;		
	}
	
	/// <summary>
	/// Started from the Adventure case while the SYNCHRONIZE_UI mask is shown. It waits for
	/// TBOManager's buff request to finish before deciding anything.
	/// </summary>
	protected IEnumerator GetBuffData()
	{		
		yield return StartCoroutine(TBOManager.Instance.GetBuffE());

		// Only a SUCCESS result retries the click. Otherwise nothing opens, and the mask below is
		// removed in both cases.
		if(TBOManager.Instance.BO_Return == BO_RETURN.SUCCESS)
		{
			OnClick ();
		}

		// OnClick returns as soon as it has started its load or fade, so this runs before the new
		// panel appears.
		TMaskUI.Instance.DisableMaskUI(TMaskUI.MASK_TYPE.SYNCHRONIZE_UI);
	}
}
