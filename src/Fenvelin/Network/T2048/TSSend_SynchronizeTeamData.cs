using System;
using System.Text;
using Fenvelin.Network.T2048;
using Fenvelin;

namespace Fenvelin.Network.T2048
{
    /// <summary>
    /// Reply to TCSend_RequestSynchronizeTeamData: the five teams by member serial numbers.
    /// Ints: selected team index, offer role serial number, then for each of the 5 teams the serial
    /// numbers of its 4 slots (-1 for an empty slot).
    /// </summary>
    public class TSSend_SynchronizeTeamData : TSActionBase
    {
        public TSSend_SynchronizeTeamData()
        {
        }

        public override void run(TSClient iClient)
        {
            int tOffset = 0;

            TPlayer.Instance.PlayerData.SelectTeamIndex = this.GetInt(tOffset++);
            TPlayer.Instance.PlayerData.m_OfferRoleSN = this.GetInt(tOffset++);

            // Only the serial numbers are kept here; TPlayer.DataPrepare fills the slots from them.
            for (int i = 0; i < TPlayer.Instance.PlayerData.m_TeamArray.Length; i++)
            {
                for (int j = 0; j < TPlayer.Instance.PlayerData.m_TeamArray[i].m_MemberSerialNumber.Length; j++)
                {
                    TPlayer.Instance.SetTeamMemberSN(i, j, this.GetInt(tOffset++));
                }
            }

            TGameManager.Instance.RefreshSynDataType(TGameManager.SYN_DATA_TYPE.TEAM);

            TDebug.Log("[Action End]--TSSend_SynchronizeTeamData");
        }
    }
}
