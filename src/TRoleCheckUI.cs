// Backpack panel for the role picked in TBackbagUI.s_SelectMember: opens its details, or takes it to the power-up or evolution page.
using UnityEngine;
using Holoville.HOTween;

/// <summary>
/// Shows a panel naming the role in TBackbagUI.s_SelectMember and only records which button was
/// pressed. Each handler sets m_IsShowInfo or e_NextStatus and calls TMaskUI.DisableMaskUI for
/// ROLE_CHECk. FadeOut blocks input while the panel blends to 0. FadeOutFinish then deletes the
/// mask and acts on the recorded choice: it loads the RoleInfo prefab or switches TBackbagUI to
/// POWERUP or EVOLUTION. FadeIn resets both choices, so nothing carries over from an earlier visit.
/// </summary>
public class TRoleCheckUI : MonoBehaviour
{
    protected static TRoleCheckUI s_Instance = null;

    public UIPanel m_Panel;
    public UILabel m_Name;
    public GameObject m_InfoButton;
    public GameObject m_PowerUpButton;
    public GameObject m_EvolutionButton;
    public GameObject m_BackButton;

    /// <summary>
    /// NORMAL means no page change; FadeOutFinish switches TBackbagUI only when this holds
    /// something else.
    /// </summary>
    protected TBackbagUI.STATUS_TYPE e_NextStatus = TBackbagUI.STATUS_TYPE.NORMAL;
    protected bool m_IsShowInfo = false;

    public static TRoleCheckUI Instance { get { return s_Instance; } }

    private void Awake()
    {
        if (s_Instance == null)
        {
            s_Instance = this;
            UIEventListener.Get(m_InfoButton).onClick = OnInfoClick;
            UIEventListener.Get(m_PowerUpButton).onClick = OnPowerUpClick;
            UIEventListener.Get(m_EvolutionButton).onClick = OnEvolutionClick;
            UIEventListener.Get(m_BackButton).onClick = OnBackClick;
        }
        else
        {
            // Destroy(this) removes only the duplicate component; its GameObject stays.
            Destroy(this);
        }
    }

    private void OnDestroy()
    {
        // Only the registered instance clears the handle, so destroying a duplicate leaves
        // Instance intact.
        if (s_Instance == this)
        {
            s_Instance = null;
        }
    }

    public void FadeIn()
    {
        TMaskUI.s_IsCanInput = false;
        e_NextStatus = TBackbagUI.STATUS_TYPE.NORMAL;
        m_IsShowInfo = false;

        // With no selection or no RoleData, the label keeps whatever text it had before.
        if (TBackbagUI.s_SelectMember != null && TBackbagUI.s_SelectMember.RoleData != null)
        {
            m_Name.text = TBackbagUI.s_SelectMember.RoleData.Name;
        }

        gameObject.SetActive(true);
        m_Panel.alpha = 0.0f;
        // Input stays blocked until FadeInFinish turns it back on after the 0.25 s blend.
        TCoreTools.BlendingToOne(m_Panel, "alpha", 0.25f, EaseType.EaseOutSine, 0.0f, 1, true, FadeInFinish, null, false, false);
    }

    protected void FadeInFinish()
    {
        TMaskUI.s_IsCanInput = true;
    }

    public void FadeOut()
    {
        TMaskUI.s_IsCanInput = false;
        // Killing the tweens keeps an unfinished fade-in from calling FadeInFinish and re-enabling
        // input in the middle of this fade-out.
        HOTween.Kill(m_Panel);
        TCoreTools.BlendingToZero(m_Panel, "alpha", 0.25f, EaseType.EaseOutSine, 0.0f, 1, true, FadeOutFinish, null, false, false);
    }

    /// <summary>
    /// The chosen page or the details open only after this panel is gone.
    /// </summary>
    protected void FadeOutFinish()
    {
        TMaskUI.s_IsCanInput = true;
        gameObject.SetActive(false);
        TMaskUI.Instance.DeleteMaskUI(TMaskUI.MASK_TYPE.ROLE_CHECk);

        // m_IsShowInfo is checked first, so if both choices were set the details would open and
        // the page change would be skipped.
        if (m_IsShowInfo)
        {
            TPrefabLoader.LoadPrefabWithInstance("UI/RoleInfo", string.Empty, LoadRoleInfoFinish, "Load Prefab");
        }
        else if (e_NextStatus != TBackbagUI.STATUS_TYPE.NORMAL && TBackbagUI.Instance != null)
        {
            // Only POWERUP or EVOLUTION can reach here, since the handlers set no other status;
            // with no TBackbagUI instance the choice is dropped.
            TBackbagUI.Instance.ChangSataus(e_NextStatus);
        }
    }

    /// <summary>
    /// The details return to this panel when closed (BACK_TYPE.ROLE_DETAIL).
    /// </summary>
    protected void LoadRoleInfoFinish(GameObject iObj)
    {
        // A null object is ignored and nothing opens.
        if (iObj == null)
        {
            return;
        }

        TRoleInfoUI _Role = iObj.GetComponent<TRoleInfoUI>();
        if (_Role != null)
        {
            TCoreTools.AddChild(TSystem.Instance.GameUISystem.transform, iObj.transform);
            _Role.e_BackType = TRoleInfoUI.BACK_TYPE.ROLE_DETAIL;
            _Role.Initial(TBackbagUI.s_SelectMember, Vector3.zero);
        }
        else
        {
            // An object without TRoleInfoUI is destroyed, not left unparented in the scene.
            Destroy(iObj);
        }
    }

    protected void OnInfoClick(GameObject iObj)
    {
        // Every handler returns while s_IsCanInput is false, so clicks during either fade do
        // nothing.
        if (TMaskUI.s_IsCanInput == false) return;
        TAudioManager.Instance.PlaySound(TGlobalEnum.SE_TYPE.SE01002.ToString(), 1);
        m_IsShowInfo = true;
        TMaskUI.Instance.DisableMaskUI(TMaskUI.MASK_TYPE.ROLE_CHECk);
    }

    protected void OnPowerUpClick(GameObject iObj)
    {
        if (TMaskUI.s_IsCanInput == false) return;
        TAudioManager.Instance.PlaySound(TGlobalEnum.SE_TYPE.SE01002.ToString(), 1);
        e_NextStatus = TBackbagUI.STATUS_TYPE.POWERUP;
        // Tutorial 2 frames this button at step 10 and goes on when it is pressed.
        if (TTutorial2.Instance != null && TTutorial2.Instance.e_Step == TTutorial2.STEP_TYPE.TUTORIAL_10)
            TTutorial2.Instance.Next();
        // The tutorial step advances before the mask is disabled, with the choice already stored
        // for FadeOutFinish.
        TMaskUI.Instance.DisableMaskUI(TMaskUI.MASK_TYPE.ROLE_CHECk);
    }

    protected void OnEvolutionClick(GameObject iObj)
    {
        if (TMaskUI.s_IsCanInput == false) return;
        TAudioManager.Instance.PlaySound(TGlobalEnum.SE_TYPE.SE01002.ToString(), 1);
        e_NextStatus = TBackbagUI.STATUS_TYPE.EVOLUTION;
        // Tutorial 2 frames this button at step 31 and goes on when it is pressed.
        if (TTutorial2.Instance != null && TTutorial2.Instance.e_Step == TTutorial2.STEP_TYPE.TUTORIAL_31)
            TTutorial2.Instance.Next();
        TMaskUI.Instance.DisableMaskUI(TMaskUI.MASK_TYPE.ROLE_CHECk);
    }

    protected void OnBackClick(GameObject iObj)
    {
        if (TMaskUI.s_IsCanInput == false) return;
        // Back leaves both choices unset, so FadeOutFinish only hides the panel and deletes the
        // mask.
        TAudioManager.Instance.PlaySound(TGlobalEnum.SE_TYPE.SE01004.ToString(), 1);
        TMaskUI.Instance.DisableMaskUI(TMaskUI.MASK_TYPE.ROLE_CHECk);
    }
}
