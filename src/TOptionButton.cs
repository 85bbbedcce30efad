/*
 * A toggle button on the options screen: each click flips the matching setting in m_Option, swaps
 * e_ButtonType to its opposite and changes the sprite, while CHECK closes the options screen.
 */
using UnityEngine;

public class TOptionButton : MonoBehaviour {
	public enum BUTTON_TYPE {
		MUSIC_ON,
		MUSIC_OFF,
		SOUND_ON,
		SOUND_OFF,

		PUSHNOTIFY_ON,
		PUSHNOTIFY_OFF,

		CHECK,

		MAX
	}

	public BUTTON_TYPE e_ButtonType;
	public TOptionUI m_Option;

	public UISprite m_Sprite;

	void OnClick() {
		if(m_Option == null) {
			return;
		}
		// e_ButtonType holds the button's current state, so a click on MUSIC_ON turns music off
		// and leaves the button as MUSIC_OFF, and the next click turns music back on. MAX has no
		// case and does nothing.
		switch(e_ButtonType) {
		case BUTTON_TYPE.MUSIC_ON:
			m_Option.SwithcMusic(false);
			e_ButtonType = BUTTON_TYPE.MUSIC_OFF;
			m_Sprite.spriteName = "Common_SwitchOff";
			break;
		case BUTTON_TYPE.MUSIC_OFF:
			m_Option.SwithcMusic(true);
			e_ButtonType = BUTTON_TYPE.MUSIC_ON;
			m_Sprite.spriteName = "Common_SwitchON";
			break;
		case BUTTON_TYPE.SOUND_ON:
			m_Option.SwithcSound(false);
			e_ButtonType = BUTTON_TYPE.SOUND_OFF;
			m_Sprite.spriteName = "Common_SwitchOff";
			break;
		case BUTTON_TYPE.SOUND_OFF:
			m_Option.SwithcSound(true);
			e_ButtonType = BUTTON_TYPE.SOUND_ON;
			m_Sprite.spriteName = "Common_SwitchON";
			break;
		case BUTTON_TYPE.PUSHNOTIFY_ON:
			m_Option.SwithcPushNotify(false);
			e_ButtonType = BUTTON_TYPE.PUSHNOTIFY_OFF;
			m_Sprite.spriteName = "Common_SwitchOff";
			break;
		case BUTTON_TYPE.PUSHNOTIFY_OFF:
			m_Option.SwithcPushNotify(true);
			e_ButtonType = BUTTON_TYPE.PUSHNOTIFY_ON;
			m_Sprite.spriteName = "Common_SwitchON";
			break;
		case BUTTON_TYPE.CHECK:
			m_Option.FadeOut(null);
			break;
		}
	}
}
