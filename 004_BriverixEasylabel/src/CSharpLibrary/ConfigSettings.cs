namespace Briverix.Easylabel.CSharpLibrary
{
    using System;
    using System.IO;
    using System.Linq;
    using System.Xml.Linq;

    /// <summary>
    /// Settings kept as key and value pairs in the appSettings section of an XML configuration
    /// file.
    /// </summary>
    public class ConfigSettings
    {
        private readonly string path;

        public ConfigSettings(string path)
        {
            this.path = path;
        }

        /// <summary>
        /// Null when the file or the key is missing.
        /// </summary>
        public string ReadSetting(string key)
        {
            if (!File.Exists(this.path))
            {
                return null;
            }
            return (string)FindSetting(XDocument.Load(this.path), key)?.Attribute("value");
        }

        /// <summary>
        /// Creates the file, and its folder, when missing.
        /// </summary>
        public void WriteSetting(string key, string value)
        {
            XDocument document = File.Exists(this.path) ? XDocument.Load(this.path) : new XDocument(new XElement("configuration"));
            XElement setting = FindSetting(document, key);
            if (setting == null)
            {
                XElement appSettings = document.Root.Element("appSettings");
                if (appSettings == null)
                {
                    document.Root.Add(appSettings = new XElement("appSettings"));
                }
                appSettings.Add(setting = new XElement("add", new XAttribute("key", key)));
            }
            setting.SetAttributeValue("value", value);

            string folder = Path.GetDirectoryName(this.path);
            if (!string.IsNullOrEmpty(folder))
            {
                Directory.CreateDirectory(folder);
            }
            document.Save(this.path);
        }

        private static XElement FindSetting(XDocument document, string key)
        {
            return document.Root?.Element("appSettings")?.Elements("add").FirstOrDefault(e => (string)e.Attribute("key") == key);
        }
    }

    /// <summary>
    /// Folders shared by all users of the machine.
    /// </summary>
    public static class MachineFolders
    {
        public static string AllUsersApplicationData()
        {
            return Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
        }

        public static string AllUsersDocuments()
        {
            return Environment.GetFolderPath(Environment.SpecialFolder.CommonDocuments);
        }
    }
}
