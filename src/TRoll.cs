using UnityEngine;
/// <summary>
/// UI旋轉
/// </summary>
public class TRoll : MonoBehaviour 
{
	/// <summary>
	/// 旋轉種類
	/// </summary>
	public enum ROLL_TYPE
	{
		/// <summary>
		/// 順時針
		/// </summary>
		CLOCKWISE = 0,
		/// <summary>
		/// 逆時針
		/// </summary>
		COUNTERCLOCKWISE,
	}
	
	/// <summary>
	/// 選擇旋轉種類
	/// </summary>
	public ROLL_TYPE e_RollType;

	/// <summary>
	/// 旋轉速度
	/// </summary>
	public float m_RollSpeed = 180.0f;
	/// <summary>
	/// 目前角度
	/// </summary>
	protected float m_Angle;

	// Use this for initialization
	void Start () 
	{
		m_Angle = 0;
	}
	
	// Update is called once per frame
	void Update () 
	{
		if (e_RollType == ROLL_TYPE.CLOCKWISE)
		{
			// Decreasing z turns the object clockwise on screen.
			m_Angle -= (Time.deltaTime * m_RollSpeed);
		}
		else if (e_RollType == ROLL_TYPE.COUNTERCLOCKWISE)
		{
			m_Angle += (Time.deltaTime * m_RollSpeed);
		}
		
		// m_RollSpeed is in degrees per second, so 180 is half a turn per second. Quaternion.Euler
		// accepts angles beyond 360.
		transform.localRotation = Quaternion.Euler (0,0,m_Angle);
		
	}
}
