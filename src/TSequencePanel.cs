//TSequencePanel.cs
//並び替えパネル
//------------------------------

using UnityEngine;
using Holoville.HOTween;

/// <summary>
/// Slides the sort and filter button groups in and out of view for a single live panel. FadeIn
/// picks a layout from TSequenceAndFilter.se_Type, pushes the filter group one width left and the
/// sequence group one width right, and raises a flag. The next Update then tweens both groups back
/// to the positions cached in Awake. FadeOut tweens them off from wherever they are, and each
/// finish callback reopens the TMaskUI input that its fade closed.
/// </summary>
public class TSequencePanel : MonoBehaviour
{
	/// <summary>
	/// フレンドの一時FIXのY値
	/// </summary>
	protected const float FRIEND_COMMON_Y = -210f;
	/// <summary>
	/// 本物
	/// </summary>
	protected static TSequencePanel s_Instance = null;
	public static TSequencePanel Instance{get{return s_Instance;}}
	
	/// <summary>
	/// SEQUENCEボタン.
	/// </summary>
	public GameObject m_SequenceButtonManager;
	/// <summary>
	/// FILTERボタン.
	/// </summary>
	public GameObject m_FilterManager;
	/// <summary>
	/// 冒険者一時
	/// </summary>
	public GameObject m_SortCommon;
	/// <summary>
	/// 冒険者通常
	/// </summary>
	public GameObject m_SortNormal;
	/// <summary>
	/// フレンドソートリートオブジェクト
	/// </summary>
	public GameObject m_FriendListObj;
	/// <summary>
	/// 昇格に使用
	/// </summary>
	public GameObject m_RoleUpUse;
	/// <summary>
	/// 時間倉庫
	/// </summary>
	public GameObject m_TimeBtn;
	/// <summary>
	/// 友達のログイン倉庫
	/// </summary>
	public GameObject m_FriendLoginTimeBtn;

	/// <summary>
	/// 共通Box
	/// </summary>
	protected Vector3 m_CommonPos = new Vector3(0f, -425f,0f);
	/// <summary>
	/// SEQUENCE位置.
	/// </summary>
	protected Vector3 m_SequenceButtonPos;
	/// <summary>
	/// FILTER位置.
	/// </summary>
	protected Vector3 m_FilterButtonPos;

	/// <summary>
	/// 讀取完成.
	/// </summary>
	protected bool m_IsReadyFadeIn;
	//=========================================================================
	//-- Function
	/// <summary>
	/// Awake.
	/// </summary>
	void Awake()
	{
		// The first instance registers itself and caches the groups' resting positions. Every
		// later fade-in returns to these positions, so the groups must sit at their on-screen
		// spots when Awake runs.
		if (s_Instance == null) {
			s_Instance = this;
			//--位置取得
			m_SequenceButtonPos = m_SequenceButtonManager.transform.localPosition;
			m_FilterButtonPos = m_FilterManager.transform.localPosition;
		}
		else {
			// A second copy destroys its own GameObject, which leaves s_Instance pointing at the
			// first copy.
			Destroy(gameObject);
		}
	}
	/// <summary>
	/// 當摧毀時
	/// </summary>
	void OnDestroy(){
		// Only the registered instance clears the static, so destroying a duplicate leaves it
		// intact.
		if (s_Instance == this) {
			s_Instance = null;
		}
	}
	void Update()
	{
		if (m_IsReadyFadeIn) {
			//TSequenceとTFilterの切替
			float nDelay = TGlobal.s_UISliderTime * 0.5f;

			// Both tweens wait half of s_UISliderTime and then run for the full s_UISliderTime.
			// Only the sequence tween is passed FadeInFinish, so input reopens when that tween
			// ends.
			TCoreTools.LocalPositionTo(m_FilterManager.transform, m_FilterButtonPos, TGlobal.s_UISliderTime, EaseType.EaseOutSine, nDelay, 1, true, null, null, false, false);
			TCoreTools.LocalPositionTo(m_SequenceButtonManager.transform, m_SequenceButtonPos, TGlobal.s_UISliderTime, EaseType.EaseOutSine, nDelay, 1, true, FadeInFinish, null, false, false);
			m_IsReadyFadeIn = false;
		}
	}
	/// <summary>
	/// FadeIn
	/// </summary>
	public void FadeIn()
	{
		// Input stays blocked from here until FadeInFinish runs.
		TMaskUI.s_IsCanInput = false;
		m_RoleUpUse.SetActive (false);
		m_FriendLoginTimeBtn.SetActive (false);
		m_TimeBtn.SetActive (true);
		// Adventurer and event bags show the friend sort list with the common block at the origin.
		// Village friend bags move the block to FRIEND_COMMON_Y and swap the time button for the
		// login-time button. Every other type uses m_CommonPos and shows the role-up button.
		if ((TSequenceAndFilter.se_Type == TSequenceAndFilter.BAGS_TYPE.ADVENTUR)
		    ||(TSequenceAndFilter.se_Type == TSequenceAndFilter.BAGS_TYPE.EVENT)) 
		{
			//冒険者
			m_SortCommon.transform.localPosition = Vector2.zero;
			m_FriendListObj.SetActive (true);
			m_SortNormal.SetActive (false);
		} 
		else if((TSequenceAndFilter.se_Type == TSequenceAndFilter.BAGS_TYPE.VILLAGE_FRIEND_CHECK)
		        ||(TSequenceAndFilter.se_Type == TSequenceAndFilter.BAGS_TYPE.VILLAGE_FRIEND_LIST))
		{
			//フレンド
			m_SortCommon.transform.localPosition = new Vector3 (0f, FRIEND_COMMON_Y, 0f);
			m_FriendListObj.SetActive (false);
			m_SortNormal.SetActive (true);
			// The time button is hidden here and shown again at the start of each FadeIn.
			m_TimeBtn.SetActive (false);
			m_FriendLoginTimeBtn.SetActive(true);
		}
		else
		{
			m_SortCommon.transform.localPosition = m_CommonPos;
			m_FriendListObj.SetActive (false);
			m_SortNormal.SetActive (true);
			m_RoleUpUse.SetActive (true);
		}
		/// 位置調整
		m_FilterManager.transform.localPosition -= 
			new Vector3(Mathf.Max(TSystem.Instance.m_TargetResolution.x, Screen.width), 0f, 0f);
		// The offset is the larger of the target resolution width and the screen width; for
		// example, 750 and 1080 give 1080.
		m_SequenceButtonManager.transform.localPosition += 
			new Vector3(Mathf.Max(TSystem.Instance.m_TargetResolution.x, Screen.width), 0f, 0f);
		
		m_IsReadyFadeIn = true;

	}

	/// <summary>
	/// FadeIn完成.
	/// </summary>
	protected void FadeInFinish()
	{
		TMaskUI.s_IsCanInput = true;
	}	

	/// <summary>
	/// FadeOut
	/// </summary>
	public void FadeOut()
	{
		TMaskUI.s_IsCanInput = false;
		//FILTER
		HOTween.Kill(m_FilterManager);
		TCoreTools.LocalPositionTo(m_FilterManager.transform, 
		                           m_FilterManager.transform.localPosition - 
     	    new Vector3(Mathf.Max(TSystem.Instance.m_TargetResolution.x, Screen.width), 0f, 0f), 
		                           TGlobal.s_UISliderTime, EaseType.EaseOutSine, 0f, 1, true, 
		                           null, null, false, false);
		//SEQUENCE
		HOTween.Kill(m_SequenceButtonManager);
		// Slides off by the same offset FadeIn used. Only this tween carries FadeOutFinish.
		TCoreTools.LocalPositionTo(m_SequenceButtonManager.transform, 
		                           m_SequenceButtonManager.transform.localPosition + 
		                           new Vector3(Mathf.Max(TSystem.Instance.m_TargetResolution.x, Screen.width), 0f, 0f), 
		                           TGlobal.s_UISliderTime, EaseType.EaseOutSine, 0f, 1, true, 
		                           FadeOutFinish, null, false, false);
	}
		
	/// <summary>
	/// FadeOut完成.
	/// </summary>
	public void FadeOutFinish()
	{
		// Once the sequence group is off screen, input reopens, the SORT mask is removed, the
		// FILTER_BOARD mask is enabled and unused assets are unloaded.
		TMaskUI.s_IsCanInput = true;
		//--マスクの更新と開放
		TMaskUI.Instance.DeleteMaskUI(TMaskUI.MASK_TYPE.SORT);
		TMaskUI.Instance.EnableMaskUI(TMaskUI.MASK_TYPE.FILTER_BOARD, null);	
		Resources.UnloadUnusedAssets();
	}

	/// <summary>
	/// 終了(Sequnceの決定).
	/// </summary>
	public void Close()
	{
		// Close and Open only toggle the GameObject and run no fade.
		gameObject.SetActive(false);
	}

	/// <summary>
	/// 開く.
	/// </summary>
	public void Open()
	{
		gameObject.SetActive(true);
	}
}
