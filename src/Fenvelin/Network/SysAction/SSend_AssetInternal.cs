/*
 * Carries a downloaded asset archive; running it records the result code, writes the bytes to a
 * .tar.gz file in TSPortal.updateTargetTemp when the code is 1, and then wakes the thread waiting
 * on updateGameAssetEvent2.
 */
using System.IO;

namespace Fenvelin.Network.SysAction
{
    public class SSend_AssetInternal : TSActionBase
    {
        public SSend_AssetInternal()
        {
        }

        public SSend_AssetInternal(string assetPackage, string assetName, byte[] assetByteArray, int result)
        {
            AddString(assetPackage);
            AddString(assetName);

            // Every byte of the archive is added one at a time; the result is the only int, so the
            // receiver reads it as GetInt(0).
            for (int i = 0; i < assetByteArray.Length; i++)
            {
                AddByte(assetByteArray[i]);
            }

            AddInt(result);
        }

        public override void run(TSClient session)
        {
            string packageName = GetString(0);;
            string assetName = GetString(1);
            TSDebug.Info("[SSend_AssetInternal] run(" + packageName + ", " + assetName + ")");
            TSPortal.assetResult = GetInt(0);
            if (GetInt(0) == 1)
            {
                try
                {
                    byte[] buf = new byte[GetByteCount()];

                    for (int i = 0; i < GetByteCount(); i++)
                    {
                        buf[i] = GetByte(i);
                    }
                    // A write failure is only logged; the event below is still set, so the waiter
                    // resumes with assetResult 1 but no file.
                    File.WriteAllBytes(TSPortal.updateTargetTemp + "/" + assetName + ".tar.gz", buf);
                    TSDebug.Info2("[SSend_AssetInternal] Download asset successful.");
                }
                catch (System.Exception ex)
                {
                    TSDebug.Err("[SSend_AssetInternal] " + ex.Message);
                    TSDebug.Err(ex.StackTrace);
                }
            }
            else // 異常
            {
                // Any code other than 1 clears serverMD5, the value stored by
                // SSend_AssetMD5ResultInternal.
                TSPortal.serverMD5 = string.Empty;
                TSDebug.Info2("[SSend_AssetInternal] Download asset failed2.");
            }
            TSPortal.updateGameAssetEvent2.Set();
            TSDebug.Info2("[SSend_AssetInternal] Set");
        }
    }
}
