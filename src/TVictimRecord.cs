/*
 * Pairs one hit monster with the damage CalculateDamage computed for it.
 */
using UnityEngine;

public class TVictimRecord : ScriptableObject {
	public TEnemyMonster m_Victim;
	public int m_DamageMade;
}
