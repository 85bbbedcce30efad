/*
 * Holds the level-up panel's widget references (role sprites, level, HP and attack labels,
 * experience bar and labels, coin count), the target member and an experience value; it defines no
 * behavior.
 */
using UnityEngine;
using Fenvelin.Network.T2048;

public class TLevelUp : MonoBehaviour
{
	protected static TLevelUp s_Instance = null;
	public static TLevelUp Instance;

	public UISprite m_RoleFrame;
	public UISprite m_RoleHead;

	public UILabel m_CurrentLevel;
	public UILabel m_NextLevel;
	public UILabel m_CurrentHP;
	public UILabel m_NextHP;
	public UILabel m_CurrentAtk;
	public UILabel m_NextAtk;
	public UISlider	m_ExpBar; 
	public UILabel m_ExpPercent; 
	public UILabel m_RemainExp;
	public UILabel m_TotalExp;
	public UILabel m_CoinCount;

	public Transform m_Board;
	public UIPanel m_Root;

	protected TPlayerData.TMember m_TargetRole = null;
	protected int m_Exp;
}
