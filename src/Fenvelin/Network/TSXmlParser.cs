/*
 * Static helpers that each load the XML file again on every call and read the direct children of
 * one expected root element. The XmlResolver is set to null so that external resources are not
 * resolved. GetValue returns the text of one child of Configure. The two GetAll methods collect
 * the text of every matching child and return null when none match. ParseAction and ParseLanguage
 * build name-to-value dictionaries from the attributes of their children.
 */
using System;
using System.Xml;
using System.Collections.Generic;

namespace Fenvelin.Network
{
    public class TSXmlParser
    {
        public TSXmlParser() { }
        public static string GetValue(string xmlPath, string valueName)
        {
            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.XmlResolver = null;
            xmlDoc.Load(xmlPath);

            XmlNodeList xmlNodeList = xmlDoc.ChildNodes;

            XmlNodeList actionList = null;

            // The document's child nodes can include a declaration or comments besides the root,
            // so they are scanned by name; Configure must be the root, or actionList stays null
            // and the next loop throws.
            for (int i = 0; i < xmlNodeList.Count; ++i)
            {
                if (xmlNodeList[i].Name == "Configure")
                {
                    actionList = xmlNodeList[i].ChildNodes;
                }
            }

            for (int i = 0; i < actionList.Count; ++i)
            {
                if (actionList[i].Name == valueName)
                {
                    // The first matching child wins; with two children of the same name, the first
                    // one's text is returned.
                    return actionList[i].InnerText;
                }
            }
            xmlDoc = null;
            TSDebug.Info2("[XML] Connot found tag name: " + valueName);
            // A missing tag is logged and returns an empty string rather than throwing.
            return string.Empty;
        }

        public static List<string> GetAllGameParameterPaths(string xmlPath)
        {
            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.XmlResolver = null;
            xmlDoc.Load(xmlPath);

            XmlNodeList xmlNodeList = xmlDoc.ChildNodes;

            XmlNodeList actionList = null;

            for (int i = 0; i < xmlNodeList.Count; ++i)
            {
                if (xmlNodeList[i].Name == "Configure")
                {
                    actionList = xmlNodeList[i].ChildNodes;
                }
            }

            List<string> gameParameterPathList = new List<string>();

            for (int i = 0; i < actionList.Count; ++i)
            {
                if (actionList[i].Name == "GameParameterPath")
                {
                    gameParameterPathList.Add(actionList[i].InnerText);
                }
            }
            
            xmlDoc = null;

            // An empty result comes back as null, not an empty list, so callers must check for
            // null.
            if (gameParameterPathList.Count == 0)
            {
                gameParameterPathList = null;
                TSDebug.Info2("[TSXmlParser] No game parameter path found");
                return null;
            }
            else
            {
                TSDebug.Info2("[TSXmlParser] " + gameParameterPathList.Count + " game parameter path found");
                return gameParameterPathList;
            }
        }

        public static List<string> GetAllGameParameterNames(string xmlPath)
        {
            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.XmlResolver = null;
            xmlDoc.Load(xmlPath);

            XmlNodeList xmlNodeList = xmlDoc.ChildNodes;

            XmlNodeList actionList = null;

            for (int i = 0; i < xmlNodeList.Count; ++i)
            {
                if (xmlNodeList[i].Name == "Configure")
                {
                    actionList = xmlNodeList[i].ChildNodes;
                }
            }

            List<string> gameParameterNameList = new List<string>();

            for (int i = 0; i < actionList.Count; ++i)
            {
                if (actionList[i].Name == "GameParameterName")
                {
                    gameParameterNameList.Add(actionList[i].InnerText);
                }
            }

            xmlDoc = null;

            if (gameParameterNameList.Count == 0)
            {
                gameParameterNameList = null;
                TSDebug.Info2("[TSXmlParser] No game parameter name found");
                return null;
            }
            else
            {
                TSDebug.Info2("[TSXmlParser] " + gameParameterNameList.Count + " game parameter name found");
                return gameParameterNameList;
            }
        }

        /// <summary>
        /// Reads each Action child of the ActionList root. For example, name="Login" value="12"
        /// yields the entry Login=12. Convert.ToUInt16 throws for non-numeric text or values above
        /// 65535, and a repeated name makes Dictionary.Add throw.
        /// </summary>
        public static Dictionary<string, ushort> ParseAction(string filePath)
        {
            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.XmlResolver = null;
            xmlDoc.Load(filePath);

            Dictionary<string, ushort> action = new Dictionary<string, ushort>();

            XmlNodeList xmlNodeList = xmlDoc.ChildNodes;

            XmlNodeList actionList = null;

            for (int i = 0; i < xmlNodeList.Count; ++i)
            {
                if (xmlNodeList[i].Name == "ActionList")
                {
                    actionList = xmlNodeList[i].ChildNodes;
                    TSDebug.Info2("[TSXmlParser] Action Count=" + actionList.Count);
                }
            }

            for (int i = 0; i < actionList.Count; ++i)
            {
                // Attributes is null for non-element children such as comments or text, hence the
                // null check below.
                XmlAttributeCollection Attributes = actionList[i].Attributes;

                if (actionList[i].Name == "Action" && Attributes != null && Attributes.Count > 0)
                {
                    string name = string.Empty;
                    ushort value = 0;

                    // Attributes other than name and value are ignored; if one is repeated, the
                    // last occurrence wins.
                    TSTools.ForEach<XmlAttribute>(Attributes, attr =>
                    {
                        switch (attr.Name)
                        {
                            case "name": name = attr.Value; break;
                            case "value": value = Convert.ToUInt16(attr.Value); break;
                        }
                    });

                    // Entries with no name or with value 0 are dropped, so 0 can never be an
                    // action code.
                    if (name != string.Empty && value != 0)
                    {
                        action.Add(name, value);
                    }
                }
            }

            xmlDoc = null;
            // Logs every parsed entry at Info3 level.
            TSTools.ForEach<string>(action.Keys, name =>
            {
                TSDebug.Info3("[Action] " + name + "=" + action[name]);
            });
            return action;
        }

        /// <summary>
        /// Reads each Item child of the Language root into a name-to-text map.
        /// </summary>
        public static Dictionary<string, string> ParseLanguage(string filePath)
        {
            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.XmlResolver = null;
            xmlDoc.Load(filePath);

            Dictionary<string, string> action = new Dictionary<string, string>();

            XmlNodeList xmlNodeList = xmlDoc.ChildNodes;

            XmlNodeList actionList = null;

            for (int i = 0; i < xmlNodeList.Count; ++i)
            {
                if (xmlNodeList[i].Name == "Language")
                {
                    actionList = xmlNodeList[i].ChildNodes;
                    TSDebug.Info2("[TSXmlParser] Language Sentance Count=" + actionList.Count);
                }
            }

            for (int i = 0; i < actionList.Count; ++i)
            {
                XmlAttributeCollection Attributes = actionList[i].Attributes;

                if (actionList[i].Name == "Item" && Attributes != null && Attributes.Count > 0)
                {
                    string name = string.Empty;
                    string value = string.Empty;

                    TSTools.ForEach<XmlAttribute>(Attributes, attr =>
                    {
                        switch (attr.Name)
                        {
                            case "name": name = attr.Value; break;
                            case "value": value = attr.Value; break;
                        }
                    });

                    // Only the name is required; an Item without a value is kept with an empty
                    // string, and a repeated name makes Add throw.
                    if (name != string.Empty)
                    {
                        action.Add(name, value);
                    }
                }
            }

            xmlDoc = null;
            TSTools.ForEach<string>(action.Keys, name =>
            {
                TSDebug.Info3("[Action] " + name + "=" + action[name]);
            });
            return action;
        }
    }
}
