/*
 * Defines fixed names for the counter-monitor service and for its data, history, settings and
 * log-event files, plus two base folders under the user's application data and documents folders.
 */
using System;

namespace Jalrovik.CoreServices.Services.Configuration
{
	/// <summary>
	/// Summary description for FinalDefinition.
	/// </summary>
	public class FinalDefinition
	{
		public FinalDefinition()
		{
		}

		public static readonly string SERVICENAME = "CounterMonitorService";
		
		public static readonly string DIRECTORY_APPDATA_FOLDER = "AppData";		

		public static readonly string COUNTERMONITOR_DATAFILENAME = "CounterMonitorData.dat";

		public static readonly string CHANGEFILENAME = "CounterMonitorDataHistory.dat";
	
		/// <summary>
		/// Built once at type initialization with backslash separators and a trailing backslash, so
		/// a file name such as COUNTERMONITOR_DATAFILENAME can be appended directly.
		/// </summary>
		public static readonly string APP_DATA = System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData) + @"\Jalrovik\Counter\";			

		public static readonly string COUNTERMONITOR_SETTINGSDATA_FILENAME = "CounterMonitorSettingsData.dat";

		public static readonly string COUNTERMONITOR_MYDOCUMENTS_PATH = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal) + @"\Counter Monitor\";

		public static readonly string COUNTERMONITOR_LOGEVENTSHISTORYDATA = "CounterMonitorLogEventsHistoryData.dat";
		
	}
}
