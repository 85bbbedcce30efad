using System;
using System.Text;
using Fenvelin.Network.T2048;
using Fenvelin;

namespace Fenvelin.Network.T2048
{
    /// <summary>
    /// Reply to TCSend_Gacha: the roles drawn, in draw order, added to the gacha results.
    /// Ints: count, then per role: exp.
    /// Bytes: per role: new (1 when the role was not owned before).
    /// Strings: per role: role ID.
    /// </summary>
    public class TSSend_Gacha : TSActionBase
    {
        public static bool s_IsRecevieData = false;

        public TSSend_Gacha()
        {
        }

        public override void run(TSClient iClient)
        {
            int tOffset = 0;
            int tNewOffset1 = 0;
            int tNewOffset2 = 0;

            int tCount = this.GetInt(tOffset++);
            for (int i = 0; i < tCount; i++)
            {
                TPlayerData.TGachaData tData = new TPlayerData.TGachaData();
                tData.m_EXP = this.GetInt(tOffset++);
                tData.m_IsNew = this.GetByte(tNewOffset1++) == 1;
                tData.m_ID = this.GetString(tNewOffset2++);
                TPlayer.Instance.AddGachaData(tData);
            }

            s_IsRecevieData = true;

            TDebug.Log("[Action End]--TSSend_Gacha");
        }
    }
}
