// Stand-in for the fax device: its state, kept in the device file (read for every request, SNMP
// SETs written back).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;

namespace DeviceStandIn
{
    internal class DeviceFile
    {
        private readonly string path;

        public DeviceFile(string path)
        {
            this.path = path;
        }

        /// <summary>
        /// Taken around every load-change-save, so that requests see whole files.
        /// </summary>
        public readonly object Sync = new object();

        public XElement Load()
        {
            return XDocument.Load(path).Root;
        }

        public void Save(XElement root)
        {
            root.Document.Save(path);
        }

        public static IEnumerable<XElement> Users(XElement root)
        {
            return root.Elements("users").Elements("user");
        }

        /// <summary>
        /// Boxes of type FAX (other types are boxes the fax requests do not see).
        /// </summary>
        public static IEnumerable<XElement> FaxBoxes(XElement root)
        {
            return root.Elements("boxes").Elements("box").Where(b => Text(b, "type") == "FAX");
        }

        public static XElement FaxBox(XElement root, int number)
        {
            return FaxBoxes(root).FirstOrDefault(b => Int(b, "number") == number);
        }

        public static string Text(XElement element, string name)
        {
            return (string)element.Attribute(name) ?? string.Empty;
        }

        public static int Int(XElement element, string name)
        {
            return int.Parse(Text(element, name), CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// A date attribute in the form "yyyy-MM-dd HH:mm:ss".
        /// </summary>
        public static DateTime Date(XElement element, string name)
        {
            return DateTime.ParseExact(Text(element, name), "yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
        }
    }
}
