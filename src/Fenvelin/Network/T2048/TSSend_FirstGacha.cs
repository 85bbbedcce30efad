using System;
using System.Text;
using Fenvelin.Network.T2048;
using Fenvelin;

namespace Fenvelin.Network.T2048
{
    /// <summary>
    /// Reply to TCSend_FirstGacha: a tutorial draw, or the end of the first gacha once a role was kept.
    /// While not finished, the drawn role replaces the gacha results (a redraw sends no clear of its own).
    /// Bytes: finished (1 when the kept role is confirmed), then per role: new (1 when not owned before).
    /// Ints: count (0 when finished), then per role: exp.
    /// Strings: per role: role ID.
    /// </summary>
    public class TSSend_FirstGacha : TSActionBase
    {
        public static bool s_IsRecevieData = false;
        public static bool s_IsFinish = false;

        public TSSend_FirstGacha()
        {
        }

        public override void run(TSClient iClient)
        {
            int tOffset = 0;
            int tNewOffset1 = 0;
            int tNewOffset2 = 0;

            s_IsFinish = this.GetByte(tNewOffset1++) == 1;

            int tCount = this.GetInt(tOffset++);
            if (s_IsFinish == false)
            {
                TPlayer.Instance.PlayerData.m_GachaList.Clear();
            }
            for (int i = 0; i < tCount; i++)
            {
                TPlayerData.TGachaData tData = new TPlayerData.TGachaData();
                tData.m_EXP = this.GetInt(tOffset++);
                tData.m_IsNew = this.GetByte(tNewOffset1++) == 1;
                tData.m_ID = this.GetString(tNewOffset2++);
                TPlayer.Instance.AddGachaData(tData);
            }

            s_IsRecevieData = true;

            TDebug.Log("[Action End]--TSSend_FirstGacha");
        }
    }
}
