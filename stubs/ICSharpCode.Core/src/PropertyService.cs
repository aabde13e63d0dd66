// Stand-in for the add-in core library (ICSharpCode.Core): written from the project's calls only.
using System.IO;
using System.Text;
using System.Xml;

namespace ICSharpCode.Core
{
    /// <summary>
    /// The program's global settings. CoreStartup.StartCoreServices loads them from
    /// &lt;ApplicationData&gt;/&lt;name&gt;/&lt;PropertiesName&gt;.xml; until then they live in memory only.
    /// </summary>
    public static class PropertyService
    {
        static Properties properties = new Properties();
        static string fileName;
        static string rootName;

        /// <summary>
        /// The value as text; "" for a missing key.
        /// </summary>
        public static string Get(string property)
        {
            return properties[property];
        }

        public static T Get<T>(string property, T defaultValue)
        {
            return properties.Get<T>(property, defaultValue);
        }

        public static void Set<T>(string property, T value)
        {
            properties.Set<T>(property, value);
        }

        /// <summary>
        /// Writes the settings file (its folder is made when missing); does nothing before the
        /// services are started.
        /// </summary>
        public static void Save()
        {
            if (fileName == null)
            {
                return;
            }
            Directory.CreateDirectory(Path.GetDirectoryName(fileName));
            using (XmlTextWriter writer = new XmlTextWriter(fileName, Encoding.UTF8))
            {
                writer.Formatting = Formatting.Indented;
                writer.WriteStartElement(rootName);
                properties.WriteProperties(writer);
                writer.WriteEndElement();
            }
        }

        /// <summary>
        /// Starts over with the settings of the given file (root element = its name without .xml);
        /// a missing or unreadable file gives empty settings.
        /// </summary>
        internal static void Load(string settingsFile)
        {
            fileName = settingsFile;
            rootName = Path.GetFileNameWithoutExtension(settingsFile);
            properties = new Properties();
            if (!File.Exists(settingsFile))
            {
                return;
            }
            try
            {
                using (XmlTextReader reader = new XmlTextReader(settingsFile))
                {
                    reader.XmlResolver = null;
                    while (reader.Read())
                    {
                        if (reader.IsStartElement() && reader.LocalName == rootName)
                        {
                            properties.ReadProperties(reader, rootName);
                            return;
                        }
                    }
                }
            }
            catch (XmlException)
            {
                properties = new Properties();
            }
        }
    }
}
