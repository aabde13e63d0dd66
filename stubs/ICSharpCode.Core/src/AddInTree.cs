// Stand-in for the add-in core library (ICSharpCode.Core): written from the project's calls only.
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;

namespace ICSharpCode.Core
{
    /// <summary>
    /// The codons of the loaded .addin files, by path, and the condition evaluators they name.
    /// File form:
    /// <code>
    /// &lt;AddIn name="..."&gt;
    ///   &lt;Runtime&gt;&lt;Import assembly="AssemblyName"&gt;&lt;ConditionEvaluator name="..." class="..." /&gt;&lt;/Import&gt;&lt;/Runtime&gt;
    ///   &lt;Path name="/A/B"&gt; codons (any element; its attributes are its Properties), optionally inside
    ///   &lt;Condition name="evaluator" action="Disable|Exclude|Nothing" ...&gt; elements &lt;/Path&gt;
    /// &lt;/AddIn&gt;
    /// </code>
    /// A codon nested in a codon lies at &lt;path&gt;/&lt;parent id&gt;.
    /// </summary>
    public static class AddInTree
    {
        static readonly Dictionary<string, List<Codon>> paths = new Dictionary<string, List<Codon>>();
        static readonly Dictionary<string, AddIn> addIns = new Dictionary<string, AddIn>(StringComparer.OrdinalIgnoreCase);
        static readonly Dictionary<string, KeyValuePair<AddIn, string>> evaluatorClasses = new Dictionary<string, KeyValuePair<AddIn, string>>();
        static readonly Dictionary<string, IConditionEvaluator> evaluators = new Dictionary<string, IConditionEvaluator>();

        /// <summary>
        /// Reads one .addin file into the tree (a file already read is not added twice) and loads the
        /// assemblies it imports.
        /// </summary>
        public static AddIn Load(string addinFileName)
        {
            string fullName = Path.GetFullPath(addinFileName);
            AddIn addIn;
            if (addIns.TryGetValue(fullName, out addIn))
            {
                return addIn;
            }
            XmlDocument doc = new XmlDocument();
            doc.XmlResolver = null;
            doc.Load(fullName);
            XmlElement root = doc.DocumentElement;
            addIn = new AddIn(root.GetAttribute("name"), fullName);
            foreach (XmlElement import in root.SelectNodes("Runtime/Import"))
            {
                addIn.Import(import.GetAttribute("assembly"));
                foreach (XmlElement evaluator in import.SelectNodes("ConditionEvaluator"))
                {
                    evaluatorClasses[evaluator.GetAttribute("name")] = new KeyValuePair<AddIn, string>(addIn, evaluator.GetAttribute("class"));
                    evaluators.Remove(evaluator.GetAttribute("name"));
                }
            }
            foreach (XmlElement path in root.SelectNodes("Path"))
            {
                AddCodons(addIn, path, path.GetAttribute("name"), new List<ICondition>());
            }
            addIns[fullName] = addIn;
            return addIn;
        }

        /// <summary>
        /// The codons at a path in the order they were read (an empty list for an unknown path).
        /// </summary>
        public static List<Codon> GetCodons(string path)
        {
            List<Codon> codons;
            return paths.TryGetValue(path, out codons) ? new List<Codon>(codons) : new List<Codon>();
        }

        /// <summary>
        /// Creates the class of every codon at the path that its conditions do not exclude.
        /// </summary>
        public static List<T> BuildItems<T>(string path, object caller, bool throwOnNotFound)
        {
            List<T> items = new List<T>();
            if (!paths.ContainsKey(path))
            {
                if (throwOnNotFound)
                {
                    throw new InvalidOperationException("Add-in tree path not found: " + path);
                }
                return items;
            }
            foreach (Codon codon in paths[path])
            {
                if (codon.GetFailedAction(caller) != ConditionFailedAction.Exclude)
                {
                    items.Add((T)codon.AddIn.CreateObject(codon.Properties["class"]));
                }
            }
            return items;
        }

        /// <summary>
        /// The evaluator registered under a condition name (created on first use), or null.
        /// </summary>
        internal static IConditionEvaluator GetEvaluator(string name)
        {
            IConditionEvaluator evaluator;
            KeyValuePair<AddIn, string> cls;
            if (!evaluators.TryGetValue(name, out evaluator) && evaluatorClasses.TryGetValue(name, out cls))
            {
                evaluator = (IConditionEvaluator)cls.Key.CreateObject(cls.Value);
                evaluators[name] = evaluator;
            }
            return evaluator;
        }

        static void AddCodons(AddIn addIn, XmlElement parent, string path, List<ICondition> conditions)
        {
            foreach (XmlNode node in parent.ChildNodes)
            {
                XmlElement element = node as XmlElement;
                if (element == null)
                {
                    continue;
                }
                if (element.Name == "Condition")
                {
                    List<ICondition> inner = new List<ICondition>(conditions);
                    inner.Add(new Condition(element.GetAttribute("name"), ReadAttributes(element)));
                    AddCodons(addIn, element, path, inner);
                    continue;
                }
                Codon codon = new Codon(addIn, element.Name, ReadAttributes(element), conditions.ToArray());
                List<Codon> codons;
                if (!paths.TryGetValue(path, out codons))
                {
                    codons = new List<Codon>();
                    paths[path] = codons;
                }
                codons.Add(codon);
                AddCodons(addIn, element, path + "/" + codon.Id, conditions);
            }
        }

        static Properties ReadAttributes(XmlElement element)
        {
            Properties properties = new Properties();
            foreach (XmlAttribute attribute in element.Attributes)
            {
                properties[attribute.Name] = attribute.Value;
            }
            return properties;
        }
    }
}
