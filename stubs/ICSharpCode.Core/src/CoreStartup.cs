// Stand-in for the add-in core library (ICSharpCode.Core): written from the project's calls only.
using System;
using System.IO;

namespace ICSharpCode.Core
{
    /// <summary>
    /// Starts the core services for an application name: the settings of PropertyService live in
    /// &lt;ApplicationData&gt;/&lt;applicationName&gt;/&lt;PropertiesName&gt;.xml.
    /// </summary>
    public class CoreStartup
    {
        readonly string applicationName;

        public CoreStartup(string applicationName)
        {
            this.applicationName = applicationName;
        }

        public string PropertiesName { get; set; }

        public void StartCoreServices()
        {
            string folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), applicationName);
            PropertyService.Load(Path.Combine(folder, PropertiesName + ".xml"));
        }
    }
}
