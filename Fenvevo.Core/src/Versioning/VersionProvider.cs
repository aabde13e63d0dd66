/*
 * Returns the version string of the assembly that holds VersionProvider: the informational version
 * when the build set one, otherwise the assembly version number.
 */
using System.Reflection;

namespace Fenvevo.Versioning
{
    /// <summary>
    /// The program version, as the build sets it (AssemblyInformationalVersion of RemoteFAX).
    /// </summary>
    public static class VersionProvider
    {
        public static string AssemblyInformationalVersion
        {
            get
            {
                object[] attributes = typeof(VersionProvider).Assembly.GetCustomAttributes(typeof(AssemblyInformationalVersionAttribute), false);
                // With no attribute found (inherited ones are not searched), the four-part
                // assembly version is returned instead.
                if (attributes.Length == 0)
                {
                    return typeof(VersionProvider).Assembly.GetName().Version.ToString();
                }
                return ((AssemblyInformationalVersionAttribute)attributes[0]).InformationalVersion;
            }
        }
    }
}
