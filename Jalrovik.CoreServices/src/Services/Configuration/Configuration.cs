/*
 * Holds process-wide application configuration. Initialize derives the home and workspace
 * directories and the product label from the startup path and from the property service among the
 * core services that InitSharpDevelop starts. LoadWorkspace and SaveWorkspace then read and write
 * the workspace XML through PropertyXml. Oem decides OEM branding by reading a package file beside
 * the install, and Initialize copies that result into Common.Config.
 */
using System;
using System.IO;
using System.Collections;
using ICSharpCode.Core;

namespace Fenvevo.Core.Services.Configuration
{
	/// <summary>
	/// ConfigProperty.
	/// </summary>
	public class Configuration
	{
        internal static log4net.ILog logger = log4net.LogManager.GetLogger("cntrMntr.log");

		static string homeDirectory = String.Empty;
		static string workspaceDirectory = String.Empty;
		public static PropertyXml WorkspaceProperty = null;


		public static bool CommandLine
		{
			get
			{
				return isCommandLine;
			}
			set
			{
				isCommandLine = value;
			}
		}
		
		public static ArrayList FeaturesInstalled
		{
			get
			{
				return featuresInstalled;
			}
			set
			{
				featuresInstalled = value;
			}
		}
		
		static bool	firstTimeReadOem = true;
		static bool isOem = false;

		public static bool Oem
		{
			get
			{
				try
				{
					logger.Error("Getting OEM status...");
					string startPath = System.Windows.Forms.Application.StartupPath;
					// Oem rereads the file on every access. The last 11 characters of the startup
					// path are stripped, so "C:\NV\Application" becomes "C:\NV\" and the file read
					// is "C:\NV\RemoteWA.pnf"; a path shorter than 11 characters throws.
					string pnfFileName = startPath.Remove(startPath.Length-11,11);
					pnfFileName += "RemoteWA.pnf";
					String pnfOutPut = System.IO.File.ReadAllText(pnfFileName);
					// Any file content without "= Jalrovik" marks an OEM build.
					if (pnfOutPut.Contains("= Jalrovik") == false)		//Display_Version
					{
						isOem = true;
						logger.Info("This is an OEM or TA_UTAX package");
					}
					else
					{
						isOem = false;
						logger.Info("This is a KM Package");
					}
				}
				catch (System.Exception ex)
				{
					// Any failure, such as a missing file or a path too short to strip, falls back
					// to the non-OEM result.
					isOem = false;
					logger.Error("Exception in getting OEM value. As a result, we will set the value to false, which means KM - > " + ex.ToString());
				}
				return isOem;
			}
		}

		static string productLabel = "JALROVIK Net Viewer";

		static ArrayList featuresInstalled=new ArrayList();
		static bool isCommandLine=false;

		/// <summary>
		/// The directory of the Workspace
		/// </summary>
		public static string WorkspaceDirectory {
			get {
				return workspaceDirectory;
			}
			set {
				// Storing the value under "workspace.dir" lets the next Initialize pick it up
				// instead of the default data folder.
				PropertyService.Set("workspace.dir", value);
				workspaceDirectory = value;
			}
		}

		/// <summary>
		/// The root directory of the product
		/// </summary>
		public static string HomeDirectory {
			get {
				return homeDirectory;
			}
		}
		
		/// <summary>
		/// The binaries directory
		/// </summary>
		public static string BinDirectory {
			get {
				// homeDirectory already ends in "/../", so a startup path "C:\NV\bin" yields
				// "C:\NV\bin/..//bin"; before Initialize this returns just "/bin".
				return homeDirectory + "/bin";
			}
		}


		/// <summary>
		/// The addins directory
		/// </summary>
		public static string AddinsDirectory {
			get {
				return homeDirectory + "/addins";
			}
		}
		
		/// <summary>
		/// The conf directory
		/// </summary>
		public static string ConfDirectory {
			get {
				return homeDirectory + "/conf";
			}
		}


		/// <summary>
		/// Directory of the main assembly
		/// </summary>
		public static string AssemblyDirectory {
			get {
				return Path.GetDirectoryName(System.Reflection.Assembly.GetCallingAssembly().Location);
			}
		}
		
		public static string ProductLabel
		{
			get
			{
				return productLabel;			
			}
		}


		public static bool Initialize(string startupPath)
		{
			if (startupPath == null)
				return false;

			// Preinitialize Fenvevo.Core.Common.Config
			Common.Config.SetOemFlag(Oem);

			// Falls back to "<startupPath>/../data" when the property service holds no
			// workspace.dir or an empty one.
			workspaceDirectory = PropertyService.Get("workspace.dir");
			if (workspaceDirectory == null || workspaceDirectory.Length <= 0) {
				workspaceDirectory = startupPath + "/../data";
			}
			homeDirectory = startupPath + "/../";
			if(Oem)
			{
				productLabel = "Network Print Monitor";
			}
			PropertyService.Set("ProductLabel", productLabel);
			return true;
		}

		public static bool LoadWorkspace()
		{
			if (workspaceDirectory == null)
				return false;
			
			// The method returns true here whatever happens next; a missing directory or an
			// unreadable file makes PropertyXml return false, and those results are not passed on.
			WorkspaceProperty = new PropertyXml();
			WorkspaceProperty.Initialize(workspaceDirectory, "knvws");
			WorkspaceProperty.Load();
			return true;
		}


		public static bool SaveWorkspace()
		{
			if (WorkspaceProperty != null) {
				WorkspaceProperty.Save();
				return true;
			}
			return false;
		}
		
		// Make a copy of the given Properties object.
		// Properties is a class so "just" assigning it wouldn't do for copying it.
		public static Properties CopyProperties(Properties p)
		{
			if (p == null)
				return null;
			Properties p2 = new Properties();
			foreach (string s in p.Elements) {
				p2.Set(s, p.Get(s));
			}
			return p2;
		}
		
		public static CoreStartup InitSharpDevelop()
		{
			// default program folder name
			string oldUserDataFolder="Fenvevo";
			string userDataFolder="Knv";
			string oldUserDataPath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData) + "/" + oldUserDataFolder;
			string userDataPath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData) + "/" + userDataFolder;
			// migrate user data folder.
			if(Directory.Exists(oldUserDataPath) && !Directory.Exists(userDataPath))
			{
				// The rename to "Knv" happens only when the old folder exists and the new one does
				// not, and it runs before the OEM check, so OEM builds move it too even though
				// they then use "npm".
				Directory.Move(oldUserDataPath, userDataPath);
			}
			string productOptionFile= "FenvevoProperties";
			if(Oem)
			{
				userDataFolder="npm";
				productOptionFile= "NpmProperties";
		
			} 
			CoreStartup startup = new CoreStartup(userDataFolder);
			// Assigned before StartCoreServices so the services start with the product-specific
			// properties name.
			startup.PropertiesName = productOptionFile;
			startup.StartCoreServices();
			return startup;
		}
	}
}
