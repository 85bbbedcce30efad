/*
 * Maps one UI button to a TRoleInfoUI action chosen by e_ButtonType, and ignores clicks while
 * TRoleInfoUI.IsCanInput is false. The role-audio button adds a cooldown so voice lines cannot be
 * replayed back to back.
 */
using UnityEngine;

public class TRoleInfoButton : MonoBehaviour
{
	public enum BUTTON_TYPE
	{
		BACK,

		LOCK,

		SKILL_INFO,

		STORY,

		ROLE_AUDIO,

		QUEST,

		MAX
	}

	public BUTTON_TYPE e_ButtonType = BUTTON_TYPE.BACK;

	protected float m_Time = 0.0f;
	protected float m_MaxTime = 2.0f;
	/// <summary>
	/// True means a voice line may play; false while the cooldown runs.
	/// </summary>
	protected bool m_IsLock = true;

	private void Update()
	{
		if (e_ButtonType == BUTTON_TYPE.ROLE_AUDIO && m_IsLock == false)
		{
			// Frame time builds up after a voice click; once it passes m_MaxTime (2 s), playback
			// is allowed again, so a click 1 s after the last one is ignored.
			m_Time += Time.deltaTime;

			if (m_Time > m_MaxTime)
			{
				m_IsLock = true;
			}
		}
	}

	private void OnClick()
	{
		if(TRoleInfoUI.Instance.IsCanInput == false)
		{
			return;
		}

		if(e_ButtonType == BUTTON_TYPE.BACK)
		{
			// Back calls SkillInfo when the skill view is shown, otherwise Disappear.
			if(TRoleInfoUI.Instance.IsShowSkill() == true)
			{
				TRoleInfoUI.Instance.SkillInfo();
			}
			else
			{
				TRoleInfoUI.Instance.Disappear();
			}

			TAudioManager.Instance.PlaySound(TGlobalEnum.SE_TYPE.SE01004.ToString(), 1);
		}
		else if(e_ButtonType == BUTTON_TYPE.LOCK)
		{
			TRoleInfoUI.Instance.Lock();

			TAudioManager.Instance.PlaySound(TGlobalEnum.SE_TYPE.SE01003.ToString(), 1);
		}
		else if (e_ButtonType == BUTTON_TYPE.SKILL_INFO)
		{
			TRoleInfoUI.Instance.SkillInfo();

			TAudioManager.Instance.PlaySound(TGlobalEnum.SE_TYPE.SE01003.ToString(), 1);
		}
		else if (e_ButtonType == BUTTON_TYPE.ROLE_AUDIO)
		{
			if (m_IsLock == true)
			{
				m_Time = 0.0f;
				m_IsLock = false;

				TRoleInfoUI.Instance.PlayVoiceWord();
			}
		}
		else if (e_ButtonType == BUTTON_TYPE.STORY)
		{
			TRoleInfoUI.Instance.StoryToScenario();
		}
		else if (e_ButtonType == BUTTON_TYPE.QUEST)
		{
			TRoleInfoUI.Instance.QuestToEvent();
		}
	}
}
