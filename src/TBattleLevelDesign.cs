/*
 * Holds one level's design data for the inspector: an ID and level type, plus an ordered wave
 * list, each wave marked normal or boss and listing enemies with level, formula and cooldown
 * values.
 */
using UnityEngine;

public class TBattleLevelDesign : MonoBehaviour
{
	public int m_LevelID;

	#region Enum.
	public enum LEVEL_TYPE
	{
		NORMAL,
		EVENT,
		MONDAY,
		TUESDAY,
		WEDNESDAY,
		THURSDAY,
		FRIDAY,
		SATURDAY,
		SUNDAY,
		MAX
	}
	
	public enum WAVE_TYPE
	{
		NORMAL,
		BOSS,
		MAX
	}

	public LEVEL_TYPE m_LevelType;
	#endregion

	[System.Serializable]
	public class TEnemyData
	{
		public string m_ID;
		public int m_Level;
		public int m_HPFormula;
		public int m_AttackFormula;
		public int m_CD;
	}

	[System.Serializable]
	public class TWaveData
	{
		public WAVE_TYPE m_WaveType;

		public TEnemyData[] m_EnemyArray;
	}

	public TWaveData[] m_WaveArray;

	public int GetWaveCount ()
	{
		// A null wave array throws here.
		return m_WaveArray.Length;
	}

	public void CreateWaveEnemy ()
	{
	}
}
