/*
 * Represents one material slot on the power-up screen. SetRole fills an empty slot with a member,
 * sets the frame and head sprites, and toggles two glow effects: one when the member's attribute
 * matches the target's, the other when the skill compatibility data says the target can level up.
 * Clicking a filled slot asks TBackbagUI to switch to that member and enter SELECT status. BeEat
 * fades the frame out, starts the slot's TBackbagPowerUpEffect when the fade begins, and empties
 * the slot in OnFinish.
 */
using Holoville.HOTween;
using UnityEngine;

public class TBackbagPowerUpElementRole : MonoBehaviour
{
	public UISprite m_HeadFrame;
	public UISprite m_Head;
	public UISprite m_Empty;
	public TBackbagPowerUpEffect m_Effect;
	public Transform m_Target;
	public TBlinBlin m_BlinBlinEffect;
	public TBlinBlin m_SkillUpEffect;

	[HideInInspector] public TPlayerData.TMember m_RoleMember;

	protected Collider m_Collider;


	public void Inital()
	{
		m_HeadFrame.alpha = 1;
		m_Empty.gameObject.SetActive(true);
		m_HeadFrame.gameObject.SetActive(false);
		m_RoleMember = null;

		// The collider is enabled only while a member occupies the slot, so empty slots take no
		// clicks.
		m_Collider = GetComponent<Collider>();
		if (m_Collider != null)
		{
			m_Collider.enabled = false;
		}

		if (m_BlinBlinEffect != null)
		{
			m_BlinBlinEffect.gameObject.SetActive(false);
		}

		if (m_SkillUpEffect != null)
		{
			m_SkillUpEffect.gameObject.SetActive(false);
		}
	}


	public void SetRole(TPlayerData.TMember iMember, int iTargetPropertyType, string iTargetID)
	{
		if (iMember == null)
		{
			Inital();
			return;
		}

		// An occupied slot ignores new members. It must be cleared first by a null member, Inital
		// or OnFinish.
		if (m_RoleMember != null)
		{
			return;
		}

		if (m_Collider != null)
		{
			m_Collider.enabled = true;
		}

		m_Empty.gameObject.SetActive(false);
		m_HeadFrame.gameObject.SetActive(true);
		m_HeadFrame.alpha = 1f;
		m_RoleMember = iMember;
		m_HeadFrame.spriteName = TTools.AttributeToFrameSpriteName(m_RoleMember.RoleData.Property1);

		// The head atlas depends on rarity. If no atlas is found, the previous atlas is kept while
		// the sprite name still changes.
		UIAtlas tAtlas = TGameInitial.GetHeadAtlas(m_RoleMember.RoleData.Rare);
		if (tAtlas != null)
		{
			m_Head.atlas = tAtlas;
		}

		m_Head.spriteName = m_RoleMember.RoleData.DataID;

		if (m_BlinBlinEffect != null)
		{
			if (iMember.RoleData.Property1 == iTargetPropertyType)
			{
				m_BlinBlinEffect.gameObject.SetActive(true);
				m_BlinBlinEffect.Play();
			}
			else
			{
				m_BlinBlinEffect.gameObject.SetActive(false);
				m_BlinBlinEffect.Stop();
			}
		}

		if (m_SkillUpEffect != null)
		{
			if (TSkillCompatibilityDataCenter.Instance.IsCanLevelUp(m_RoleMember.RoleData.DataID, iTargetID))
			{
				m_SkillUpEffect.gameObject.SetActive(true);
				m_SkillUpEffect.Play();
			}
			else
			{
				m_SkillUpEffect.gameObject.SetActive(false);
				m_SkillUpEffect.Stop();
			}
		}
	}


	void Awake()
	{
		Inital();
	}

	void OnClick()
	{
		// The empty marker doubles as the clickable state, and BeEat sets it at once, so a fading
		// slot can't be clicked.
		if (m_Empty.gameObject.activeSelf)
		{
			return;
		}

		if (TBackbagUI.Instance.SwitchSingleMember(m_RoleMember))
		{
			TBackbagUI.Instance.ChangSataus(TBackbagUI.STATUS_TYPE.SELECT);
			TAudioManager.Instance.PlaySound(TGlobalEnum.SE_TYPE.SE01003.ToString(), 1);
		}
	}


	public bool BeEat(int iIndex)
	{
		if (m_RoleMember == null)
		{
			return false;
		}

		m_Empty.gameObject.SetActive(true);

		// iIndex * 0.5f staggers the slots: index 0 gets 0, index 2 gets 1.0. OnStart launches the
		// travel effect, and OnFinish clears the member.
		TCoreTools.BlendingToZero(m_HeadFrame, "alpha", 0.5f, Holoville.HOTween.EaseType.Linear, iIndex * 0.5f, 1, true, OnFinish, OnStart, false, false);

		return true;
	}

	protected void OnStart()
	{
		if (m_Effect != null && m_Target != null)
		{
			m_Effect.Play(m_Target);
		}
	}

	public void OnFinish()
	{
		m_HeadFrame.gameObject.SetActive(false);
		m_RoleMember = null;

		if (m_Collider != null)
		{
			m_Collider.enabled = false;
		}
	}


	/// <summary>
	/// Kills the fade so its callback never fires, then clears the slot directly.
	/// </summary>
	public void StopAllEffect()
	{
		HOTween.Kill(m_HeadFrame);
		m_Effect.StopAllEffect();
		OnFinish();
	}
}
