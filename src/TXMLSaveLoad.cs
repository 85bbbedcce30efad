// Reads XmlSerializer data of type T, from the application's Resources or from XML text.
using System.IO;
using System.Xml.Serialization;
using UnityEngine;

/// <summary>
/// Where LoadXml reads from.
/// </summary>
public enum XMLKIND
{
    APPLICATION = 0,    // a text asset under Resources
}

public static class TXMLSaveLoad<T>
{
    /// <summary>
    /// Reads iPath of iKind; default(T) when the file is not there. iEncodeType 0 is plain text, the
    /// only form the loaders use.
    /// </summary>
    public static T LoadXml(XMLKIND iKind, string iPath, int iEncodeType)
    {
        string _Text = null;
        if (iKind == XMLKIND.APPLICATION)
        {
            TextAsset _Asset = Resources.Load<TextAsset>(iPath);
            if (_Asset != null)
            {
                _Text = _Asset.text;
            }
        }
        if (_Text == null)
        {
            TDebug.Error("TXMLSaveLoad: no xml " + iPath);
            return default(T);
        }
        return (T)DeserializeObject(_Text, iEncodeType);
    }

    public static object DeserializeObject(string iXml, int iEncodeType)
    {
        XmlSerializer _Serializer = new XmlSerializer(typeof(T));
        using (StringReader _Reader = new StringReader(TCoreTools.GetTextWithoutBOM(iXml)))
        {
            return _Serializer.Deserialize(_Reader);
        }
    }
}
