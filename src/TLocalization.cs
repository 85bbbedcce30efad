/*
 * Sets the sibling UILabel's text from TLocalizationSystem by m_Key at Start, and again each time
 * the system invokes the handler registered there.
 */
using UnityEngine;

public class TLocalization : MonoBehaviour
{
	public string m_Key;
	protected UILabel m_Label;

	void Awake()
	{
		m_Label = this.GetComponent<UILabel>();
	}

	void Start()
	{
		if(TLocalizationSystem.Instance != null) 
		{
			TLocalizationSystem.Instance.AddEvent(DoChange);
			DoChange();
		}
	}

	private void DoChange()
	{
		if(this.m_Label != null && TLocalizationSystem.Instance != null)
		{
			m_Label.text = TLocalizationSystem.Instance.GetText(m_Key);
		}
	}
}
