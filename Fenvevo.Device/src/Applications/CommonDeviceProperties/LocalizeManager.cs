using ICSharpCode.Core;

namespace Fenvevo.Device.Applications.CommonDeviceProperties
{
    /// <summary>
    /// Gives the localized text of a key from the string tables registered with ResourceService.
    /// </summary>
    public static class LocalizeManager
    {
        public static string GetLocalized(string key)
        {
            return ResourceService.GetString(key);
        }
    }
}
