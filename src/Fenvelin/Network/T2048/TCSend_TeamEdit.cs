/*
 * Builds a team-edit action: the selected team index, then the serial numbers of the first three
 * members of every team. For example, 4 teams give 1 + 12 = 13 ints.
 */
using Fenvelin.Network.T2048;
using Fenvelin;

namespace Fenvelin.Network.T2048
{
    public class TCSend_TeamEdit : TSActionBase
    {
        public TCSend_TeamEdit()
        {
            AddInt(TPlayer.Instance.PlayerData.SelectTeamIndex);

            for (int i = 0; i < TPlayer.Instance.PlayerData.m_TeamArray.Length; i++)
            {
                AddInt(TPlayer.Instance.PlayerData.m_TeamArray[i].m_TeamMember[0].m_SerialNumber);
                AddInt(TPlayer.Instance.PlayerData.m_TeamArray[i].m_TeamMember[1].m_SerialNumber);
                AddInt(TPlayer.Instance.PlayerData.m_TeamArray[i].m_TeamMember[2].m_SerialNumber);
            }
        }
    }
}
