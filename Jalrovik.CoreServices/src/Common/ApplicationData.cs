/*
 * Holds process-wide facts about the current device as static settable properties: its name,
 * driver, IP address, serial number, connection mode, culture language, and whether it is a
 * printer model and supports fax.
 */
namespace Fenvevo.Core.Common
{
    /// <summary>
    /// Description of ApplicationData.
    /// </summary>
    public class ApplicationData
    {
        public enum Connection
        {
            NETWORK,
            USB
        };

        public static string DeviceName { get; set; }

        public static string DriverName { get; set; }

        public static string DeviceIP { get; set; }

        public static string SerialNumber { get; set; }

        public static Connection ConnectionMode { get; set; }

        public static string CultureLanguage { get; set; }

        public static bool IsPrinterModel { get; set; }
        public static bool IsFAXSupported { get; set; }
    }

}
