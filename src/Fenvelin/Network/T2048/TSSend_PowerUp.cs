using System;
using System.Text;
using Fenvelin.Network.T2048;
using Fenvelin;

namespace Fenvelin.Network.T2048
{
    /// <summary>
    /// Reply to TCSend_PowerUp: the strengthened member's new values; the fed members were already removed.
    /// Ints: serial number, exp, skill level, coins held after paying.
    /// Bytes: result type (TGlobalEnum.POWERUP_RESULT_TYPE), new role stage opened (1 = opened).
    /// </summary>
    public class TSSend_PowerUp : TSActionBase
    {
        public static bool s_IsOpenNewRoleStage = false;

        public TSSend_PowerUp()
        {
        }

        public override void run(TSClient iClient)
        {
            int tOffset = 0;
            int tNewOffset1 = 0;

            TBackbagAgent.s_SerialNumber = this.GetInt(tOffset++);
            TBackbagAgent.s_EXP = this.GetInt(tOffset++);
            TBackbagAgent.s_SkillLevel = this.GetInt(tOffset++);
            TPlayer.Instance.PlayerData.m_Coins = this.GetInt(tOffset++);
            TBackbagAgent.se_ResultType = (TGlobalEnum.POWERUP_RESULT_TYPE)this.GetByte(tNewOffset1++);
            s_IsOpenNewRoleStage = this.GetByte(tNewOffset1++) == 1;

            // Set last, so TBackbagPowerUp reads the values above.
            TBackbagAgent.s_IsReceiveData = true;

            TDebug.Log("[Action End]--TSSend_PowerUp");
        }
    }
}
