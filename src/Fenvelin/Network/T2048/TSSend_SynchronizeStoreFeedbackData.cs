using System;
using System.Text;
using System.Globalization;
using Fenvelin.Network.T2048;
using Fenvelin;

namespace Fenvelin.Network.T2048
{
    /// <summary>
    /// Reply to TCSend_RequestStoreFeedbackData: the player's standing in the current store feedback.
    /// Ints: rewards already received.
    /// Bytes: 1 when a new reward has just been mailed, else 0.
    /// Strings: amount bought in the period (a number, "." decimal point), limit time (ticks).
    /// </summary>
    public class TSSend_SynchronizeStoreFeedbackData : TSActionBase
    {
        public static bool s_IsSynchronized = false;
        public static bool s_IsHaveNewReward = false;

        public TSSend_SynchronizeStoreFeedbackData()
        {
        }

        public override void run(TSClient iClient)
        {
            int tOffset = 0;
            int tNewOffset1 = 0;
            int tNewOffset2 = 0;
            TPlayerData.TStoreFeedbackData tData = TPlayer.Instance.PlayerData.m_StoreFeedbackData;

            tData.m_Type = this.GetInt(tOffset++);
            // TFavorableResult shows the new-reward notice once and clears the flag.
            if (this.GetByte(tNewOffset1++) == 1)
            {
                s_IsHaveNewReward = true;
            }
            tData.m_Count = Convert.ToSingle(this.GetString(tNewOffset2++), CultureInfo.InvariantCulture);
            tData.m_LimitTime = Convert.ToInt64(this.GetString(tNewOffset2++));

            TGameManager.Instance.RefreshSynDataType(TGameManager.SYN_DATA_TYPE.STORE_FEEDBACK);
            s_IsSynchronized = true;

            TDebug.Log("[Action End]--TSSend_SynchronizeStoreFeedbackData");
        }
    }
}
