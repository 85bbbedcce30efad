using System;
using System.Text;
using Fenvelin.Network.T2048;
using Fenvelin;

namespace Fenvelin.Network.T2048
{
    /// <summary>
    /// Reply to TCSend_RequestSynchronizeRoleRecord: the player's record of roles, replacing it.
    /// Ints: count.
    /// Bytes: per role: 1 when the player has got it, else 0.
    /// Strings: per role: role ID.
    /// </summary>
    public class TSSend_SynchronizeRoleRecord : TSActionBase
    {
        public static bool s_IsSynchronized = false;

        public TSSend_SynchronizeRoleRecord()
        {
        }

        public override void run(TSClient iClient)
        {
            int tOffset = 0;
            int tNewOffset1 = 0;
            int tNewOffset2 = 0;

            TPlayer.Instance.PlayerData.m_RoleRecordDir.Clear();

            int tCount = this.GetInt(tOffset++);
            for (int i = 0; i < tCount; i++)
            {
                TPlayerData.TRoleRecord tRecord = new TPlayerData.TRoleRecord();
                tRecord.m_IsGet = this.GetByte(tNewOffset1++) == 1;
                TPlayer.Instance.PlayerData.m_RoleRecordDir[this.GetString(tNewOffset2++)] = tRecord;
            }

            TGameManager.Instance.RefreshSynDataType(TGameManager.SYN_DATA_TYPE.ROLE_RECORD);
            s_IsSynchronized = true;

            TDebug.Log("[Action End]--TSSend_SynchronizeRoleRecord");
        }
    }
}
