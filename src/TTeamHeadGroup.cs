/*
 * Fills the three head slots of a team display from the player's saved team at a given index,
 * wrapping an out-of-range index around the five teams.
 */
using UnityEngine;

public class TTeamHeadGroup : MonoBehaviour 
{
    public enum POS_TYPE    //位置類型,主要為了區分
    {
        CENTER,
        LEFT,
        RIGHT,
        MAX,
    }
    public POS_TYPE e_PosType;

    public TTeamHeadInfo m_LeaderHead;
    public TTeamHeadInfo m_Member2Head;
    public TTeamHeadInfo m_Member3Head;

    public int m_TeamIndex;

    //iIndex 0~4
    public void SetTeam(int iIndex)
    {
        m_TeamIndex = iIndex;

        // Any index of 5 or more becomes 0 and any negative index becomes 4, so stepping past
        // either end cycles: 5 gives 0, -1 gives 4, and 7 also gives 0.
        if (m_TeamIndex >= 5)
        {
            m_TeamIndex = 0;
        }
        else if (m_TeamIndex < 0)
        {
            m_TeamIndex = 4;
        }
        TPlayerData.TTeam t_Temp = TPlayer.Instance.PlayerData.m_TeamArray[m_TeamIndex];
        // Members after the third fall through the switch and are ignored. Slots the loop never
        // reaches keep whatever they showed before.
        for (int i = 0; i < t_Temp.m_TeamMember.Length; i++)
        {
            switch (i)
            {
                case 0:
                    m_LeaderHead.Initial(t_Temp.m_TeamMember[0]);
                    break;
                case 1:
                    m_Member2Head.Initial(t_Temp.m_TeamMember[1]);
                    break;
                case 2:
                    m_Member3Head.Initial(t_Temp.m_TeamMember[2]);
                    break;
            }
        }
    }
}
