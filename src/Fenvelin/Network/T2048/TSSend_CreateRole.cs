using System;
using System.Text;
using Fenvelin.Network.T2048;
using Fenvelin;

namespace Fenvelin.Network.T2048
{
    /// <summary>
    /// Reply to TCSend_CreateRole: the starter role and the team name are stored. The server sends
    /// TSSend_SynchronizeTeamData with the starter's slot before this reply.
    /// Ints: serial number, exp, skill level of the starter role.
    /// Strings: role ID, team name.
    /// </summary>
    public class TSSend_CreateRole : TSActionBase
    {
        public TSSend_CreateRole()
        {
        }

        public override void run(TSClient iClient)
        {
            int tOffset = 0;
            int tNewOffset2 = 0;

            int tSerialNumber = this.GetInt(tOffset++);
            int tExp = this.GetInt(tOffset++);
            int tSkillLevel = this.GetInt(tOffset++);
            string tRoleID = this.GetString(tNewOffset2++);
            string tTeamName = this.GetString(tNewOffset2++);

            if (!TPlayer.Instance.AddMember(TRoleDataCenter.Instance.GetData(tRoleID), tExp, tSerialNumber, (int)TPlayerData.STATUS_TYPE.NONE, tSkillLevel, true))
            {
                TDebug.Error("找不到角色資料 : " + tRoleID);
            }

            TPlayer.Instance.PlayerData.m_PlayerName = tTeamName;

            // CREATE_ROLE moves on to the gacha tutorial.
            TPlayer.Instance.TutorialNextStep();

            // Read by TCreateRoleUI.Update, which prepares the data and leaves the screen.
            TCreateRoleUI.s_ReadyChangeModule = true;

            TDebug.Log("[Action End]--TSSend_CreateRole");
        }
    }
}
