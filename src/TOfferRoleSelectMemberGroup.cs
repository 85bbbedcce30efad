/*
 * Builds and keeps up a scrolling grid of member cards for choosing the offer role. The cards come
 * from the sorted and filtered list in TSequenceAndFilter, or from the player's whole member list
 * when that list is null. m_MonsterSource is both the template for clones and the first card, and
 * m_MonsterList and m_MonsterWidgetList are filled side by side, so one index names one card and
 * its widget. FadeIn rebuilds the grid from scratch, Refresh rebuilds or re-initializes it after a
 * sort change, and FixedUpdate shows only the cards the panel can see.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class TOfferRoleSelectMemberGroup : MonoBehaviour {
	/// <summary>
	/// Cards per line of the grid: slot n sits at column n % ROW_COUNT and line n / ROW_COUNT.
	/// </summary>
	public const int ROW_COUNT = 5;

	public TOfferRoleSelectMember m_MonsterSource;

	public UIPanel m_Panel;

	/// <summary>
	/// Spacing between columns (x) and between lines (y, negative so lines go downward), measured
	/// from the template's position.
	/// </summary>
	public Vector3 m_Offset = new Vector3(140.0f, -150.0f, 0);

	protected List<TOfferRoleSelectMember> m_MonsterList = new List<TOfferRoleSelectMember>();
	protected List<UIWidget> m_MonsterWidgetList = new List<UIWidget>();
	protected event System.Action m_FadeOutCallBack;
	protected event System.Action m_FadeInCallBack;
	void Awake() {
		// Restores the sort type saved under "OfferRoleType" into the shared static state, unless
		// the saved value is TIME.
		if(PlayerPrefs.GetInt("OfferRoleType") != (int)TGlobalEnum.SEQUENCE_TYPE.TIME) {
			TSequenceAndFilter.se_SequenceType = (TGlobalEnum.SEQUENCE_TYPE)PlayerPrefs.GetInt("OfferRoleType");
		}
	}

	void OnDestroy() {
		m_MonsterList.Clear();
		m_MonsterList = null;
		m_MonsterWidgetList.Clear();
		m_MonsterWidgetList = null;

		m_MonsterSource = null;
	}

	void FixedUpdate() {
		if(m_Panel != null) {
			// Relies on both lists having the same length and order; each physics step, the
			// panel's IsVisible check decides every card's SwitchVisible state.
			for(int i=0;i<m_MonsterWidgetList.Count;i++) {
				if(m_Panel.IsVisible(m_MonsterWidgetList[i])) {
					m_MonsterList[i].SwitchVisible(true);
				} else {
					m_MonsterList[i].SwitchVisible(false);
				}
			}
		}
	}

	public void FadeIn(System.Action iCallback) {
		if(TPlayer.Instance == null) {
			return;
		}
		// The object is activated even when there is no offer-role member; in that case the grid
		// is left as it was.
		gameObject.SetActive(true);
		if(TPlayer.Instance.PlayerData.m_OfferRoleMember == null) {
			return;
		}
		// Resets the bag type and saves the sort type, then runs the sort and filter so
		// s_SequenceMemberList is current before the cards are built.
		TSequenceAndFilter.se_Type = TSequenceAndFilter.BAGS_TYPE.MAX;
		PlayerPrefs.SetInt("OfferRoleType", (int)TSequenceAndFilter.se_SequenceType);
		TSequenceAndFilter.SequenceAndFilter(false);
		TOfferRoleSelectUI.Instance.m_SortLabel.text = TLocalizationSystem.Instance.GetText(TGlobal.s_SortNameAry[(int)TSequenceAndFilter.se_SequenceType]);
		// Index 0 is the template itself, so only the clones from index 1 on are destroyed.
		for(int i=1;i<m_MonsterList.Count;i++) {
			Destroy(m_MonsterList[i].gameObject);
		}
		m_MonsterList.Clear();
		m_MonsterWidgetList.Clear();
		// The template becomes slot 0 and shows the offer-role member; the loops below skip that
		// member so it appears once.
		m_MonsterList.Add(m_MonsterSource);
		m_MonsterWidgetList.Add(m_MonsterSource.m_Widget);
		m_MonsterSource.Initial(TPlayer.Instance.PlayerData.m_OfferRoleMember);
		if(TSequenceAndFilter.s_SequenceMemberList != null) {
			// An empty filtered list hides the template and returns before the callback is queued.
			if(TSequenceAndFilter.s_SequenceMemberList.Count == 0) {
				m_MonsterSource.gameObject.SetActive(false);
				return;
			}
			for(int i=0;i<TSequenceAndFilter.s_SequenceMemberList.Count;i++) {
				if(TSequenceAndFilter.s_SequenceMemberList[i] == TPlayer.Instance.PlayerData.m_OfferRoleMember) {
					continue;
				}
				GameObject lMonster = Instantiate(m_MonsterSource.gameObject) as GameObject;
				TCoreTools.AddChild(m_MonsterSource.transform.parent, lMonster.transform);
				int lRowIndex = m_MonsterList.Count % ROW_COUNT;
				int lLineIndex = m_MonsterList.Count / ROW_COUNT;
				lMonster.transform.localPosition = m_MonsterSource.transform.localPosition + new Vector3(lRowIndex * m_Offset.x, lLineIndex * m_Offset.y, 0);
				TOfferRoleSelectMember lTempMonster = lMonster.GetComponent<TOfferRoleSelectMember>();
				if(lTempMonster != null) {
					m_MonsterList.Add(lTempMonster);
					m_MonsterWidgetList.Add(lTempMonster.m_Widget);
					lTempMonster.Initial(TSequenceAndFilter.s_SequenceMemberList[i]);
				}
			}
		} else {
			for(int i=0;i<TPlayer.Instance.PlayerData.m_MemberList.Count;i++) {
				if(TPlayer.Instance.PlayerData.m_MemberList[i] == TPlayer.Instance.PlayerData.m_OfferRoleMember) {
					continue;
				}
				GameObject lMonster = Instantiate(m_MonsterSource.gameObject) as GameObject;
				TCoreTools.AddChild(m_MonsterSource.transform.parent, lMonster.transform);
				int lRowIndex = m_MonsterList.Count % ROW_COUNT;
				int lLineIndex = m_MonsterList.Count / ROW_COUNT;
				lMonster.transform.localPosition = m_MonsterSource.transform.localPosition + new Vector3(lRowIndex * m_Offset.x, lLineIndex * m_Offset.y, 0);
				TOfferRoleSelectMember lTempMonster = lMonster.GetComponent<TOfferRoleSelectMember>();
				if(lTempMonster != null) {
					m_MonsterList.Add(lTempMonster);
					m_MonsterWidgetList.Add(lTempMonster.m_Widget);
					lTempMonster.Initial(TPlayer.Instance.PlayerData.m_MemberList[i]);
				}
			}
		}
		// The callback is only queued here; FadeInFinish runs it and then clears it.
		if(iCallback != null) {
			m_FadeInCallBack += iCallback;
		}
	}

	protected void FadeInFinish() {
		if(m_FadeInCallBack != null) {
			m_FadeInCallBack();
			m_FadeInCallBack = null;
		}
	}

	public void FadeOut(System.Action iCallback) {
		if(iCallback != null) {
			m_FadeOutCallBack += iCallback;
		}
	}

	protected void FadeOutFinish() {
		if(m_FadeOutCallBack != null) {
			m_FadeOutCallBack();
			m_FadeOutCallBack = null;
		}
	}

	public void Refresh() {
		if(TPlayer.Instance == null) {
			return;
		}
		if(TPlayer.Instance.PlayerData.m_OfferRoleMember == null) {
			return;
		}
		PlayerPrefs.SetInt("OfferRoleType", (int)TSequenceAndFilter.se_SequenceType);
		TOfferRoleSelectUI.Instance.m_SortLabel.text = TLocalizationSystem.Instance.GetText(TGlobal.s_SortNameAry[(int)TSequenceAndFilter.se_SequenceType]);
		m_MonsterSource.Initial(TPlayer.Instance.PlayerData.m_OfferRoleMember);
		int FIRST_MONSTER_INDEX = 1;
		if(TSequenceAndFilter.s_SequenceMemberList != null) {
			// Destroys every clone through its widget's GameObject, nulling the card's widget
			// reference first, then empties both lists so they can be rebuilt.
			if(m_MonsterList.Count != 0) {
				for(int i=0;i<m_MonsterList.Count;i++) {
					if(i != 0) {
						m_MonsterList[i].m_Widget = null;
						Destroy(m_MonsterWidgetList[i].cachedGameObject);
					}
				}
				m_MonsterList.Clear();
				m_MonsterWidgetList.Clear();
			}
			if(TSequenceAndFilter.s_SequenceMemberList.Count == 0) {
				m_MonsterSource.gameObject.SetActive(false);
				return;
			}
			m_MonsterSource.gameObject.SetActive(true);
			bool lIsHaveOfferRoleMember = false;
			// Picks the layout: if the offer-role member survives the filter, it keeps slot 0 on
			// the template; otherwise slot 0 shows the first filtered member.
			for(int i=0;i<TSequenceAndFilter.s_SequenceMemberList.Count;i++) {
				if(TSequenceAndFilter.s_SequenceMemberList[i] == TPlayer.Instance.PlayerData.m_OfferRoleMember) {
					m_MonsterList.Add(m_MonsterSource);
					m_MonsterWidgetList.Add(m_MonsterSource.m_Widget);
					lIsHaveOfferRoleMember = true;
					break;
				}
			}
			if(lIsHaveOfferRoleMember) {
				// Clones a card after slot 0 for every other filtered member; the next loop walks
				// the same members again and calls Initial on the slots from index 1 in the same
				// order.
				for(int i=0;i<TSequenceAndFilter.s_SequenceMemberList.Count;i++) {
					if(TSequenceAndFilter.s_SequenceMemberList[i] == TPlayer.Instance.PlayerData.m_OfferRoleMember) {
						continue;
					}
					GameObject lMonster = Instantiate(m_MonsterSource.gameObject) as GameObject;
					TCoreTools.AddChild(m_MonsterSource.transform.parent, lMonster.transform);
					int lRowIndex = m_MonsterList.Count % ROW_COUNT;
					int lLineIndex = m_MonsterList.Count / ROW_COUNT;
					lMonster.transform.localPosition = m_MonsterSource.transform.localPosition + new Vector3(lRowIndex * m_Offset.x, lLineIndex * m_Offset.y, 0);
					TOfferRoleSelectMember lTempMonster = lMonster.GetComponent<TOfferRoleSelectMember>();
					if(lTempMonster != null) {
						m_MonsterList.Add(lTempMonster);
						m_MonsterWidgetList.Add(lTempMonster.m_Widget);
						lTempMonster.Initial(TSequenceAndFilter.s_SequenceMemberList[i]);
					}
				}
				for(int i=0;i<TSequenceAndFilter.s_SequenceMemberList.Count;i++) {
					if(TSequenceAndFilter.s_SequenceMemberList[i] == TPlayer.Instance.PlayerData.m_OfferRoleMember) {
						continue;
					}
					m_MonsterList[FIRST_MONSTER_INDEX].Initial(TSequenceAndFilter.s_SequenceMemberList[i]);
					FIRST_MONSTER_INDEX ++;
				}
			} else {
				for(int i=0;i<TSequenceAndFilter.s_SequenceMemberList.Count;i++) {
					if(i == 0) {
						m_MonsterList.Add(m_MonsterSource);
						m_MonsterWidgetList.Add(m_MonsterSource.m_Widget);
						TOfferRoleSelectMember lTempMonster = m_MonsterSource.GetComponent<TOfferRoleSelectMember>();
						if(lTempMonster != null) {
							lTempMonster.Initial(TSequenceAndFilter.s_SequenceMemberList[i]);
						}
					} else {
						GameObject lMonster = Instantiate(m_MonsterSource.gameObject) as GameObject;
						TCoreTools.AddChild(m_MonsterSource.transform.parent, lMonster.transform);
						int lRowIndex = i % ROW_COUNT;
						int lLineIndex = i / ROW_COUNT;
						lMonster.transform.localPosition = m_MonsterSource.transform.localPosition + new Vector3(lRowIndex * m_Offset.x, lLineIndex * m_Offset.y, 0);
						TOfferRoleSelectMember lTempMonster = lMonster.GetComponent<TOfferRoleSelectMember>();
						if(lTempMonster != null) {
							m_MonsterList.Add(lTempMonster);
							m_MonsterWidgetList.Add(lTempMonster.m_Widget);
							lTempMonster.Initial(TSequenceAndFilter.s_SequenceMemberList[i]);
						}
					}
				}
			}
		} else {
			// With no filtered list, no cards are created or removed. The existing slots from
			// index 1 are re-initialized in member-list order, skipping the offer-role member, so
			// the slot count must match what FadeIn left.
			for(int i=0;i<TPlayer.Instance.PlayerData.m_MemberList.Count;i++) {
				if(TPlayer.Instance.PlayerData.m_MemberList[i] == TPlayer.Instance.PlayerData.m_OfferRoleMember) {
					continue;
				}
				m_MonsterList[FIRST_MONSTER_INDEX].Initial(TPlayer.Instance.PlayerData.m_MemberList[i]);
				FIRST_MONSTER_INDEX ++;
			}
		}
		// Scrolls the panel back to its start so the grid shows from the first card.
		m_Panel.transform.localPosition = Vector3.zero;
		m_Panel.clipOffset = new Vector2(0, 0);
	}

	public void RefreshFavourite() {
		// For each source member, finds the first card with the same m_SerialNumber and updates
		// its favourite state from that member; members with no card are passed over.
		if(TSequenceAndFilter.s_SequenceMemberList != null) {
			if(TSequenceAndFilter.s_SequenceMemberList.Count == 0) {
				return;
			}
			for(int i=0;i<TSequenceAndFilter.s_SequenceMemberList.Count;i++) {
				for(int j=0;j<m_MonsterList.Count;j++) {
					if(m_MonsterList[j].Member.m_SerialNumber == TSequenceAndFilter.s_SequenceMemberList[i].m_SerialNumber) {
						m_MonsterList[j].SetFavorite(TSequenceAndFilter.s_SequenceMemberList[i]);
						break;
					}
				}
			}
		} else {
			for(int i=0;i<TPlayer.Instance.PlayerData.m_MemberList.Count;i++) {
				for(int j=0;j<m_MonsterList.Count;j++) {
					if(m_MonsterList[j].Member.m_SerialNumber == TPlayer.Instance.PlayerData.m_MemberList[i].m_SerialNumber) {
						m_MonsterList[j].SetFavorite(TPlayer.Instance.PlayerData.m_MemberList[i]);
						break;
					}
				}
			}
		}
	}
}
