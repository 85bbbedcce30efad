/*
 * Builds a store-feedback request: the player ID, then the first feedback entry's to_date as text.
 * It adds "0" instead when TBOManager reports no feedback data.
 */
using System.Collections.Generic;
using Fenvelin.Network.T2048;
using Fenvelin;

namespace Fenvelin.Network.T2048
{
    public class TCSend_RequestStoreFeedbackData : TSActionBase
    {
        public TCSend_RequestStoreFeedbackData()
        {
            AddString(TPlayer.Instance.PlayerData.m_PlayerID);

            if (!TBOManager.Instance.IsHaveStoreFeedbackData())
            {
                AddString("0");

                return;
            }
            List<TStoreFeedbackDataInfo> tDataList = TBOManager.Instance.GetStoreFeedbackData();

            // A null or empty list also adds "0", even though feedback data was reported as
            // present.
            if (tDataList == null || tDataList.Count == 0)
            {
                AddString("0");

                return;
            }
            if (tDataList[0] != null)
            {
                AddString(tDataList[0].to_date.ToString());
            }
        }
    }
}
