/*
 * Reads a named XML file under the server's xml folder and sends its text back in a
 * SSend_GetRemoteXmlResult.
 */
using System;

namespace Fenvelin.Network.SysAction
{
    public class CSend_GetRemoteXml : TSActionBase
    {
        public CSend_GetRemoteXml()
        {
        }
        public CSend_GetRemoteXml(string xmlName)
        {
            AddString(xmlName);
        }
        public override void run(TSClient session)
        {
            TSDebug.Info2("[CSend_GetRemoteXml] " + GetString(0));
            string baseDir = System.IO.Path.GetFullPath(TSConfig.SERVERROOT + "/xml/");
            // The trailing separator makes the prefix test below match only a whole folder name,
            // so a sibling folder such as xml2 does not pass it.
            if (!baseDir.EndsWith(System.IO.Path.DirectorySeparatorChar.ToString(), StringComparison.Ordinal))
            {
                baseDir += System.IO.Path.DirectorySeparatorChar;
            }
            string path = System.IO.Path.GetFullPath(System.IO.Path.Combine(baseDir, GetString(0)));
            // A name like ../other.xml resolves above the folder, fails this test and gets no
            // reply at all.
            if (!path.StartsWith(baseDir, StringComparison.Ordinal))
            {
                TSDebug.Err("[CSend_GetRemoteXml] Xml name outside xml folder: " + GetString(0));
                return;
            }
            System.IO.StreamReader sr = new System.IO.StreamReader(path);
            string strXml = sr.ReadToEnd();
            // Tabs become four spaces before the length is taken, so the sent length matches the
            // sent text.
            strXml = strXml.Replace("\t", "    ");
            sr.Close();
            session.SendAction(new SSend_GetRemoteXmlResult(GetString(0), strXml, strXml.Length));
        }
    }
}
