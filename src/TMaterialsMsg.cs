/*
 * Panel for MATERIALS_MSG. It shows a role's name and localized text for an ID passed through
 * TMaskUI's FadeIn message, fading its UIPanel in and out with HOTween while TMaskUI.s_IsCanInput
 * blocks clicks. Once faded out, it hides itself and has TMaskUI destroy its slot.
 */
using UnityEngine;
using Holoville.HOTween;


public class TMaterialsMsg : MonoBehaviour 
{
    protected static TMaterialsMsg s_Instance = null;

    public UILabel m_Title = null;
    public UILabel m_Contents = null;
    public UISprite m_Board = null;
    public UIPanel m_Panel = null;

    //-------------------------------------------------------------------
    // Operator
    public static TMaterialsMsg Instance
    {
        get { return s_Instance; }
    }

    // Use this for initialization
    protected void Awake()
    {
        if (s_Instance == null)
        {
            s_Instance = this;
        }
        else
        {
            Destroy(this);
        }
    }

    public void FadeIn(string iID)
    {
        TRoleDataCenter.TRoleData lData = TRoleDataCenter.Instance.GetData(iID);
        // An ID without role data skips the fade and goes straight to the teardown in
        // FadeOutFinish.
        if (lData == null)
        {
            FadeOutFinish();
            return;
        }

        TMaskUI.s_IsCanInput = false;

        m_Title.text = lData.Name;
        m_Contents.text = TLocalizationSystem.Instance.GetText(iID);

        m_Panel.alpha = 0f;
        TCoreTools.BlendingToOne(m_Panel, "alpha", 0.5f, EaseType.EaseOutSine, 0, 1, true, FadeInFinish);
    }

    protected void FadeInFinish()
    {
        TMaskUI.s_IsCanInput = true;
    }

    public void FadeOut()
    {
        TMaskUI.s_IsCanInput = false;
        // Stops a fade-in still running on the panel so the two tweens do not fight over alpha.
        HOTween.Kill(m_Panel);
        TCoreTools.BlendingToZero(m_Panel, "alpha", 0.5f, EaseType.EaseOutSine, 0, 1, true, FadeOutFinish);
    }

    protected void FadeOutFinish()
    {
        TMaskUI.s_IsCanInput = true;
        TPressHeadShowRole.s_IsGetInfo = false;
        gameObject.SetActive(false);
        // Emptying the slot means the next MATERIALS_MSG request loads the prefab again.
        TMaskUI.Instance.DeleteMaskUI(TMaskUI.MASK_TYPE.MATERIALS_MSG);
    }

    public void Click()
    {
        if (TMaskUI.s_IsCanInput == false)
            return;

        FadeOut();
    }
}
