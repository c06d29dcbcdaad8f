// Stand-in for the XMLConfig settings library, written for this project from its callers
// (Edic2Config in src/EDIC2/EDIC2.cs): an XML settings file whose entries are addressed by
// slash-separated paths such as "Settings/Search/OrderDics".
using System;
using System.Xml;

namespace XMLConfig
{
    public class Xmlconfig : IDisposable
    {
        private readonly string fileName;
        private readonly XmlDocument document = new XmlDocument();

        /// <summary>Loads the file, or starts an empty document when create is true.</summary>
        public Xmlconfig(string fileName, bool create)
        {
            this.fileName = fileName;
            if (!create)
            {
                this.document.Load(fileName);
            }
            this.Settings = new ConfigSetting(this.document);
        }

        public ConfigSetting Settings { get; private set; }

        /// <summary>Saves the document to its file.</summary>
        public void Dispose()
        {
            this.document.Save(this.fileName);
        }
    }

    /// <summary>One element of the settings document; the indexer walks or makes a path below it.</summary>
    public class ConfigSetting
    {
        private readonly XmlDocument document;
        private readonly string path;

        internal ConfigSetting(XmlDocument document, string path = "")
        {
            this.document = document;
            this.path = path;
        }

        public ConfigSetting this[string path]
        {
            get { return new ConfigSetting(this.document, this.path.Length == 0 ? path : this.path + "/" + path); }
        }

        /// <summary>The element's text; "" where the path is missing. Setting it makes the path.</summary>
        public string Value
        {
            get
            {
                XmlNode node = this.document.SelectSingleNode(this.path);
                return node == null ? string.Empty : node.InnerText;
            }
            set
            {
                this.Make().InnerText = value;
            }
        }

        public int intValue
        {
            get
            {
                int result;
                return int.TryParse(this.Value, out result) ? result : 0;
            }
            set { this.Value = value.ToString(); }
        }

        public bool boolValue
        {
            get
            {
                bool result;
                return bool.TryParse(this.Value, out result) && result;
            }
            set { this.Value = value.ToString(); }
        }

        private XmlNode Make()
        {
            XmlNode parent = this.document;
            foreach (string name in this.path.Split('/'))
            {
                XmlNode child = parent.SelectSingleNode(name);
                if (child == null)
                {
                    child = parent.AppendChild(this.document.CreateElement(name));
                }
                parent = child;
            }
            return parent;
        }
    }
}
