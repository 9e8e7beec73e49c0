using System.IO;
using System.Xml;

namespace ToolsHelper.Tool
{
    /// <summary>
    /// Reads and writes the values of a config file in the appSettings layout:
    /// &lt;configuration&gt;&lt;appSettings&gt;&lt;add key="" value="" /&gt;...
    /// </summary>
    public static class CommonTools
    {
        /// <summary>
        /// The value stored under key, or "" when the file or the key is missing.
        /// </summary>
        public static string GetConfigValue(string path, string key)
        {
            if (!File.Exists(path)) return "";
            XmlDocument doc = new XmlDocument();
            doc.Load(path);
            XmlElement node = FindKey(doc, key);
            return node == null ? "" : node.GetAttribute("value");
        }

        /// <summary>
        /// Stores value under key, creating the file and its folder when missing.
        /// </summary>
        public static void WriteConfigValue(string path, string key, string value)
        {
            XmlDocument doc = new XmlDocument();
            if (File.Exists(path))
            {
                doc.Load(path);
            }
            else
            {
                Directory.CreateDirectory(Path.GetDirectoryName(path));
                doc.LoadXml("<configuration><appSettings /></configuration>");
            }
            XmlElement node = FindKey(doc, key);
            if (node == null)
            {
                node = doc.CreateElement("add");
                node.SetAttribute("key", key);
                doc.DocumentElement["appSettings"].AppendChild(node);
            }
            node.SetAttribute("value", value);
            doc.Save(path);
        }

        private static XmlElement FindKey(XmlDocument doc, string key)
        {
            foreach (XmlElement node in doc.SelectNodes("/configuration/appSettings/add"))
            {
                if (node.GetAttribute("key") == key) return node;
            }
            return null;
        }
    }
}
