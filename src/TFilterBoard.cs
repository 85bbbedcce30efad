/*
 * Slides a filter panel in from off screen, fills its icon slots from
 * TSequenceAndFilter.s_FilterTypeList, and slides it back out. FadeIn offsets the board and sets a
 * flag. The next Update then starts the tween back to the position cached in Awake. Both fade
 * paths block input through TMaskUI.s_IsCanInput, and FadeInFinish or FadeOutFinish turn it back
 * on.
 */
using UnityEngine;
using static TGlobalEnum;

public class TFilterBoard : MonoBehaviour
{
    public TFilterListInfo[] m_FilterInfoAry = new TFilterListInfo[5];
    public GameObject m_FilterBoard = null;
    protected Vector3 m_FilterBoardPos = Vector3.zero;
    protected bool m_IsReadyFadeIn = false;

    protected static TFilterBoard s_Instance = null; 
    public static TFilterBoard Instance
    {
        get
        {
            return s_Instance;
        }
    }
   
    void Awake()
    {
        if (s_Instance == null)
        {
            s_Instance = this;

            // Cached once so every slide-in returns to the position the board had in the scene,
            // however far earlier slides moved it.
            m_FilterBoardPos = m_FilterBoard.transform.localPosition;
        }
        else
        {
            Destroy(this.gameObject);
        }
    }

    public void FadeIn()
    {
        TMaskUI.s_IsCanInput = false;

        Claer();

        // Pushes the board along +x by the wider of target and screen width; with target 720 and
        // screen 1080 it moves by 1080, so the slide starts out of view at any resolution.
        m_FilterBoard.transform.localPosition += new Vector3(Mathf.Max(TSystem.Instance.m_TargetResolution.x, Screen.width), 0, 0);

        if (TSequenceAndFilter.s_FilterTypeList != null
        &&  TSequenceAndFilter.s_FilterTypeList.Count != 0)
        {
            for (int i = 0; i < m_FilterInfoAry.Length; i++)
            {
                // Slots past the list's length stay closed from Claer; a 2-entry list fills slots
                // 0 and 1 only.
                if (i <= TSequenceAndFilter.s_FilterTypeList.Count - 1)
                {
                    m_FilterInfoAry[i].ChangePic((FILTER_TYPE)TSequenceAndFilter.s_FilterTypeList[i]);
                }
            }
        }
        else
        {
            // With no filters, input is restored and the filter mask is removed right away.
            FadeOutFinish();
        }

        m_IsReadyFadeIn = true;
    }

    public void Claer()
    {
        for (int i = 0; i < m_FilterInfoAry.Length; i++)
        {
            m_FilterInfoAry[i].ClosePic();
        }
    }

    void Update()
    {
        if (m_IsReadyFadeIn == true)
        {
            float lTimeValue = TGlobal.s_UISliderTime * 0.5f;
            TCoreTools.LocalPositionTo(m_FilterBoard.transform, m_FilterBoardPos, TGlobal.s_UISliderTime, Holoville.HOTween.EaseType.EaseOutSine, lTimeValue, 1, true, FadeInFinish, null, false, false);

            m_IsReadyFadeIn = false;
        }
    }

    public void FadeOut()
    {
        TMaskUI.s_IsCanInput = false;
        Holoville.HOTween.HOTween.Kill(m_FilterBoard);

        // Slides out from wherever the board is now, not from the cached position, so an
        // interrupted slide-in still ends off screen.
        TCoreTools.LocalPositionTo(m_FilterBoard.transform, m_FilterBoard.transform.localPosition + new Vector3(Mathf.Max(TSystem.Instance.m_TargetResolution.x, Screen.width), 0, 0), TGlobal.s_UISliderTime, Holoville.HOTween.EaseType.EaseOutSine, 0f, 1, true, FadeOutFinish, null, false, false);
    }

    protected void FadeInFinish()
    {
        TMaskUI.s_IsCanInput = true;
    }

    protected void FadeOutFinish()
    {
        TMaskUI.s_IsCanInput = true;
        TMaskUI.Instance.DeleteMaskUI(TMaskUI.MASK_TYPE.FILTER_BOARD);
        Resources.UnloadUnusedAssets();
    }

    public void Close()
    {
        this.gameObject.SetActive(false);
    }

    public void Open()
    {
        this.gameObject.SetActive(true);
    }
}
