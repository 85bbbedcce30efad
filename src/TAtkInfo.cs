/*
 * Shows an attack label, its value and an attribute icon together, hiding all three when the value
 * is zero or the attribute is NONE; only the visibility of the icon is set.
 */
using UnityEngine;

public class TAtkInfo : MonoBehaviour
{
	public UILabel m_AtkLabel;

	public UILabel m_AtkValue;

	public UISprite m_AttributeIcon;

	public void ResetInfo(TGlobalEnum.ATTRIBUTE_TYPE iAttribute, int iValue)
	{
		if (iValue == 0 || iAttribute == TGlobalEnum.ATTRIBUTE_TYPE.NONE)
		{
			this.m_AtkLabel.gameObject.SetActive(false);
			this.m_AtkValue.gameObject.SetActive(false);
			this.m_AttributeIcon.gameObject.SetActive(false);
		}
		else
		{
			this.m_AtkLabel.gameObject.SetActive(true);
			this.m_AtkValue.gameObject.SetActive(true);
			this.m_AttributeIcon.gameObject.SetActive(true);
			this.m_AtkValue.text = iValue.ToString();
		}
	}
}
