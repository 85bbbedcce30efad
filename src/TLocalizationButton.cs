/*
 * Switches the language when this object receives OnClick, passing the enum value (0 for CHT, 1
 * for ENG) to TLocalizationSystem as the language index.
 */
using UnityEngine;

public class TLocalizationButton : MonoBehaviour
{
	//====================================
	// Defines.
	//====================================
	public enum LANGUAGE_TYPE
	{
		CHT = 0 , 
		ENG , 
	}
	
	//====================================
	// Variable.
	//====================================
	public LANGUAGE_TYPE	m_Button ;
	
	//====================================
	// Function.
	//====================================
	void OnClick()
	{
		TLocalizationSystem.Instance.ChangeLanguage((int)m_Button);
	}
}
