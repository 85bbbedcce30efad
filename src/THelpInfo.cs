/*
 * A help-list row that stores its key, shows the localized text, and on click either moves
 * THelpGroup from the main list to a second list or opens content in THelpUI.
 */
using UnityEngine;

public class THelpInfo : MonoBehaviour
{
	public	enum	HELP_TYPE
	{
		NONE	= 0,
		MAIN	,
		SECOND	,
		MAX		,
	}
	public THelpUI m_HelpUI;
	public UILabel m_Label;
	public THelpGroup m_Group;
	public TVillageTopBaner 	m_VillageTopBaner = null;
	protected string m_ProjectID;
	protected string m_ContentID;
	protected THelpInfo.HELP_TYPE e_HelpType = THelpInfo.HELP_TYPE.MAIN;
	
	void Start()
	{
		// Needs a scene object named TopBaner that carries TVillageTopBaner.
		m_VillageTopBaner = GameObject.Find("TopBaner").GetComponent<TVillageTopBaner>();
	}
	public void MainProjectInit(string iProjectID)
	{
		e_HelpType = THelpInfo.HELP_TYPE.MAIN;
		m_ProjectID = iProjectID;
		m_Label.text = TLocalizationSystem.Instance.GetText(iProjectID);
	}
	public void SecondProjectInit(string iProjectID)
	{
		e_HelpType = THelpInfo.HELP_TYPE.SECOND;
		m_ContentID = iProjectID;
		m_Label.text = TLocalizationSystem.Instance.GetText(iProjectID);
	}
	void OnClick()
	{
		TAudioManager.Instance.PlaySound(TGlobalEnum.SE_TYPE.SE01003.ToString(), 1);
		if(m_Group.e_HelpType == THelpGroup.HELP_TYPE.MAIN)
		{
			m_Group.m_HelpKey = m_ProjectID;
			m_VillageTopBaner.FadeIn(TLocalizationSystem.Instance.GetText(m_ProjectID));
			m_Group.FadeOut(null);
		}
		else if(m_Group.e_HelpType == THelpGroup.HELP_TYPE.SECOND)
		{
			// Second-level keys carry the "_n" suffix from CreatProject. For "Help002", n-1
			// indexes TGlobal.s_SymbolStatus, so "Help002_3" reads entry 2; other keys show text
			// found under the key plus "DESC".
			string[] iKeyWord = m_ContentID.Split('_');
			if(iKeyWord[0] == "Help002")
			{
				string iTexName = TGlobal.s_SymbolStatus[int.Parse(iKeyWord[1]) - 1];
				m_HelpUI.TexFadeIn(iTexName);
			}
			else
			{
				string iContentKey = m_ContentID+"DESC";
				m_HelpUI.FadeIn(m_Label.text, TLocalizationSystem.Instance.GetText(iContentKey));
			}
		}
	}
}
