/*
 * A singleton panel for changing the team name. FadeIn fills both the label and the input with the
 * current player name. Its fades do not touch any input flag. The fade-out ends by hiding the
 * panel and deleting the CHANGE_TEAMNAME_UI mask.
 */
using UnityEngine;

public class TChangeRoleNameUI : MonoBehaviour
{
	protected static TChangeRoleNameUI s_Instance;
	public static TChangeRoleNameUI Instance
	{
		get 
		{
			return s_Instance;
		}
	}
	
	public UIPanel m_Panel;
	public Transform m_Board;
	public UILabel m_TeamName;
	public UIInput m_Input;
	
	private void Awake()
	{
		if(s_Instance == null)
		{
			s_Instance = this;
		}
		else
		{
			// Here a duplicate destroys its whole GameObject, not just the component.
			Destroy(this.gameObject);
		}
	}
	
	public void FadeIn()
	{
		this.gameObject.SetActive(true);
		m_Panel.alpha = 0.0f;

		TCoreTools.BlendingToOne(m_Panel, "alpha", 0.5f, Holoville.HOTween.EaseType.EaseOutSine, 
			0.0f, 1, true);
		// The text fields are filled after the fade starts, while alpha is still 0.
		m_TeamName.text = TPlayer.Instance.PlayerData.m_PlayerName;
		m_Input.value = TPlayer.Instance.PlayerData.m_PlayerName;
	}
	
	public void FadeOut()
	{
		Holoville.HOTween.HOTween.Kill(m_Panel);

		TCoreTools.BlendingToZero(m_Panel, "alpha", 0.5f, Holoville.HOTween.EaseType.EaseOutSine, 
			0.0f, 1, true, FadeOutFinish);
	}
	
	protected void FadeOutFinish()
	{
		this.gameObject.SetActive(false);
		TMaskUI.Instance.DeleteMaskUI(TMaskUI.MASK_TYPE.CHANGE_TEAMNAME_UI);
	}
}
