// Stand-in for the add-in core library (ICSharpCode.Core): written from the project's calls only.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Xml;

namespace ICSharpCode.Core
{
    public delegate void PropertyChangedEventHandler(object sender, PropertyChangedEventArgs e);

    /// <summary>
    /// Passed through to PropertyChanged handlers; no caller reads anything from it.
    /// </summary>
    public class PropertyChangedEventArgs : EventArgs
    {
    }

    /// <summary>
    /// A set of named values. Values are kept as the objects given to Set; values read from XML are
    /// strings until Get&lt;T&gt; converts them. A value may itself be a Properties (a nested set).
    /// XML form, inside an element the caller writes or reads (e.g. the root of a settings file):
    /// <code>&lt;Property name="key" value="text" /&gt;</code> for a value and
    /// <code>&lt;Properties name="key"&gt;...&lt;/Properties&gt;</code> for a nested set.
    /// </summary>
    public class Properties
    {
        const string ValueElement = "Property";
        const string SetElement = "Properties";

        readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// The value as text; "" for a missing key (callers call methods on the result).
        /// </summary>
        public string this[string property]
        {
            get
            {
                object o;
                return values.TryGetValue(property, out o) ? ToText(o) : "";
            }
            set
            {
                Set<string>(property, value);
            }
        }

        public string[] Elements
        {
            get { return new List<string>(values.Keys).ToArray(); }
        }

        public int Count
        {
            get { return values.Count; }
        }

        /// <summary>
        /// The stored object, or null for a missing key.
        /// </summary>
        public object Get(string property)
        {
            object o;
            return values.TryGetValue(property, out o) ? o : null;
        }

        /// <summary>
        /// The stored value converted to T (text read from XML is converted with T's type converter).
        /// A missing key stores the default value and returns it, so a caller that changes a returned
        /// nested set (WorkspaceManager.SaveWSHistory) changes the stored one. A value that does not
        /// convert gives the default value.
        /// </summary>
        public T Get<T>(string property, T defaultValue)
        {
            object o;
            if (!values.TryGetValue(property, out o))
            {
                values[property] = defaultValue;
                return defaultValue;
            }
            if (o is T)
            {
                return (T)o;
            }
            try
            {
                return (T)TypeDescriptor.GetConverter(typeof(T)).ConvertFromInvariantString(ToText(o));
            }
            catch (Exception)
            {
                return defaultValue;
            }
        }

        public void Set<T>(string property, T value)
        {
            object old = Get(property);
            values[property] = value;
            if (!Equals(old, value) && PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs());
            }
        }

        public bool Contains(string property)
        {
            return values.ContainsKey(property);
        }

        public bool Remove(string property)
        {
            return values.Remove(property);
        }

        /// <summary>
        /// Reads the values inside the element the reader stands on, up to its end element
        /// (<paramref name="endElement"/>).
        /// </summary>
        public void ReadProperties(XmlReader reader, string endElement)
        {
            if (reader.IsEmptyElement)
            {
                return;
            }
            while (reader.Read())
            {
                if (reader.NodeType == XmlNodeType.EndElement && reader.LocalName == endElement)
                {
                    return;
                }
                if (reader.NodeType != XmlNodeType.Element)
                {
                    continue;
                }
                string name = reader.GetAttribute("name");
                if (reader.LocalName == ValueElement && name != null)
                {
                    values[name] = reader.GetAttribute("value") ?? "";
                }
                else if (reader.LocalName == SetElement && name != null)
                {
                    Properties nested = new Properties();
                    nested.ReadProperties(reader, SetElement);
                    values[name] = nested;
                }
            }
        }

        /// <summary>
        /// Writes every value (null values are left out) into the element the writer is in.
        /// </summary>
        public void WriteProperties(XmlWriter writer)
        {
            foreach (KeyValuePair<string, object> entry in values)
            {
                if (entry.Value == null)
                {
                    continue;
                }
                Properties nested = entry.Value as Properties;
                if (nested != null)
                {
                    writer.WriteStartElement(SetElement);
                    writer.WriteAttributeString("name", entry.Key);
                    nested.WriteProperties(writer);
                    writer.WriteEndElement();
                }
                else
                {
                    writer.WriteStartElement(ValueElement);
                    writer.WriteAttributeString("name", entry.Key);
                    writer.WriteAttributeString("value", ToText(entry.Value));
                    writer.WriteEndElement();
                }
            }
        }

        static string ToText(object o)
        {
            if (o == null)
            {
                return "";
            }
            return o as string ?? TypeDescriptor.GetConverter(o.GetType()).ConvertToInvariantString(o);
        }
    }
}
