/*
 * Keeps running totals of the experience gained and the cost for the selected materials, and
 * mirrors each change into two labels. It also swaps between the action button and the info
 * display.
 */
using UnityEngine;

public class TBackbagPowerUpSelectGroup : MonoBehaviour
{
	public GameObject m_Button;
	public GameObject m_Info;
	public UILabel m_Exp;
	public UILabel m_Cost;

	protected int m_GetExp;
	protected int m_NeedCost;


	public int EXP
	{
		get
		{
			return m_GetExp;
		}
	}
	public int COST
	{
		get
		{
			return m_NeedCost;
		}
	}


	public void Initial()
	{
		m_Exp.text = "0";
		m_Cost.text = "0";
		m_Info.SetActive(false);
		m_Button.SetActive(true);

		m_GetExp = 0;
		m_NeedCost = 0;
	}

	/// <summary>
	/// The info labels and the button are never shown together.
	/// </summary>
	public void ChangeToSelect()
	{
		m_Info.SetActive(true);
		m_Button.SetActive(false);
	}

	public void BackToPowerUp()
	{
		m_Info.SetActive(false);
		m_Button.SetActive(true);
	}


	public void AddCostAndExp(int iExp, int iCost)
	{
		m_GetExp += iExp;
		m_NeedCost += iCost;

		m_Exp.text = m_GetExp.ToString();
		m_Cost.text = m_NeedCost.ToString();
	}

	/// <summary>
	/// Each total is clamped at zero, so exp 30 reduced by 50 becomes 0. AddCostAndExp has no such
	/// bound.
	/// </summary>
	public void ReduceCostAndExp(int iExp, int iCost)
	{
		m_GetExp -= iExp;
		m_GetExp = Mathf.Max(m_GetExp, 0);
		m_NeedCost -= iCost;
		m_NeedCost = Mathf.Max(m_NeedCost, 0);

		m_Exp.text = m_GetExp.ToString();
		m_Cost.text = m_NeedCost.ToString();
	}

	/// <summary>
	/// Replaces both totals outright instead of adjusting them.
	/// </summary>
	public void SetCostAndExp(int iExp, int iCost)
	{
		m_GetExp = iExp;
		m_NeedCost = iCost;

		m_Exp.text = m_GetExp.ToString();
		m_Cost.text = m_NeedCost.ToString();
	}
}
