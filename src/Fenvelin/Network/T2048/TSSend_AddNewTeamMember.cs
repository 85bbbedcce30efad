/*
 * Adds the members listed in the reply to the local player. For each entry it reads a role ID
 * string and four ints, looks the role up in TRoleDataCenter, and calls TPlayer.AddMember. An
 * entry with an unknown role, an off-shelf role or a failed add is logged and skipped, and the
 * remaining entries still go through.
 */
using System;
using System.Text;
using Fenvelin.Network.T2048;
using Fenvelin;

namespace Fenvelin.Network.T2048
{
    public class TSSend_AddNewTeamMember : TSActionBase
    {
        public TSSend_AddNewTeamMember()
        {
        }

        public override void run(TSClient iClient)
        {
            int tOffset = 0;
            int tNewOffset = 0;

            // 更新數量
            int tCount = this.GetInt(tOffset++);
            TDebug.Log("[Action Start]--TSSend_AddNewTeamMember : " + tCount);

            // The ints follow the count, so entry i reads ints 1+4i to 4+4i and string i. For i =
            // 1 that is ints 5 to 8 and string 1.
            for (int i = 0; i < tCount; i++)
            {
                string tRoleID = this.GetString(tNewOffset++);
                int tLevel = this.GetInt(tOffset++);
                int tExp = this.GetInt(tOffset++);
                int tSKillLevel = this.GetInt(tOffset++);
                int tSKill2Level = this.GetInt(tOffset++);

                TRoleDataCenter.TRoleData tData = TRoleDataCenter.Instance.GetData(tRoleID);
                if (tData == null)
                {
                    TDebug.Error("找不到角色資料 : " + tRoleID);

                    continue;
                }
                if (tData.OnShelf == 0)
                {
                    TDebug.Error("角色未開放，請確認資料是否與伺服器同步 : " + tRoleID);

                    continue;
                }

                if (!TPlayer.Instance.AddMember(tData, tLevel, tExp, tSKillLevel, tSKill2Level, true))
                {
                    TDebug.Error("建立成員失敗 : " + tRoleID);
                    continue;
                }
            }

            TDebug.Log("[Action End]--TSSend_AddNewTeamMember");
        }
    }
}
