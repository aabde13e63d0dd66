/*
 * Names dotted SNMP object identifiers for device and printer status, serial number, print and
 * scan counters, media and color-mode counter items, fax presence and scanner input, plus one
 * integer constant, DEVICE_STRIKES.
 */
namespace Jalrovik.CoreServices.Common
{
	/// <summary>
	/// Description of OID.
	/// </summary>
    public class OID
    {
        public const string PrinterStatus = "1.3.6.1.2.1.25.3.5.1.1";
        public const string DeviceStatus = "1.3.6.1.2.1.25.3.2.1.5";
        public const string DeviceStatusError = ".1.3.6.1.2.1.25.3.5.1.2";
        /// <summary>
        /// From here down every identifier sits under the private enterprise arc 1.3.6.1.4.1.1347,
        /// except PrintCount, which like the entries above stays under the standard MIB-2 arc
        /// 1.3.6.1.2.1.
        /// </summary>
        public const string SerialNumber = "1.3.6.1.4.1.1347.43.5.1.1.28.1";
        public const string PrintCount = "1.3.6.1.2.1.43.10.2.1.4.1.1";
        public const string ScanCount = "1.3.6.1.4.1.1347.46.10.1.1.5.3";
        public const string kmMediaName = "1.3.6.1.4.1.1347.42.2.1.1.1.2";
        public const string kmMediaCounterItem = "1.3.6.1.4.1.1347.42.2.1.1.1.6";
        public const string kmMFPColorModeCounterItem = "1.3.6.1.4.1.1347.42.3.1.2.1.1";
        public const string kmMFPScanCounterItem = "1.3.6.1.4.1.1347.42.3.1.3.1";
        public const string kmMFPScanOtherCounterItem = "1.3.6.1.4.1.1347.42.3.1.4.1.1.1";
        public const string kmColorModeCounterItem = "1.3.6.1.4.1.1347.42.2.2.1.1.3";
        public const string kmFaxDeviceExist = "1.3.6.1.4.1.1347.45.8.1.1.14.4";
        public const string kmscnInputDescription = "1.3.6.1.4.1.1347.46.8.1.1.3.3.1";
        public const int DEVICE_STRIKES = 500;
    }
}
