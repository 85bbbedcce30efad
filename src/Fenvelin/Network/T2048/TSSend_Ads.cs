/*
 * Stores an ads reward reply in static fields. The mail type and count come from the int sequence,
 * the reward type from the bytes and the note from the strings, and then s_IsReceive is set.
 */
using System;
using System.Text;
using Fenvelin.Network.T2048;
using Fenvelin;

namespace Fenvelin.Network.T2048
{
    public class TSSend_Ads : TSActionBase
    {
        /// <summary>
        /// Both types start at MAX until a reply overwrites them.
        /// </summary>
        public static TGlobalEnum.ADS_REWARD_TYPE s_AdsRewardType = TGlobalEnum.ADS_REWARD_TYPE.MAX;
        public static TGlobalEnum.SYSMAIL_TYPE s_AdsMailType = TGlobalEnum.SYSMAIL_TYPE.MAX;
        public static int s_AdsRewardCount;
        public static string s_AdsRewardNote = string.Empty;
        public static bool s_IsReceive;

        public TSSend_Ads()
        {
        }

        public override void run(TSClient iClient)
        {
            // There is one counter per value type, and each starts at 0 for the first value of
            // that type.
            int tOffset = 0;
            int tNewOffset1 = 0;
            int tNewOffset2 = 0;

            // 回應哪種廣告獎勵
            s_AdsMailType = (TGlobalEnum.SYSMAIL_TYPE)this.GetInt(tOffset++);

            // 數量
            s_AdsRewardCount = this.GetInt(tOffset++);

            // 獎勵
            s_AdsRewardType = (TGlobalEnum.ADS_REWARD_TYPE)this.GetByte(tNewOffset1++);

            // 內容
            s_AdsRewardNote = this.GetString(tNewOffset2++);

            s_IsReceive = true;
            TDebug.Log("[Action End]--TSSend_Ads");
        }
    }
}
