/*
 * Builds a rank-point exchange from TPointActivity.s_ExchangeData. It adds the mail type, price,
 * second exchange parameter and exchange type as ints, and role rewards add more after that.
 */
using Fenvelin.Network.T2048;
using Fenvelin;

namespace Fenvelin.Network.T2048
{
    public class TCSend_RankPointExchange : TSActionBase
    {
        public TCSend_RankPointExchange()
        {
            AddInt((int)TPointActivity.s_ExchangeData.e_Type);
            AddInt((int)TPointActivity.s_ExchangeData.m_RankData.Price);
            AddInt((int)TPointActivity.s_ExchangeData.m_RankData.ExchaParameter2);
            AddInt((int)TPointActivity.s_ExchangeData.e_ExchangeType);

            // Only ROLE exchanges add more values. ExchaType 2 adds 1 and ExchaType 3 adds 0; in
            // the ROLE case the role's DataID follows either way.
            if (TPointActivity.s_ExchangeData.e_Type == TGlobalEnum.SYSMAIL_TYPE.ROLE)
            {
                if (TPointActivity.s_ExchangeData.m_RankData.ExchaType == 2)
                {
                    AddInt(1);
                }
                else if (TPointActivity.s_ExchangeData.m_RankData.ExchaType == 3)
                {
                    AddInt(0);
                }

                AddString(TPointActivity.s_ExchangeData.m_RoleData.DataID);
            }
        }
    }
}
