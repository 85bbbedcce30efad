// TSXmlSaveLoad<T>: loads a T (such as a list of game parameters) from an XML file with XmlSerializer.
using System.IO;
using System.Xml;
using System.Xml.Serialization;

namespace Fenvelin.Network
{
    public static class TSXmlSaveLoad<T>
    {
        /// <summary>
        /// Reads XmlSaveLoadSet.mPath + iPath.
        /// </summary>
        public static T LoadXml(string iPath)
        {
            XmlReaderSettings settings = new XmlReaderSettings();
            settings.XmlResolver = null;
            settings.DtdProcessing = DtdProcessing.Prohibit;
            using (XmlReader reader = XmlReader.Create(XmlSaveLoadSet.mPath + iPath, settings))
            {
                return (T)new XmlSerializer(typeof(T)).Deserialize(reader);
            }
        }
    }
}
