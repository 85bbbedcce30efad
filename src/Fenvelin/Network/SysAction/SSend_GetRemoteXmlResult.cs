/*
 * Carries one XML file's name, text and length; running it stores the text in
 * TSPortal.pi.remoteXmls under its name and sets getXmlDone.
 */
namespace Fenvelin.Network.SysAction
{
    public class SSend_GetRemoteXmlResult : TSActionBase
    {
        public SSend_GetRemoteXmlResult()
        {
        }

        public SSend_GetRemoteXmlResult(string xmlName, string xmlData, int xmlDataLength)
        {
            AddInt(xmlDataLength);
            AddString(xmlName);
            AddString(xmlData);
        }

        public override void run(TSClient session)
        {
            TSDebug.Info2("Int=" + GetInt(0) + ", Lenght=" + GetString(1).Length);
            // Text whose length differs from the sent count is dropped, but the done event is
            // still set.
            if (GetInt(0) == GetString(1).Length)
            {
                TSPortal.pi.remoteXmls[GetString(0)] = GetString(1);
            }
            TSPortal.getXmlDone.Set();
        }
    }
}
