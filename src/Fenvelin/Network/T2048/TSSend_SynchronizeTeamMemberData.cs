using System;
using System.Text;
using Fenvelin.Network.T2048;
using Fenvelin;

namespace Fenvelin.Network.T2048
{
    /// <summary>
    /// Reply to TCSend_RequestSynchronizeTeamMemberData: every role the player owns, replacing the list.
    /// Ints: count, then per role: serial number, exp, status (TPlayerData.STATUS_TYPE flags), skill level.
    /// Strings: per role: role ID.
    /// </summary>
    public class TSSend_SynchronizeTeamMemberData : TSActionBase
    {
        public TSSend_SynchronizeTeamMemberData()
        {
        }

        public override void run(TSClient iClient)
        {
            int tOffset = 0;
            int tNewOffset2 = 0;

            TPlayer.Instance.PlayerData.m_MemberList.Clear();

            int tCount = this.GetInt(tOffset++);
            for (int i = 0; i < tCount; i++)
            {
                int tSerialNumber = this.GetInt(tOffset++);
                int tExp = this.GetInt(tOffset++);
                int tStatus = this.GetInt(tOffset++);
                int tSkillLevel = this.GetInt(tOffset++);
                string tRoleID = this.GetString(tNewOffset2++);

                // An unknown role is skipped after its fields are read, so later entries stay in step.
                if (!TPlayer.Instance.AddMember(TRoleDataCenter.Instance.GetData(tRoleID), tExp, tSerialNumber, tStatus, tSkillLevel))
                {
                    TDebug.Error("找不到角色資料 : " + tRoleID);
                }
            }

            TGameManager.Instance.RefreshSynDataType(TGameManager.SYN_DATA_TYPE.TEAM_MEMBER);

            TDebug.Log("[Action End]--TSSend_SynchronizeTeamMemberData");
        }
    }
}
