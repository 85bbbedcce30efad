/*
 * Pops up a signed HP change on a label and animates it. Appear writes the text, records whether
 * the number should later travel up or down, scales the label to full size, and starts an alpha
 * fade to zero that is handed CloseObject to switch this object off. Move reads the direction
 * stored by Appear, so it should be called after Appear. Disappear destroys the label's object
 * rather than hiding it.
 */
using UnityEngine;
using Holoville.HOTween;
using Holoville.HOTween.Core;

public class TBattleHPControl : MonoBehaviour
{
	public UILabel m_HPLabel;

	public TGlobalEnum.HP_MOVE_TYPE m_MoveType;

	public void Appear (int iDamage)
	{
		// 1. Set HP label.
		if (iDamage >= 0)
		{
			// Zero counts as a gain, so 0 shows as "+0" and moves up.
			m_HPLabel.text = "+" + iDamage.ToString ();
			m_MoveType = TGlobalEnum.HP_MOVE_TYPE.UP;
		}
		else
		{
			m_HPLabel.text = iDamage.ToString ();
			m_MoveType = TGlobalEnum.HP_MOVE_TYPE.DOWN;
		}

		// 2. Tween in.
		TCoreTools.LocalScaleTo (
			m_HPLabel.transform, Vector3.one, 
			0.2f, EaseType.Linear, 0f, 1, true, 
			null, null, false, false );
		// 3. Tween out.
		TCoreTools.BlendingToZero (m_HPLabel, "alpha", 
								   0.5f, EaseType.EaseOutSine, 1.3f, 1, true, 
		                           CloseObject, null, false, false);
	}

	protected void CloseObject ()
	{
		this.SetActive (false);
	}

	public void Disappear ()
	{
		Object.Destroy (m_HPLabel.gameObject);
	}

	public void Move ()
	{
		if (m_MoveType == TGlobalEnum.HP_MOVE_TYPE.UP)
		{
			TCoreTools.LocalPositionTo (
				m_HPLabel.transform, 
				new Vector3 (transform.localPosition.x, 
							 transform.localPosition.y + m_HPLabel.height, 
							 transform.localPosition.z),
				0.2f, EaseType.EaseOutSine, 0f, 1, true, 
				null, null, false, false);
		}
		else
		{
			TCoreTools.LocalPositionTo (
				m_HPLabel.transform, 
				new Vector3 (transform.localPosition.x, 
							 transform.localPosition.y - m_HPLabel.height, 
							 transform.localPosition.z),
				0.2f, EaseType.EaseOutSine, 0f, 1, true, 
				null, null, false, false);
		}
	}
}
