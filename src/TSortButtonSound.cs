/*
 * Plays a click sound by button type: SE01002 for CHECK, SE01004 for CENCEL, and no sound for MAX.
 */
using UnityEngine;

public class TSortButtonSound : MonoBehaviour {

	//================================================================================
	//    Variable
	//================================================================================
	public enum BUTTON_TYPE {
		CHECK,
		CENCEL,
		MAX
	}
	public BUTTON_TYPE	e_Type;

	//================================================================================
	//    Event
	//================================================================================
	void OnClick() {
		// The sound name is the enum member's name from ToString, passed with a second argument of
		// 1.
		if (e_Type == BUTTON_TYPE.CHECK) {
			TAudioManager.Instance.PlaySound( TGlobalEnum.SE_TYPE.SE01002.ToString(), 1 );
		}
		else if (e_Type == BUTTON_TYPE.CENCEL) {
			TAudioManager.Instance.PlaySound( TGlobalEnum.SE_TYPE.SE01004.ToString(), 1 );
		}
	}
};
