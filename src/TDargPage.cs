/*
 * Turns horizontal drags over a page into page-turn commands for whichever paging screen has a
 * live singleton, and limits them so one swipe moves only one page. A drag past MOVE_RANGE calls
 * DragStart, which records the time and sets m_IsDrag. OnDrag then ignores further events until
 * FixedUpdate clears the flag m_DelayTime seconds later.
 */
using UnityEngine;

public class TDargPage : MonoBehaviour {
	
	public enum STATUS_TYPE {
		NONE,
		PRESS,
		DRAG,
		CLICK,
		
		MAX
	};
	
	/// <summary>
	/// Smallest horizontal delta in one drag event that counts as a swipe; a delta of 10 in either
	/// direction does nothing.
	/// </summary>
	protected const float MOVE_RANGE = 15;
	
	protected STATUS_TYPE e_Type;
	
	protected float m_Time;
	
	protected bool m_IsDrag;
	
	public string m_SoundName;
	
	protected float m_DelayTime = 0.6f;

	void FixedUpdate() {
		// Example: with the default delay, a swipe at Time.time 4.0 blocks paging until 4.6.
		if(m_IsDrag && Time.time - m_Time >= m_DelayTime) {
			m_IsDrag = false;
		}
	}
	
	void OnPress(bool iIsPress) {
		if(iIsPress) {
			e_Type = STATUS_TYPE.PRESS;
		} else {
			
		}
	}
	
	void OnClick() {
		e_Type = STATUS_TYPE.CLICK;
	}
	
	void OnDrag(Vector2 delta) {
		if(m_IsDrag) {
			return;
		}
		// A positive x steps each screen to its previous page, and a negative x steps it to the
		// next.
		if(delta.x >= MOVE_RANGE) {
			if(!string.IsNullOrEmpty(m_SoundName)) {
				TAudioManager.Instance.PlaySound(m_SoundName, 1);
			}
			DragStart();
			if(TCreateRoleUI.Instance != null) {
				TCreateRoleUI.Instance.Next(true);
			}
			if(TTeamUI.Instance != null) {
				TTeamUI.Instance.ToPre();
			}
			if(TAdventureUI.Instance != null) {
				if(TAdventureUI.Instance.Status == TAdventureUI.STATUS_TYPE.ISLAND) {
					if(TAdventureIslandGroup.Instance != null) {
						TAdventureIslandGroup.Instance.Pre();
					}
				} else {
					TAdventureUI.Instance.PreTeam();
				}
			} else if(TEventUI.Instance != null) {
				TEventUI.Instance.PreTeam();
			}
		} else if(delta.x <= -MOVE_RANGE) {
			DragStart();
			if(TCreateRoleUI.Instance != null) {
				TCreateRoleUI.Instance.Next(false);
			}
			if(TTeamUI.Instance != null) {
				TTeamUI.Instance.ToNext();
			}
			if(TAdventureUI.Instance != null) {
				if(TAdventureUI.Instance.Status == TAdventureUI.STATUS_TYPE.ISLAND) {
					if(TAdventureIslandGroup.Instance != null) {
						TAdventureIslandGroup.Instance.Next(null);
					}
				} else {
					TAdventureUI.Instance.NextTeam();
				}
			} else if(TEventUI.Instance != null) {
				TEventUI.Instance.NextTeam();
			}
		}
	}
	
	protected void DragStart() {
		if(!string.IsNullOrEmpty(m_SoundName)) {
			TAudioManager.Instance.PlaySound(m_SoundName, 1);
		}
		e_Type = STATUS_TYPE.DRAG;
		m_Time = Time.time;
		m_IsDrag = true;
	}
}
