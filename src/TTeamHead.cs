/*
 * Runs a sideways carousel of team head groups for picking one of five teams, as a singleton. Move
 * slides every group by m_PosX to the left or right, and when the last group's tween ends
 * MoveFinish makes the group now at x = 0 select its team. It then wraps any group pushed past
 * m_PosX on either side to the opposite side with the neighbouring team. Initial lays the groups
 * out at -m_PosX, 0 and m_PosX by their position type, and both paths refresh the page circles.
 * e_Type reads MOVE while a slide runs and NONE after it.
 */
using UnityEngine;
using Holoville.HOTween;

public class TTeamHead : MonoBehaviour {
    public enum STATUS_TYPE
    {
        NONE = 0,   
        MOVE,
        SHOW,
        LEFT,
        RIGHT,
        MAX
    }

    protected static TTeamHead s_Instance = null;
    /// <summary>
    /// Spacing between neighbouring groups; a group farther than this from the centre has left the
    /// carousel and gets wrapped.
    /// </summary>
    protected const float m_PosX = 315f;

    public STATUS_TYPE e_Type;
    public TTeamHeadGroup[] m_TeamHeadGroup;

    public UISprite[] m_Circles;

    public static TTeamHead Instance
    {
        get
        {
            return s_Instance;
        }
    }

    // Use this for initialization
    void Awake()
    {
        if (s_Instance == null)
        {
            s_Instance      = this;
            e_Type          = STATUS_TYPE.NONE;
        }
        else
        {
            Destroy(gameObject);
        }
    }

    /// <summary>
    /// NONE and MOVE only record the type; SHOW also plays the sound but moves nothing. With an
    /// empty m_TeamHeadGroup no tween carries MoveFinish, so e_Type stays at the requested
    /// direction.
    /// </summary>
    public void Move(STATUS_TYPE ieType)
    {
        e_Type = ieType;

        if (ieType == STATUS_TYPE.NONE || ieType == STATUS_TYPE.MOVE)
        {
            return;
        }

        TAudioManager.Instance.PlaySound("SE01011");

        if (ieType == STATUS_TYPE.LEFT)
        {
            for (int i = 0; i < m_TeamHeadGroup.Length; i++)
            {
                e_Type = STATUS_TYPE.MOVE;
                TTeamHeadGroup tempSprite = m_TeamHeadGroup[i];

                // All tweens share the same duration and zero delay, so they end together and one
                // callback on the last group is enough.
                if (i == m_TeamHeadGroup.Length - 1)
                {
                    TCoreTools.LocalPositionTo(tempSprite.transform,
                        tempSprite.transform.localPosition - new Vector3(m_PosX, 0f, 0f), 
                        TGlobal.s_UISliderTime, EaseType.EaseOutQuart, 0f, 1, true, MoveFinish);
                }
                else
                {
                    TCoreTools.LocalPositionTo(tempSprite.transform,
                        tempSprite.transform.localPosition - new Vector3(m_PosX, 0f, 0f), 
                        TGlobal.s_UISliderTime, EaseType.EaseOutQuart, 0f, 1, true);
                }
            }
        }
        else if (ieType == STATUS_TYPE.RIGHT)
        {
            for (int i = 0; i < m_TeamHeadGroup.Length; i++)
            {
                e_Type = STATUS_TYPE.MOVE;
                TTeamHeadGroup tempSprite = m_TeamHeadGroup[i];

                if (i == m_TeamHeadGroup.Length - 1)
                {
                    TCoreTools.LocalPositionTo(tempSprite.transform,
                        tempSprite.transform.localPosition + new Vector3(m_PosX, 0f, 0f), 
                        TGlobal.s_UISliderTime, EaseType.EaseOutQuart, 0f, 1, true, MoveFinish);
                }
                else
                {
                    TCoreTools.LocalPositionTo(tempSprite.transform,
                        tempSprite.transform.localPosition + new Vector3(m_PosX, 0f, 0f), 
                        TGlobal.s_UISliderTime, EaseType.EaseOutQuart, 0f, 1, true);
                }    
            }
        }
    }

    /// <summary>
    /// With groups at -315, 0 and 315, a left move puts them at -630, -315 and 0: the group at 0
    /// selects its m_TeamIndex, and the one at -630 jumps to 315 showing SelectTeamIndex + 1.
    /// </summary>
    protected void MoveFinish()
    {
        int tempIndex = 0;
        for (int i = 0; i < m_TeamHeadGroup.Length; i++)
        {
            TTeamHeadGroup tempSprite = m_TeamHeadGroup[i];
            if (tempSprite.transform.localPosition.x == 0f)
            {
                tempIndex = tempSprite.m_TeamIndex;
                TPlayer.Instance.SelectTeam(tempIndex);
                tempSprite.SetTeam(TPlayer.Instance.PlayerData.SelectTeamIndex);
            }
        }

        for (int i = 0; i < m_TeamHeadGroup.Length; i++)
        {
            TTeamHeadGroup tempSprite = m_TeamHeadGroup[i];

            if (tempSprite.transform.localPosition.x > m_PosX)
            {
                tempSprite.transform.localPosition = new Vector3(-m_PosX, 0f, 0f);
                tempSprite.SetTeam(TPlayer.Instance.PlayerData.SelectTeamIndex - 1);
                
            }
            else if (tempSprite.transform.localPosition.x < -m_PosX)
            {
                tempSprite.transform.localPosition = new Vector3(m_PosX, 0f, 0f);

                tempSprite.SetTeam(TPlayer.Instance.PlayerData.SelectTeamIndex + 1);
            }
        }

        ChangeCircles();
        e_Type = STATUS_TYPE.NONE;
    }

    /// <summary>
    /// Team indices wrap over 0 to 4: with team 0 selected the left group shows 4 and the right
    /// group 1; with team 4 selected the right group shows 0.
    /// </summary>
    public void Initial()
    {
        ChangeCircles();

        for (int i = 0; i < m_TeamHeadGroup.Length; i++)
        {
            TTeamHeadGroup tempSprite = m_TeamHeadGroup[i];
            if (tempSprite.e_PosType == TTeamHeadGroup.POS_TYPE.CENTER)
            {
                tempSprite.SetTeam(TPlayer.Instance.PlayerData.SelectTeamIndex);
                tempSprite.transform.localPosition = Vector3.zero;
            }
            else if (tempSprite.e_PosType == TTeamHeadGroup.POS_TYPE.LEFT)
            {
                tempSprite.transform.localPosition = new Vector3(-m_PosX, 0f, 0f);

                int tempTeamIndex = TPlayer.Instance.PlayerData.SelectTeamIndex - 1;

                if (tempTeamIndex < 0)
                {
                    tempTeamIndex = 4;
                }

                tempSprite.SetTeam(tempTeamIndex);
            }
            else if (tempSprite.e_PosType == TTeamHeadGroup.POS_TYPE.RIGHT)
            {
                tempSprite.transform.localPosition = new Vector3(m_PosX, 0f, 0f);

                int tempTeamIndex = TPlayer.Instance.PlayerData.SelectTeamIndex + 1;

                if (tempTeamIndex >= 5)
                {
                    tempTeamIndex = 0;
                }

                tempSprite.SetTeam(tempTeamIndex);
            }
        }
    }

    /// <summary>
    /// Lights the circle whose index is the selected team; m_Circles needs at least five entries.
    /// </summary>
    protected void ChangeCircles()
    {
        for (int i = 0; i < 5; i++)
        {
            if (i == TPlayer.Instance.PlayerData.SelectTeamIndex)
            {
                m_Circles[i].spriteName = "Common_PageOn";
            }else
            {
                m_Circles[i].spriteName = "Common_PageOff";
            }
        }
    }
}
