/*
 * Builds the role catalogue as a grid of cloned cells, one per role that is on shelf, and fades it
 * in and out with only one instance kept. FadeIn activates the panel, creates every cell and sets
 * a flag that the next Update turns into one scale-and-fade tween per cell; the last cell's tween
 * drops the menu mask. While the catalogue is shown, FixedUpdate toggles each cell's sprites by
 * clip visibility, which relies on the two lists staying index-aligned. FadeOut fades the whole
 * panel, and FadeOutFinish destroys the cells, runs the callback and destroys the panel.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Holoville.HOTween;
using Holoville.HOTween.Core;

public class TRoleManualPanel : MonoBehaviour
{
    /// <summary>
    /// Cells per grid row; CreateRoleInfo wraps to a new row after this many.
    /// </summary>
    protected const int ROW_COUNT = 5;				//一行的顯示格數
    protected static TRoleManualPanel s_Instance;
    public static TRoleManualPanel Instance
    {
        get
        {
            return s_Instance;
        }

    }
    //===實例物件(s)
    public UIPanel m_Panel;         //滾動條遮罩
    public UIWidget m_Source;		//複製單位之源物件
    public Vector3 m_Offset;		//複製單位間距數值

    protected event Action m_RoleFadeOutCallBack;       //淡出後要執行之事件


    protected bool m_IsReadyFadeIn;					//是否執行淡入
    protected List<UIWidget> m_RoleList = new List<UIWidget>();			//存放於Scroll View中的Item們
    /// <summary>
    /// Index i here matches index i in m_RoleList, because CreateRoleInfo appends to both lists
    /// together.
    /// </summary>
    protected List<TRoleManualInfo> m_RoleManualList = new List<TRoleManualInfo>();   //存放角色信息用的

    private void Awake()
    {
        if (s_Instance == null)
        {
            s_Instance = this;
        }
        else
        {
            Destroy(this);
        }
        // The panel starts hidden, so Update and FixedUpdate run only after FadeIn activates it.
        transform.gameObject.SetActive(false);
    }
    private void OnDestroy()
    {
        if (s_Instance == this)
        {
            s_Instance = null;
        }

        m_RoleList.Clear();
        m_RoleList = null;
        m_RoleManualList.Clear();
        m_RoleManualList = null;

        m_Source = null;
    }

    private void Update()
    {
        if (m_IsReadyFadeIn == true)
        {
            // Every cell tweens at once with no delay over twice the slide time, and the last
            // cell's scale tween calls FadeInFinish.
            for (int i = 0; i < m_RoleList.Count; i++)
            {
                UIWidget target = m_RoleList[i];
                target.gameObject.SetActive(true);
                target.alpha = 0.0f;
                if (i == m_RoleList.Count - 1)
                {
                    TCoreTools.LocalScaleTo(target.transform, Vector3.one, TGlobal.s_UISliderTime * 2, EaseType.EaseOutSine, 0, 1,
                        true, FadeInFinish, null, false, false);
                }
                else
                {
                    TCoreTools.LocalScaleTo(target.transform, Vector3.one, TGlobal.s_UISliderTime * 2, EaseType.EaseOutSine, 0, 1,
                        true, null, null, false, false);
                }

                TCoreTools.BlendingToOne(target, "alpha", TGlobal.s_UISliderTime * 2, EaseType.EaseOutSine, 0, 1, true, null, null, false, false);
            }
            // With no cells, no tween would report the end, so the mask is released here directly.
            if (m_RoleList.Count == 0)
            {
                FadeInFinish();
            }
            m_IsReadyFadeIn = false;
        }
    }

    private void FixedUpdate()
    {
        if (m_Panel != null)
        {
            for (int i = 0; i < m_RoleList.Count; i++)
            {
                if (m_Panel.IsVisible(m_RoleList[i]) == true)
                {
                    m_RoleManualList[i].SwitchVisible(true);
                }
                else
                {
                    m_RoleManualList[i].SwitchVisible(false);
                }
            }
        }
    }

    #region === 淡入淡出 ===
    public void FadeIn()
    {
        TMainMenuUI.Instance.EnableMask(null);

        m_IsReadyFadeIn = true;

        m_Panel.transform.localPosition = Vector3.zero;
        m_Panel.clipOffset = Vector2.zero;
        m_Panel.alpha = 1.0f;
        // The source must be active while it is cloned so that each copy is created active.
        m_Source.gameObject.SetActive(true);
        transform.gameObject.SetActive(true);

        foreach (KeyValuePair<string, TRoleDataCenter.TRoleData> item in TRoleDataCenter.Instance.DataMap)
        {
            TDebug.Log(item.Value.DataID);
            CreateRoleInfo(item.Value, true);
        }
        // Hides the template once every clone is made; the clones keep their own active state.
        m_Source.cachedGameObject.SetActive(false);
    }
    protected void CreateRoleInfo(TRoleDataCenter.TRoleData iRoleData, bool iIsConnect)
    {
        // A role with OnShelf 0 gets no cell and takes no grid slot.
        if (iRoleData.OnShelf == 0)       //角色未上架不显示
        {
            return;
        }

        // The first cell sits on the source position, which is also what the grid formula gives
        // for index 0.
        if (m_RoleList.Count == 0)
        {
            m_Source.alpha = 1.0f;
            GameObject target = GameObject.Instantiate(m_Source.gameObject) as GameObject;
            TCoreTools.AddChild(m_Panel.transform, target.transform);
            target.transform.localPosition = m_Source.transform.localPosition;
            UIWidget tmpUI = target.GetComponent<UIWidget>();
            if (tmpUI != null)
            {
                m_RoleList.Add(tmpUI);
                m_RoleManualList.Add(tmpUI.GetComponent<TRoleManualInfo>());
            }
            TRoleManualInfo tmpInfo = target.GetComponent<TRoleManualInfo>();
            if (tmpInfo != null)
            {
                tmpInfo.RoleInitial(iRoleData, iIsConnect);
            }
        }
        else
        {
            GameObject target = GameObject.Instantiate(m_Source.gameObject) as GameObject;
            TCoreTools.AddChild(m_Panel.transform, target.transform);

            // The grid slot comes from the current count: the seventh cell (count 6) lands at
            // column 1, row 1, so at source + (offset.x, offset.y).
            int x = m_RoleList.Count % ROW_COUNT;
            int y = m_RoleList.Count / ROW_COUNT;
            target.transform.localPosition = m_Source.transform.localPosition + new Vector3(x * m_Offset.x, y * m_Offset.y, 0);
            UIWidget wTarget = target.GetComponent<UIWidget>();
            if (wTarget != null)
            {
                m_RoleList.Add(wTarget);
                m_RoleManualList.Add(wTarget.GetComponent<TRoleManualInfo>());
            }
            TRoleManualInfo tmpInfo = wTarget.GetComponent<TRoleManualInfo>();
            if (tmpInfo != null)
            {
                tmpInfo.RoleInitial(iRoleData, iIsConnect);
            }
        }
    }

    protected void FadeInFinish()
    {
        TMainMenuUI.Instance.DisableMask();
    }

    public void FadeOut(Action iCallBack)
    {
        TMainMenuUI.Instance.EnableMask(null);
        // The whole panel's alpha fades rather than each cell's, and FadeOutFinish runs when it
        // reaches zero.
        TCoreTools.BlendingToZero(m_Panel, "alpha", TGlobal.s_UISliderTime, EaseType.EaseOutSine, 0, 1, true, FadeOutFinish, null, false, false);

        if (iCallBack != null)
        {
            // Callbacks added with += accumulate and run together in FadeOutFinish, which then
            // clears them.
            m_RoleFadeOutCallBack += iCallBack;
        }
    }

    protected void FadeOutFinish()
    {
        if (m_RoleList.Count != 0)
        {
            //===移除角色列表(s)
            for (int i = 0; i < m_RoleList.Count; i++)
            {
                GameObject.Destroy(m_RoleList[i].gameObject);
            }
            m_RoleList.Clear();
            m_RoleManualList.Clear();
            //===移除角色列表(e)
        }
        TMainMenuUI.Instance.DisableMask();
        if (m_RoleFadeOutCallBack != null)
        {
            m_RoleFadeOutCallBack();
            m_RoleFadeOutCallBack = null;
        }
        // Destroys the panel itself, so a later showing needs a new instance.
        GameObject.Destroy(this.gameObject);
        Resources.UnloadUnusedAssets();
    }
    #endregion //=== 淡入淡出 ===

}
