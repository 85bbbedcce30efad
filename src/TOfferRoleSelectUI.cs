/*
 * Screen for picking the offer-role member, kept as a single instance with two states: BAGS shows
 * the member grid and STOR shows the sort board. FadeIn sets the shared bag type, fills
 * m_MemberGroup and fades the panel in behind the main menu's input mask. FadeOut fades it out,
 * and FadeOutFinish destroys the whole object. Sorting runs through ToSort, ToBack and SoetFinish,
 * which hide the grid, apply the chosen sort, then show the grid again and rebuild it.
 */
using UnityEngine;
using System;

public class TOfferRoleSelectUI : TSubMenu {
	public enum STATUS_TYPE {
		BAGS,
		STOR,

		MXA
	};
	protected static TOfferRoleSelectUI s_Instance;
	
	protected STATUS_TYPE e_Type;
		
	public UIPanel m_Panel;
	
	public UIPanel m_MemberGroupPanel;
	public TOfferRoleSelectMemberGroup m_MemberGroup;
	public UILabel m_SortLabel;
	
	public UILabel m_Title;
			
	protected event System.Action m_FadeInCallback;
	protected event System.Action m_FadeOutCallback;

	public static TOfferRoleSelectUI Instance {
		get { return s_Instance;	}
	}
	
	void Awake() {
		if(s_Instance == null) {
			s_Instance = this;
		} else {
			// A second instance removes only this component, not its GameObject.
			Destroy(this);
		}
	}
	
	void OnDestroy() {
		if(s_Instance == this) {
			s_Instance = null;
		}
		// Returns the shared sort and filter state to its defaults (bag type MAX, sequence TIME)
		// and removes the sort and filter masks, so other screens do not inherit them.
		TSequenceAndFilter.se_Type = TSequenceAndFilter.BAGS_TYPE.MAX;
		TSortAndFilterBtnManagre.Clear();
		TMaskUI.Instance.DeleteMaskUI(TMaskUI.MASK_TYPE.SORT);
		TMaskUI.Instance.DisableMaskUI(TMaskUI.MASK_TYPE.FILTER_BOARD);
		TSequenceAndFilter.se_SequenceType = TGlobalEnum.SEQUENCE_TYPE.TIME;
	}

	void Update() {
	}
		
	public override void FadeIn(System.Action iCallback) {
		TSequenceAndFilter.se_Type = TSequenceAndFilter.BAGS_TYPE.LEADERBAG;
		m_Title.text = TLocalizationSystem.Instance.GetText("SELECT_OFFER_ROLE");
		e_Type = STATUS_TYPE.BAGS;
		m_MemberGroup.FadeIn(null);
		// Alpha is set to zero first so the tween starts from invisible; FadeInFinish runs when
		// the tween completes.
		m_Panel.alpha = 0;
		TCoreTools.BlendingToOne(m_Panel, 
	                            "alpha", 
	                            TGlobal.s_UISliderTime, 
	                            Holoville.HOTween.EaseType.EaseOutSine, 
	                            0, 
	                            1, 
	                            true,
	                            FadeInFinish,
	                            null,
	                            false,
	                            false);
		// The main menu mask stays on until FadeInFinish or FadeOutFinish disables it.
		TMainMenuUI.Instance.EnableMask(null);
		TMainMenuUI.Instance.HideTeadGroup();
		// The callback is queued after the tween starts; it runs once in FadeInFinish, and then
		// the event is cleared.
		if(iCallback != null) {
			m_FadeInCallback += iCallback;
		}
	}
	
	protected void FadeInFinish() {
		TMainMenuUI.Instance.DisableMask();
		if(m_FadeInCallback != null) {
			m_FadeInCallback();
			m_FadeInCallback = null;
		}
	}
	
	public override void FadeOut(System.Action iCallback) {
		TCoreTools.BlendingToZero(m_Panel, 
	                              "alpha", 
	                              TGlobal.s_UISliderTime, 
	                              Holoville.HOTween.EaseType.EaseOutSine, 
	                              0, 
	                              1, 
	                              true,
	                              FadeOutFinish,
	                              null,
	                              false,
	                              false);
		TMainMenuUI.Instance.EnableMask(null);
		if(iCallback != null) {
			m_FadeOutCallback += iCallback;
		}
	}
	
	protected void FadeOutFinish() {
		TMainMenuUI.Instance.DisableMask();
		if(m_FadeOutCallback != null) {
			m_FadeOutCallback();
			m_FadeOutCallback = null;
		}
		TMainMenuUI.Instance.ShowTeadGroup();
		// Destroying the GameObject means this screen is not reused after it fades out.
		Destroy(gameObject);
	}
	
	public void Reset() {
		m_MemberGroup.Refresh();
	}
	
	public void ToSort() {
		e_Type = STATUS_TYPE.STOR;
		TSequenceAndFilter.se_Type = TSequenceAndFilter.BAGS_TYPE.LEADERBAG;
		m_Title.text = TLocalizationSystem.Instance.GetText("SORT_BUTTON");
		TMaskUI.Instance.EnableMaskUI(TMaskUI.MASK_TYPE.SORT, null);
		TMaskUI.Instance.DisableMaskUI(TMaskUI.MASK_TYPE.FILTER_BOARD);
		TCoreTools.BlendingToZero(m_MemberGroupPanel, 
	                              "alpha", 
	                              TGlobal.s_UISliderTime, 
	                              Holoville.HOTween.EaseType.Linear, 
	                              0, 
	                              1, 
	                              true,
	                              null,
	                              null,
	                              false,
	                              false);
	}
	
	public void ToBack() {
		// In BAGS, Back leaves the screen; in STOR, it applies the sort with
		// SequenceAndFilter(true); in any other state it does nothing.
		if(e_Type == STATUS_TYPE.BAGS) {
			TMainMenuUI.Instance.DirectToAdvOrVillage();
		} else if(e_Type == STATUS_TYPE.STOR) {
			TSequenceAndFilter.SequenceAndFilter(true);
		}
	}
	
	public void SoetFinish() {
		e_Type = STATUS_TYPE.BAGS;
		m_Title.text = TLocalizationSystem.Instance.GetText("SELECT_OFFER_ROLE");
		TCoreTools.BlendingToOne(m_MemberGroupPanel, 
	                              "alpha", 
	                              TGlobal.s_UISliderTime, 
	                              Holoville.HOTween.EaseType.Linear, 
	                              0, 
	                              1, 
	                              true,
	                              null,
	                              null,
	                              false,
	                              false);
		TMaskUI.Instance.DisableMaskUI(TMaskUI.MASK_TYPE.SORT);
		// The label and the grid are updated after the mask is removed, using the sort type now
		// stored in TSequenceAndFilter.
		m_SortLabel.text = TLocalizationSystem.Instance.GetText(TGlobal.s_SortNameAry[(int)TSequenceAndFilter.se_SequenceType]);
		m_MemberGroup.Refresh();
	}
}
