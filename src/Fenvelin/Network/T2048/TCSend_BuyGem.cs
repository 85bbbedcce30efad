/*
 * Builds a gem purchase report from the state TStoreAppleGoogle holds for the current purchase. It
 * adds the IAP type and a fixed 3 as bytes, then the price, product ID and purchase token as
 * strings, then a verify-result byte. The plus value and purchase type follow as ints, and the
 * product price string comes last. A null or empty string is added as string.Empty, so none of
 * these values reaches AddString as null.
 */
using Fenvelin.Network.T2048;
using Fenvelin;

namespace Fenvelin.Network.T2048
{
    public class TCSend_BuyGem : TSActionBase
    {
        /// <summary>
        /// Holds the purchase token of the most recent report, or empty when that report had none.
        /// Every construction overwrites it.
        /// </summary>
        public static string s_PurchaseTokenRecord = string.Empty;

        public TCSend_BuyGem(bool iIsVerifyOK)
        {
            AddByte((byte)TStoreAppleGoogle.s_IAPType);
            AddByte(3);
            if (string.IsNullOrEmpty(TStoreAppleGoogle.s_SelectProduct.m_Price))
            {
                AddString(string.Empty);
            }
            else
            {
                AddString(TStoreAppleGoogle.s_SelectProduct.m_Price);
            }

            if (string.IsNullOrEmpty(TStoreAppleGoogle.s_ProductID))
            {
                AddString(string.Empty);
            }
            else
            {
                AddString(TStoreAppleGoogle.s_ProductID);
            }

            if (string.IsNullOrEmpty(TStoreAppleGoogle.s_PurchaseToken))
            {
                AddString(string.Empty);
                s_PurchaseTokenRecord = string.Empty;
            }
            else
            {
                AddString(TStoreAppleGoogle.s_PurchaseToken);

                s_PurchaseTokenRecord = TStoreAppleGoogle.s_PurchaseToken;
            }

            if (iIsVerifyOK)
            {
                AddByte(1);
            }
            else
            {
                AddByte(0);
            }

            AddInt(TStoreAppleGoogle.s_PlusValue);
            AddInt((int)TStoreAppleGoogle.s_PurchaseType);

            if (string.IsNullOrEmpty(TStoreAppleGoogle.s_SelectProduct.m_ProductPrice))
            {
                AddString(string.Empty);
            }
            else
            {
                AddString(TStoreAppleGoogle.s_SelectProduct.m_ProductPrice);
            }
        }
    }
}
