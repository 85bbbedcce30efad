/*
 * Shows one team member's head icon and turns a long press on it into a role info panel, while a
 * horizontal drag asks the shared team head controller to shift. OnPress records the press time
 * and enables the component so FixedUpdate can measure how long it is held. OnDrag resets that
 * time and marks the state DRAG, and LoadFinish destroys the loaded panel unless the state is
 * still PRESS when loading completes.
 */
using UnityEngine;

public class TTeamHeadInfo : MonoBehaviour 
{
    public enum STATUS_TYPE
    {
        NONE,
        PRESS,
        DRAG,
        CLICK,
        MAX
    }

    protected STATUS_TYPE e_Type;

    /// <summary>
    /// The x distance a single drag event must reach, in either direction, before it counts as a
    /// swipe.
    /// </summary>
    protected const float MOVE_RANGE = 15.0f;
    
    protected TPlayerData.TMember m_MemberData;

    public UISprite m_Head;

    protected GameObject m_RoleObj;
    protected float m_Time;

    public void Initial(TPlayerData.TMember iMember)
    {
        m_Head.gameObject.SetActive(true);

        // For an empty slot the icon is hidden and the member data is cleared, so FixedUpdate
        // never opens a panel for it.
        if (iMember.e_Status == TPlayerData.STATUS_TYPE.NONE)
        {
            m_Head.gameObject.SetActive(false);
            m_MemberData = null;

            return;
        }

        UIAtlas t_Atlas = TGameInitial.GetHeadAtlas(iMember.RoleData.Rare);
        if (t_Atlas != null)
        {
            m_Head.atlas = t_Atlas;
        }

        m_Head.spriteName = iMember.m_RoleID;

        // Member data is looked up by matching the role ID against the sprite name. If no entry
        // matches, m_MemberData keeps its earlier value.
        for (int i = 0; i < TPlayer.Instance.PlayerData.m_MemberList.Count; i++)
        {
            if (TPlayer.Instance.PlayerData.m_MemberList[i].m_RoleID == m_Head.spriteName)
            {
                m_MemberData = TPlayer.Instance.PlayerData.m_MemberList[i];
                break;
            }
        }
    }

    void FixedUpdate()
    {
        // Fires once the hold lasts at least s_PRESS_TIME. Disabling the component afterwards
        // stops FixedUpdate from starting the load again on every step.
        if (e_Type == STATUS_TYPE.PRESS
        && Time.time - m_Time >= TGlobal.s_PRESS_TIME
        && m_MemberData != null)
        {
            TPrefabLoader.LoadPrefabWithInstance("UI/RoleInfo", string.Empty, LoadFinish, "Load Prefab", true);
            TAudioManager.Instance.PlaySound(TGlobalEnum.SE_TYPE.SE01003.ToString(), 1);

            this.enabled = false;
        }
    }

    void OnPress(bool iIsPress)
    {
        if (iIsPress == true)
        {
            e_Type = STATUS_TYPE.PRESS;
            m_Time = Time.time;
            this.enabled = true;
        }
        else
        {
            this.enabled = false;
        }
    }

    void OnClick()
    {
        e_Type = STATUS_TYPE.CLICK;
    }

    void OnDrag(Vector2 delta)
    {
        // Each drag event restarts the hold timer, so a press that keeps moving never reaches the
        // long-press time.
        m_Time = Time.time;
        if (delta.x >= MOVE_RANGE)
        {
            e_Type = STATUS_TYPE.DRAG;
            // A move is only requested while the controller is idle, which keeps repeated drag
            // events from stacking moves.
            if (TTeamHead.Instance.e_Type == TTeamHead.STATUS_TYPE.NONE)
            {
                TTeamHead.Instance.Move(TTeamHead.STATUS_TYPE.RIGHT);
            }
        }
        else if (delta.x <= -MOVE_RANGE)
        {
            e_Type = STATUS_TYPE.DRAG;
            if (TTeamHead.Instance.e_Type == TTeamHead.STATUS_TYPE.NONE)
            {
                TTeamHead.Instance.Move(TTeamHead.STATUS_TYPE.LEFT);
            }
        }
    }

    protected void LoadFinish(GameObject iObj)
    {
        if (iObj == null)
        {
            return;
        }
        m_RoleObj = iObj;
        TRoleInfoUI t_RoleInfo = iObj.GetComponent<TRoleInfoUI>();

        // The state is checked again because a click or drag during the load changes e_Type. In
        // that case the panel is discarded.
        if (e_Type == STATUS_TYPE.PRESS)
        {
            if (t_RoleInfo != null)
            {
                TCoreTools.AddChild(TSystem.Instance.GameUISystem.transform, iObj.transform);
                // The icon's viewport position is passed to the panel so it can place itself
                // relative to the pressed head.
                Vector3 t_Pos = TSystem.Instance.m_GameUICamera.WorldToViewportPoint(transform.position);

                t_RoleInfo.Initial(m_MemberData, t_Pos);
            }
            else
            {
                Destroy(iObj);
            }
        }
        else
        {
            Destroy(iObj);
        }
    }
}
