/*
 * Settings panel with switches for music, sound effects, push notifications and battle prompts,
 * plus music and effect volume sliders. Awake reads saved values from PlayerPrefs into static
 * flags and sets the matching switch sprites. Switches default to on, music volume to 0.5 and
 * effect volume to 1.0. The toggle handlers flip the flags and apply them at once, but switch
 * states are written to PlayerPrefs only when OnCheck confirms. The slider handlers set their
 * volume in PlayerPrefs on every change. FadeOutFinish reopens the UI kept in s_PreType unless it
 * is MASK_TYPE.MAX.
 */
using UnityEngine;

public class TGameSetting : MonoBehaviour
{
	public UIPanel m_Panel ;
	public UISprite m_MusicSprite;
	public UISprite m_SoundSprite;
	public UISprite m_PushNotifySprite;
	public UISprite m_BattlePrompt;
	
	public UISlider m_MusicVolumeSlider;
	public UISlider m_SoundVolumeSlider;
	
	public static bool s_IsPushNotification = false;
    /// <summary>
    /// The mask type to reopen once this panel has faded out. MASK_TYPE.MAX means nothing is
    /// reopened.
    /// </summary>
    public static TMaskUI.MASK_TYPE s_PreType;

	public static bool s_IsMusicOn = true;
	public static bool s_IsSoundOn = true;
	public static bool s_IsBattlePrompt = true;
	
	void Awake()
	{
		// Each switch is stored as an int where 1 means on and a missing key counts as on.
		if(PlayerPrefs.GetInt("Music", 1) == 1){
			s_IsMusicOn = true;
			m_MusicSprite.spriteName = "Common_SwitchON";
		}else{
			s_IsMusicOn = false;
			m_MusicSprite.spriteName = "Common_SwitchOff";
		}
		
		// The stored volume goes to the audio manager first, then the slider is set from it, so
		// both show the same value.
		TAudioManager.Instance.BGMVolume = PlayerPrefs.GetFloat("MusicVolume", 0.5f);
		m_MusicVolumeSlider.value = TAudioManager.Instance.BGMVolume;
		if(PlayerPrefs.GetInt("Sound", 1) == 1){
			s_IsSoundOn = true;
			m_SoundSprite.spriteName = "Common_SwitchON";
		}else{
			s_IsSoundOn = false;
			m_SoundSprite.spriteName = "Common_SwitchOff";
		}
		
		TAudioManager.Instance.SEVolume = PlayerPrefs.GetFloat("SoundVolume", 1.0f);
		m_SoundVolumeSlider.value = TAudioManager.Instance.SEVolume;
		if(PlayerPrefs.GetInt("PushNotification", 1) == 1){
			s_IsPushNotification = true;
			m_PushNotifySprite.spriteName = "Common_SwitchON";
		}else{
			s_IsPushNotification = false;
			m_PushNotifySprite.spriteName = "Common_SwitchOff";
		}
		if(PlayerPrefs.GetInt("BattlePrompt", 1) == 1){
			s_IsBattlePrompt = true;
			m_BattlePrompt.spriteName = "Common_SwitchON";
			// Battle tables are switched only while a TBattle instance exists; otherwise only the
			// flag and sprite are set.
			if(TBattle.Instance != null)		TBattle.Instance.SwitchTables(true);
		}else{
			s_IsBattlePrompt = false;
			m_BattlePrompt.spriteName = "Common_SwitchOff";
			if(TBattle.Instance != null)		TBattle.Instance.SwitchTables(false);
		}
		
		
	}

    public void FadeIn()
    {
        TMaskUI.s_IsCanInput = false;
        this.gameObject.SetActive(true);
        // Any tween still running on the panel is killed before alpha is reset to zero, so a
        // fade-out in progress cannot hide the panel after it reopens.
        Holoville.HOTween.HOTween.Kill(m_Panel);
        m_Panel.alpha = 0.0f;
        TCoreTools.BlendingToOne(m_Panel, "alpha", 0.5f, Holoville.HOTween.EaseType.EaseOutSine, 0, 1, true, FadeInFinish);
    }
    protected void FadeInFinish()
    {
        TMaskUI.s_IsCanInput = true;
    }
    public void FadeOut()
    {
        TMaskUI.s_IsCanInput = false;
        Holoville.HOTween.HOTween.Kill(m_Panel);

        TCoreTools.BlendingToZero(m_Panel, "alpha", 0.5f, Holoville.HOTween.EaseType.EaseOutSine, 0, 1, true, FadeOutFinish);
    }
    protected void FadeOutFinish()
    {
        TMaskUI.s_IsCanInput = true;
        this.gameObject.SetActive(false);
        TMaskUI.Instance.DeleteMaskUI(TMaskUI.MASK_TYPE.GAME_SETTING);
        //重開上個UI
        if (s_PreType != TMaskUI.MASK_TYPE.MAX)
            TMaskUI.Instance.EnableMaskUI(s_PreType);
    }
	
	public void OnMusic()
	{
		if(TMaskUI.s_IsCanInput == false)			return;
		
		s_IsMusicOn = !s_IsMusicOn;
		if(s_IsMusicOn)
			m_MusicSprite.spriteName = "Common_SwitchON";
		else
			m_MusicSprite.spriteName = "Common_SwitchOff";
		// Mute is the inverse of the switch. The music slider handler can still force mute when
		// the volume is zero.
		TAudioManager.Instance.IsBGMMute = !s_IsMusicOn;
		TAudioManager.Instance.PlaySound(TGlobalEnum.SE_TYPE.SE01003.ToString(), 1);
	}
	
	public void OnSound()
	{
		if(TMaskUI.s_IsCanInput == false)			return;
		
		s_IsSoundOn = !s_IsSoundOn;
		if(s_IsSoundOn)
			m_SoundSprite.spriteName = "Common_SwitchON";
		else
			m_SoundSprite.spriteName = "Common_SwitchOff";
		TAudioManager.Instance.IsSEMute = !s_IsSoundOn;
		TAudioManager.Instance.PlaySound(TGlobalEnum.SE_TYPE.SE01003.ToString(), 1);
	}
	
	public void OnPushNotify()
	{
		if(TMaskUI.s_IsCanInput == false)			return;
		
		s_IsPushNotification = !s_IsPushNotification;
		if(s_IsPushNotification)
			m_PushNotifySprite.spriteName = "Common_SwitchON";
		else
			m_PushNotifySprite.spriteName = "Common_SwitchOff";
		// Only the flag and sprite change here; the setting is stored when OnCheck runs.
		TAudioManager.Instance.PlaySound(TGlobalEnum.SE_TYPE.SE01003.ToString(), 1);
	}
	
	public void OnBattlePrompt()
	{
		if(TMaskUI.s_IsCanInput == false)			return;
		
		s_IsBattlePrompt = !s_IsBattlePrompt;
		if(s_IsBattlePrompt)
			m_BattlePrompt.spriteName = "Common_SwitchON";
		else
			m_BattlePrompt.spriteName = "Common_SwitchOff";
		if(TBattle.Instance != null)		TBattle.Instance.SwitchTables(s_IsBattlePrompt);
		TAudioManager.Instance.PlaySound(TGlobalEnum.SE_TYPE.SE01003.ToString(), 1);
	}
	
	public void OnCheck()
	{
		if(TMaskUI.s_IsCanInput == false)			return;
		
		// Switch states are written as 1 or 0, matching the reads in Awake.
		if(s_IsMusicOn)
			PlayerPrefs.SetInt("Music",1);
		else
			PlayerPrefs.SetInt("Music",0);
		
		if(s_IsSoundOn)
			PlayerPrefs.SetInt("Sound",1);
		else
			PlayerPrefs.SetInt("Sound",0);
		
		
		if(s_IsPushNotification)
			PlayerPrefs.SetInt("PushNotification",1);
		else
			PlayerPrefs.SetInt("PushNotification",0);
		
		if(s_IsBattlePrompt)
			PlayerPrefs.SetInt("BattlePrompt",1);
		else
			PlayerPrefs.SetInt("BattlePrompt",0);
		
		// Save flushes these switch values together with any volumes the slider handlers have
		// already set.
		PlayerPrefs.Save();
		
		TMaskUI.Instance.DisableMaskUI(TMaskUI.MASK_TYPE.GAME_SETTING);
		TAudioManager.Instance.PlaySound(TGlobalEnum.SE_TYPE.SE01004.ToString(), 1);
	}
	
	public void OnMusicVolumeChange(float iVolume)
	{
		// Uses the slider value rather than the callback argument. A volume of exactly 0 counts as
		// muted, and any value above it follows the music switch.
		TAudioManager.Instance.BGMVolume = m_MusicVolumeSlider.value;
		if(TAudioManager.Instance.BGMVolume > 0.0f){
			TAudioManager.Instance.IsBGMMute = !s_IsMusicOn;
		}else{
			TAudioManager.Instance.IsBGMMute = true;
		}
		// A sound effect plays on every slider change, so it is heard at the new effect volume
		// while dragging.
		TAudioManager.Instance.PlaySound(TGlobalEnum.SE_TYPE.SE01004.ToString(),1);
		
		PlayerPrefs.SetFloat("MusicVolume", TAudioManager.Instance.BGMVolume);
	}
	public void OnSoundVolumeChange(float iVolume)
	{
		// Works like the music slider: a volume of 0 forces effects mute, and any other value
		// follows the sound switch. For example, 0.3 with sound switched off stays muted.
		TAudioManager.Instance.SEVolume = m_SoundVolumeSlider.value;
		if(TAudioManager.Instance.SEVolume > 0.0f){
			TAudioManager.Instance.IsSEMute = !s_IsSoundOn;
		}else{
			TAudioManager.Instance.IsSEMute = true;
		}
		TAudioManager.Instance.PlaySound(TGlobalEnum.SE_TYPE.SE01004.ToString(),1);
		
		PlayerPrefs.SetFloat("SoundVolume", TAudioManager.Instance.SEVolume);
	}
	
}
