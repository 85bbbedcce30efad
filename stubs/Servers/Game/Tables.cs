// Stand-in game server's view of the game's data tables (the .tp files the file server serves): each row as its field names and texts.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;

namespace T2048Servers.Game
{
    public sealed class Row
    {
        private readonly Dictionary<string, string> m_Fields = new Dictionary<string, string>();

        public Row(XmlNode node)
        {
            foreach (XmlNode field in node.ChildNodes)
            {
                if (field.NodeType == XmlNodeType.Element)
                {
                    m_Fields[field.Name] = field.InnerText.Trim();
                }
            }
        }

        public string this[string name]
        {
            get
            {
                string value;
                return m_Fields.TryGetValue(name, out value) ? value : string.Empty;
            }
        }

        public int Int(string name)
        {
            int value;
            return int.TryParse(this[name], out value) ? value : 0;
        }
    }

    public sealed class Tables
    {
        private readonly string m_Folder;
        private readonly Dictionary<string, List<Row>> m_Cache = new Dictionary<string, List<Row>>();

        // folder: the DATA folder of the file server's tree (data/T2048/Release/Android/DATA).
        public Tables(string folder)
        {
            m_Folder = folder;
        }

        // The rows of name.tp; none when the file is not there.
        public List<Row> Rows(string name)
        {
            List<Row> rows;
            if (m_Cache.TryGetValue(name, out rows))
            {
                return rows;
            }
            rows = new List<Row>();
            string file = Path.Combine(m_Folder, name + ".tp");
            if (File.Exists(file))
            {
                XmlDocument doc = new XmlDocument();
                doc.XmlResolver = null;
                doc.Load(file);
                if (doc.DocumentElement != null)
                {
                    foreach (XmlNode node in doc.DocumentElement.ChildNodes)
                    {
                        if (node.NodeType == XmlNodeType.Element)
                        {
                            rows.Add(new Row(node));
                        }
                    }
                }
            }
            m_Cache[name] = rows;
            return rows;
        }

        public Row First(string name)
        {
            return Rows(name).FirstOrDefault();
        }

        public Row Find(string name, string field, string value)
        {
            return Rows(name).FirstOrDefault(r => r[field] == value);
        }
    }
}
