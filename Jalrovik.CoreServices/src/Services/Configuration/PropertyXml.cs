/*
 * Binds an ICSharpCode.Core Properties set to an XML file named after propertyName inside a config
 * directory. Initialize must succeed once before Load, Save, Get and Set have any effect, and it
 * also migrates an old kmnvws.xml workspace file. Property changes from every instance are
 * forwarded through one static event.
 */
using System;
using ICSharpCode.Core;
using System.Xml;
using System.IO;
using System.Text;

namespace Fenvevo.Core.Services.Configuration
{
	/// <summary>
	/// Description of PropertyXml.
	/// </summary>
	public class PropertyXml
	{

		string propertyName;
		Properties properties;
		string configDirectory;
		string propertyFilename;
		public static event PropertyChangedEventHandler PropertyChanged;

		public Properties Properties{
			get {
				return properties;
			}
		}
		public string ConfigDirectory {
			get {
				return configDirectory;
			}
		}
		public bool Initialize(string configDirectory, string propertyName)
		{
			try
			{
				// A second call on the same instance returns false and leaves the first setup
				// intact.
				if (properties != null)
					return false;

				if (propertyName == null || configDirectory == null)
					return false;

				if (Directory.Exists(configDirectory) == false)
					return false;

				this.propertyName = propertyName;
				this.configDirectory = configDirectory;

				string propertyFilenameknvws = configDirectory + "\\knvws.xml";
				string propertyFilenamekmnvws = configDirectory + "\\kmnvws.xml";

				// Migration runs whenever kmnvws.xml exists and the requested name is anything but
				// "kmnvws", and it always targets knvws.xml, replacing any existing one.
				if(File.Exists(propertyFilenamekmnvws) && propertyName != "kmnvws")
				{
					// migrate workspace file.
					if(File.Exists(propertyFilenameknvws))
						File.Delete(propertyFilenameknvws);

					File.Move(propertyFilenamekmnvws,propertyFilenameknvws);
					XmlDocument xmlDoc = new XmlDocument();
					// With no resolver, external resources referenced by the document are not
					// fetched while loading.
					xmlDoc.XmlResolver = null;
					using (FileStream fs = new FileStream(propertyFilenameknvws, FileMode.Open, FileAccess.Read)) {
						xmlDoc.Load(fs);
					}

					// replace header
					XmlElement root = xmlDoc.DocumentElement;
					if (root != null && root.Name == "kmnvws") {
						// create node
						XmlElement newElement = xmlDoc.CreateElement("knvws");
						// move all child nodes
						while (root.ChildNodes.Count != 0) {
							// AppendChild detaches each node from root, so ChildNodes[0] is always
							// the next unmoved child and the count reaches zero; XML elements
							// cannot be renamed in place, hence the new element.
							XmlNode xmlNode = root.ChildNodes[0];
							newElement.AppendChild(xmlNode); // removes child from root element
						}
						// replace old root element with new root element
						xmlDoc.ReplaceChild(newElement, root);
					}
					xmlDoc.Save(propertyFilenameknvws);
				}

				propertyFilename = propertyName + ".xml";
				properties = new Properties();

				properties.PropertyChanged += new PropertyChangedEventHandler(PropertiesPropertyChanged);
				return true;
			}
			catch(Exception)
			{
				// Any exception reports false; if it is thrown during migration, the file may
				// already have been moved.
				return false;
			}
		}
		public string PropertyFileName {
			get {
				return propertyFilename;
			}
		}
		public bool Load()
		{
			if (properties == null)
				return false;

			string filename = System.IO.Path.Combine(configDirectory, propertyFilename);
			if (!File.Exists(filename))
				return false;

			// we cannot use properties.Load(..) because we need to check the Root element name
			try {
				XmlTextReader reader = new XmlTextReader(filename);
				reader.XmlResolver = null;
				using (reader) {
					while (reader.Read()) {
						// Only the first start element named exactly propertyName is read, so a
						// file whose elements never match loads nothing and returns false.
						if (reader.IsStartElement() && reader.LocalName == propertyName) {
							properties.ReadProperties(reader, propertyName);
							return true;
						}
					}
				}
			} catch (XmlException) {
			}
			return false;
		}
		public void Save()
		{
			if (configDirectory == null || properties == null)
				return;

            // Overwrites the file, writing propertyName as the root element so Load finds it
            // again.
            XmlTextWriter writer = new XmlTextWriter(System.IO.Path.Combine(configDirectory, propertyFilename), Encoding.UTF8);
            using (writer)
            {
                writer.Formatting = Formatting.Indented;
                writer.WriteStartElement(propertyName);
                properties.WriteProperties(writer);
                writer.WriteEndElement();
            }
        }

		public string  Get(string property)
		{
			if (properties == null)
				return null;

			return properties[property];
		}
		public T Get<T>(string property, T defaultValue)
		{
			if (properties == null)
				return defaultValue;
			return properties.Get<T>(property, defaultValue);
		}
		public void Set<T>(string property, T v)
		{
			if (properties != null) {
				properties.Set<T>(property, v);
			}
		}
		public bool Remove(string property)
		{
			// True when there is nothing to remove, either because the instance is uninitialized
			// or because the key is absent; otherwise the result of Properties.Remove.
			return (properties == null || !properties.Contains(property) || properties.Remove(property));
		}
		static void PropertiesPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			if (PropertyChanged != null) {
				// The sender is passed as null, so subscribers cannot tell which instance's
				// properties changed.
				PropertyChanged(null, e);
			}
		}


	}
}
