using System;
using System.Text;
using Fenvelin.Network.T2048;
using Fenvelin;

namespace Fenvelin.Network.T2048
{
    /// <summary>
    /// Reply to TCSend_RequestBattleResult: what the cleared battle gave; the dropped roles replace the
    /// earlier battle's.
    /// Ints: rank, coins got, exp got, gems got, coins held, exp held, friend points held, dropped role count,
    /// then per role: exp.
    /// Bytes: per role: new (1 when the role was not owned before).
    /// Strings: per role: role ID.
    /// </summary>
    public class TSSend_SynchronizeBattleResult : TSActionBase
    {
        public static bool s_IsBattleResultReceive = false;

        public TSSend_SynchronizeBattleResult()
        {
        }

        public override void run(TSClient iClient)
        {
            int tOffset = 0;
            int tNewOffset1 = 0;
            int tNewOffset2 = 0;

            int tRank = this.GetInt(tOffset++);
            int tCoin = this.GetInt(tOffset++);
            int tExp = this.GetInt(tOffset++);
            int tGem = this.GetInt(tOffset++);
            int tTotalCoin = this.GetInt(tOffset++);
            int tTotalExp = this.GetInt(tOffset++);
            int tFriendPoint = this.GetInt(tOffset++);
            TResultAgent.Set(tRank, tCoin, tExp, tGem, tTotalCoin, tTotalExp, tFriendPoint);

            TResultAgent.s_DropRoleList.Clear();
            int tCount = this.GetInt(tOffset++);
            for (int i = 0; i < tCount; i++)
            {
                int tRoleExp = this.GetInt(tOffset++);
                byte tIsNew = this.GetByte(tNewOffset1++);
                TResultAgent.AddDropRole(this.GetString(tNewOffset2++), tRoleExp, tIsNew);
            }

            // Set last, so TResultUI shows the values above.
            s_IsBattleResultReceive = true;

            TDebug.Log("[Action End]--TSSend_SynchronizeBattleResult");
        }
    }
}
