/*
 * Carries the MD5 of an asset; running it stores the third string in TSPortal.serverMD5 and sets
 * updateGameAssetEvent1 to wake whoever waits for it.
 */
namespace Fenvelin.Network.SysAction
{
    public class SSend_AssetMD5ResultInternal : TSActionBase
    {
        public SSend_AssetMD5ResultInternal()
        {
        }

        public SSend_AssetMD5ResultInternal(string packageName, string assetName, string md5)
        {
            AddString(packageName);
            AddString(assetName);
            AddString(md5);
        }

        public override void run(TSClient session)
        {
            string md5 = GetString(2);
            TSPortal.serverMD5 = md5;
            TSPortal.updateGameAssetEvent1.Set();
        }
    }
}
