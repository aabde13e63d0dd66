// Stand-in for the add-in core library (ICSharpCode.Core): written from the project's calls only.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace ICSharpCode.Core
{
    /// <summary>
    /// One loaded .addin file and the assemblies it imports.
    /// </summary>
    public class AddIn
    {
        readonly List<Assembly> assemblies = new List<Assembly>();

        internal AddIn(string name, string fileName)
        {
            Name = name;
            FileName = fileName;
        }

        public string Name { get; private set; }

        public string FileName { get; private set; }

        /// <summary>
        /// Creates an object of the named class (full type name) from the imported assemblies, or
        /// null when none of them has the class.
        /// </summary>
        public object CreateObject(string className)
        {
            foreach (Assembly assembly in assemblies)
            {
                Type type = assembly.GetType(className);
                if (type != null)
                {
                    return Activator.CreateInstance(type);
                }
            }
            return null;
        }

        /// <summary>
        /// Loads an imported assembly by name, else from &lt;add-in folder&gt;/../bin/&lt;name&gt;.dll.
        /// </summary>
        internal void Import(string assemblyName)
        {
            Assembly assembly;
            try
            {
                assembly = Assembly.Load(assemblyName);
            }
            catch (FileNotFoundException)
            {
                assembly = Assembly.LoadFrom(Path.Combine(Path.GetDirectoryName(FileName), "..", "bin", assemblyName + ".dll"));
            }
            assemblies.Add(assembly);
        }
    }
}
