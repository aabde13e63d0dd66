/*
 * Manages the application's workspace folder: choosing, creating, importing, exporting,
 * validating, locking, loading, migrating and closing it. A single instance, created by
 * InitializeWorkspaceManager and reached through Instance, drives the flow. InitializeWorkspace,
 * OpenWorkspace and NewWorkspace lead to LoadWorkspace, which validates the folder, takes the lock
 * file and loads the workspace configuration. For network or non-ASCII paths it moves the database
 * to a temp copy, then runs import, migration, feature clear-out and refresh. CloseWorkspace
 * undoes this by closing the database, releasing the lock, copying the temp database back and
 * removing a temporary workspace; state is shared through static flags, the held lock stream,
 * Configuration.Configuration and PropertyService.
 */
using ICSharpCode.Core;
using Fenvevo.Core.Common.Localization;
using Fenvevo.Core.Services.Configuration;
using Configuration = Fenvevo.Core.Services.Configuration;
using Fenvevo.Core.Services.DbController;
using Fenvevo.Core.Workspace.Gui;
using Fenvevo.Core.Workspace.Migration;
using Fenvevo.Core.Workspace.Resources;
using log4net;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Text;
using System.Resources;
using System.Windows.Forms;
using System.Xml;

namespace Fenvevo.Core.Workspace
{
	/// <summary>
	/// This is the WorkspaceManager.
	/// </summary>
	public sealed class WorkspaceManager
	{
		#region Constant Variables Declaration
		/// <summary>
		/// Results of MigrateWorkspace. LoadWorkspace treats any negative value as failure, and of
		/// these only MIGRATION_SUCCESSFUL forces a refresh of every installed feature.
		/// </summary>
		private int MIGRATION_NOT_NEEDED = 1;
		private int MIGRATION_SUCCESSFUL = 2;
		private int MIGRATION_CANCELED = -1;
		private int MIGRATION_FAILED = -2;

		/// <summary>
		/// Results of Migration.RefreshWorkspace.StartRefresh that RefreshWorkspace acts on.
		/// Success stores the new feature list and failure exits the application; any other result
		/// leaves RefreshCancelled set.
		/// </summary>
		private const int REFRESH_SUCCESS = 1;
		private const int REFRESH_FAILED = -2;
		#endregion
		#region Constant Variables Declaration
        /// <summary>
        /// Return values of the Win32 GetDriveType call declared below. IsLocalDrive accepts only
        /// DRIVE_FIXED and DRIVE_REMOVABLE.
        /// </summary>
        public const int DRIVE_UNKNOWN = 0;
        public const int DRIVE_NO_ROOT_DIR = 1;
        public const int DRIVE_REMOVABLE = 2;
        public const int DRIVE_FIXED = 3;
        public const int DRIVE_REMOTE = 4;
        public const int DRIVE_CDROM = 5;
        public const int DRIVE_RAMDISK = 6;

		/// <summary>
		/// Result codes of the folder checks, chiefly ValidateWorkspaceFolder and
		/// CheckWorkspaceLocked; ShowErrorMessage turns most of them into a message key.
		/// WORKSPACE_VALID (0) is the only success value.
		/// </summary>
		internal const int WORKSPACE_VALID = 0;
		internal const int WORKSPACE_LOCKED = 1;
		internal const int WORKSPACE_UNSAFE = 2;
		internal const int WORKSPACE_INVALID = 3;
		internal const int WORKSPACE_INVALID_FOLDER = 4;
		internal const int WORKSPACE_NOT_FOUND = 5;
		internal const int WORKSPACE_READ_ONLY = 6;
		internal const int WORKSPACE_EXISTING = 7;
		internal const int WORKSPACE_NOT_OWNER = 8;
		internal const int WORKSPACE_OPENED = 9;
		internal const int WORKSPACE_TOO_LONG = 10;
		internal const int WORKSPACE_LIMITATION = 11;
		internal const int WORKSPACE_SPECIAL_CHAR = 12;
		internal const int WORKSPACE_NEWER_WORKSPACE = 13;
		internal const int WORKSPACE_INVALID_FOLDER_CMD = 14;
        internal const int WORKSPACE_CONTAINS_OUTDATED_DB = 15;
        internal const int WORKSPACE_NOT_ENOUGH_SPACE = 16;

		/// <summary>
		/// PropertyService key of the recent-workspace list, whose entries are stored under
		/// Workspace0, Workspace1 and so on, newest first.
		/// </summary>
		public const string WS_HISTORY_PROP = "WORKSPACE_HISTORY";
		/// <summary>
		/// Feature assumed when a workspace records no FeaturesInstalled value, used by the feature
		/// comparisons in IsFeatureRemovedOrAdded, ClearOutWorkspace and RefreshWorkspace.
		/// </summary>
		public const string FEATURE_DEVICE = "Device";
		#endregion

		#region Public and Internal Variables Declaration

		/// <summary>
		/// Shared log used by every method of the class, static and instance alike.
		/// </summary>
		internal static ILog logger = LogManager.GetLogger("remotefax.log");
		#endregion

		#region Property Variables Declaration

        /// <summary>
        /// Set true only at the end of a successful LoadWorkspace. While it is true, NewWorkspace
        /// and OpenWorkspace ask to restart and exit rather than load another workspace in place.
        /// </summary>
        public static bool WS_LOADED = false;
		/// <summary>
		/// When true, SaveWSHistory does nothing, NewWorkspace marks the workspace as not new, and
		/// DeleteTempWorkspace removes the whole workspace folder on close.
		/// </summary>
		public static bool WS_TEMPORARY = false;
        /// <summary>
        /// Folder copied into every new workspace by NewWorkspace; ValidateWorkspaceFolder refuses
        /// it as a workspace itself. Set once in the constructor.
        /// </summary>
        internal string WorkspaceTemplatePath;

		/// <summary>
		/// Gets application name.
		/// </summary>
		public string ApplicationName
		{
			get
			{
                // Filled from Configuration.ProductLabel in the constructor and used as the
                // caption of every message box shown by this class.
                return sApplicationName;
            }
		}

		/// <summary>
		/// Gets help file path (ENG or JPN)
		/// </summary>
		public string HelpFilePath
		{
			get
			{
                // The two resource keys differ only for OEM builds. The resource value is appended
                // to the startup folder by plain string concatenation, not Path.Combine, so no
                // separator is added.
                if (Configuration.Configuration.Oem)
                {
                    return Application.StartupPath + commonResources.GetString("help_path_oem");
                }

                return Application.StartupPath + commonResources.GetString("help_path");
			}
		}

		public bool IsHelpFileENorJA
		{
			get
			{
				// True when the help path contains any of the four help file names. Contains is
				// case-sensitive and matches the name anywhere in the path, not only at its end.
				if (HelpFilePath.Contains("fenvevo.chm") || HelpFilePath.Contains("fenvevo_ja.chm")
					|| HelpFilePath.Contains("npm.chm") || HelpFilePath.Contains("npm_ja.chm"))
				{
					return true;
				}
				
				return false;
			}
		}

        /// <summary>
        /// Holds the last error text in command-line mode, where ShowErrorMessage stores the
        /// message here instead of showing a dialog.
        /// </summary>
        public string CmdLineError
        {
            get
            {
                return sCmdLineError;
            }
            set
            {
                sCmdLineError = value;
            }
        }
        #endregion

		#region Private Variables Declaration
        private string sApplicationName;
        private string sCmdLineError;
		/// <summary>
		/// The single instance, null until InitializeWorkspaceManager runs; Instance returns it as
		/// is.
		/// </summary>
		private static WorkspaceManager instance;
		#endregion

		#region Class Functions 
        /// Function which determine whether the specified drive type is removable, fixed, CD-ROM, RAM disk or network drive.
        [DllImport("kernel32.dll")]
        public static extern int GetDriveType(string lpRootPathName);

		/// <summary>
		/// Checks whether the specified directory exists.
		/// </summary>
		/// <param name="sFullPath">Workspace path.</param>
		/// <returns>TRUE if the specified directory exists.
		///			FALSE if the specified directory does not exist.</returns>
        public static bool IsDirectoryExisting(string sFullPath)
        {
            // Thin wrapper over Directory.Exists, which also returns false for a file path and for
            // a folder the process cannot reach.
            if (Directory.Exists(sFullPath))
            {
                return true;
            }
            else
            {
                return false;
            }
        }

		/// <summary>
		/// Reports a folder as read-only when any of three exclusive read-write opens fails. These
		/// are the database file and the preference XML, each only if present, and a scratch file
		/// fenvevo.tmp that is created and then deleted. Because FileShare.None is requested, a
		/// file held open elsewhere also counts as read-only. Any exception returns true, not only
		/// access errors.
		/// </summary>
		public static bool IsDirectoryReadOnly(string sFullPath)
		{
            try
            {
                // Each name field is read right after its Update call with this folder, so the
                // file names checked belong to this path.
                DbController.UpdateDBname(sFullPath);
				string sWorkspace = Path.Combine(sFullPath, DbController.DB_NAME);
                if (File.Exists(sWorkspace))
				{
					using (File.Open(
                        sWorkspace,
                        FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.None))
					{
						// Everything is OK.
					}
				}

                WorkspaceConst.UpdateWSname(sFullPath);
                sWorkspace = Path.Combine(sFullPath, WorkspaceConst.WS_PREFERENCE_XML_NAME);
                if (File.Exists(sWorkspace))
                {
                    using (File.Open(
                        sWorkspace,
                        FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.None))
                    {
                        // Everything is OK.
                    }
                }

                // The scratch file shows that files can be created here even when the folder holds
                // neither workspace file yet, as for a new workspace.
                string sTempFile = Path.Combine(sFullPath, "fenvevo.tmp");
                using (File.Open(
                    sTempFile,
                    FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.None))
                {
                    // Everything is OK.
                }

                if (File.Exists(sTempFile) == true)
                {
                    File.Delete(sTempFile);
                }

				return false;
            }
            catch (Exception e)
            {
				logger.Debug("WorkspaceManager.IsDirectoryReadOnly()", e);
				return true;
			}
		}

        /// <summary>
		/// Checks whether the owner of the specified workspace is same as login user.
		/// </summary>
        /// <param name="sFullPath">workspace path</param>
        /// <returns>true if is owner else don't</returns>
        public static bool IsWorkspaceOwnerSameAsLoginUser(string sFullPath)
        {
            // Returns true when no preference XML exists, so a folder that is not yet a workspace
            // passes. Otherwise the stored login user is compared with the current one from
            // PropertyService, ignoring case under the invariant culture. A missing stored value
            // reads as String.Empty. Any exception outside the XML reading returns false.
            try
            {
                WorkspaceConst.UpdateWSname(sFullPath);
                string sWSXMLFilePath = Path.Combine(sFullPath, WorkspaceConst.WS_PREFERENCE_XML_NAME);
                if (!File.Exists(sWSXMLFilePath))
                    return true;
                Properties workspaceProperties = new Properties();
                try
                {
                    XmlTextReader configurationReader = new XmlTextReader(sWSXMLFilePath);
                    using (configurationReader)
                    {
                        // Every element named WS_PREFERENCE_XML_ROOTNAME is passed to
                        // ReadProperties. An XmlException stops reading and is logged, and the
                        // comparison below runs on whatever was read before it.
                        while (configurationReader.Read())
                        {
                            if (configurationReader.IsStartElement()
                                && configurationReader.LocalName == WorkspaceConst.WS_PREFERENCE_XML_ROOTNAME)
                            {
                                workspaceProperties.ReadProperties(
                                    configurationReader, WorkspaceConst.WS_PREFERENCE_XML_ROOTNAME);
                            }
                        }
                    }
                }
                catch (XmlException e)
                {
                    logger.Debug("WorkspaceManager.IsDirectoryOwnerSameAsLoginUser()", e);
                }

                if (workspaceProperties == null)
                {
                    logger.Debug("WorkspaceManager.IsDirectoryOwnerSameAsLoginUser() cannot load workspace properties");
                    return false;
                }

                string sWSLoginUser = workspaceProperties.Get<string>(
                    WorkspaceConst.WS_PREFERENCE_XML_PROP_LOGIN_USER, String.Empty);
                string sLoginUser = PropertyService.Get(WorkspaceConst.WS_PREFERENCE_XML_PROP_LOGIN_USER);
                if (!sWSLoginUser.Equals(sLoginUser, StringComparison.InvariantCultureIgnoreCase))
                {
                    logger.Debug("WorkspaceManager.IsDirectoryOwnerSameAsLoginUser() ws owner = " + sWSLoginUser + ", login user = " + sLoginUser);
                    return false;
                }

                return true;
            }
            catch (Exception e)
            {
                logger.Debug("WorkspaceManager.IsDirectoryOwnerSameAsLoginUser()", e);
                return false;
            }
        }

        /// <summary>
        /// Moves sWorkspace to the front of the recent list and keeps up to five older entries
        /// behind it. Entries equal to it are dropped first, matching exactly and case-sensitively.
        /// Workspace0 then gets the new path and Workspace1 onward the rest, in their old order.
        /// Example: history A, B, C and opening B gives B, A, C; opening D gives D, A, B, C.
        /// </summary>
        private void SaveWSHistory(string sWorkspace)
        {
            // When it is command line mode, this method will be do nothing.
            if (Configuration.Configuration.CommandLine || WS_TEMPORARY)
            {
                return;
            }

            Properties wsHistory = PropertyService.Get(WS_HISTORY_PROP, new Properties());

            ArrayList historyRest = new ArrayList();
            // Reads keys Workspace0 to Workspace(Count-1), so it relies on the entries being
            // numbered without gaps.
            for (int i = 0; i < wsHistory.Count; i++)
            {
                string sKey = "Workspace" + i.ToString();
                if (wsHistory[sKey] != sWorkspace)
                {
                    historyRest.Add(wsHistory[sKey]);
                }
            }

            wsHistory["Workspace0"] = sWorkspace;
            for (int i = 0; i < historyRest.Count; i++)
            {
                string sKey = "Workspace" + (i + 1).ToString();
                wsHistory[sKey] = (string)historyRest[i];
                // Stops after index 4, that is after writing Workspace5, so at most six entries
                // are written, Workspace0 included.
                if (i == 4)
                {
                    break;
                }
            }
        }
		#endregion

		#region Private Class Functions
		/// <summary>
		/// Releases the lock taken by LockWorkspace. The held stream is disposed before
		/// File.Delete, since Windows refuses to delete a file that this process still holds open
		/// with FileShare.None. Does nothing when no workspace configuration is loaded, and errors
		/// are only logged.
		/// </summary>
		private void UnlockWorkspace()
		{
			if (Configuration.Configuration.WorkspaceProperty != null)
			{
				logger.Debug("UnlockWorkspace(" + Configuration.Configuration.WorkspaceProperty.ConfigDirectory + ")...");
				string sWSFullPath = Path.Combine(Configuration.Configuration.WorkspaceProperty.ConfigDirectory, "remotefax.lock");
				try
				{
                    if (fsWSLockFile != null)
                    {
                        fsWSLockFile.Dispose();
                        fsWSLockFile = null;
                    }

                    if (File.Exists(sWSFullPath))
                    {
                        File.Delete(sWSFullPath);
                    }
				}
				catch (Exception e)
				{
					logger.Debug("WorkspaceManager.UnlockCurrentWorkspace()", e);
				}
			}
		}

        /// <summary>
        /// On close, copies the temp database made by LoadWorkspace back over the workspace
        /// database and deletes the temp file. This applies only to network or non-ASCII paths, the
        /// same test LoadWorkspace uses, and a recorded path equal to the workspace database itself
        /// is not copied. Both callers close the database controller before calling this.
        /// </summary>
        private void CleanTempDB()
        {
            if (Configuration.Configuration.WorkspaceProperty == null)
            {
                return;
            }

            try
            {
                logger.DebugFormat(
                    "WorkspaceManager.CleanTempDB() workspace folder: {0}",
                    Configuration.Configuration.WorkspaceProperty.ConfigDirectory);
                string sWSDir = Configuration.Configuration.WorkspaceProperty.ConfigDirectory;
                // For a local ASCII path nothing is copied, but the recorded path is still cleared
                // and the workspace saved below.
                if (IsLocalDrive(sWSDir) == false || IsWideCharPath(sWSDir) == true)
                {
                    logger.Debug("WorkspaceManager. CleanTempDB()...");
                    DbController.UpdateDBname(sWSDir);
                    string sWSDB = Path.Combine(sWSDir, DbController.DB_NAME);
                    logger.Debug("sWSDB = " + sWSDB);

                    string sTempDB = Configuration.Configuration.WorkspaceProperty.Get<string>(
                        WorkspaceConst.WS_PREFERENCE_XML_PROP_DB_FULLPATH, String.Empty);
                    logger.Debug("sTempDB = " + sTempDB);

                    // Path.GetFullPath on both sides lets paths that differ only in form, such as
                    // relative segments, compare equal. The comparison itself is case-sensitive.
                    if (sTempDB.Length > 0 && Path.GetFullPath(sWSDB).Equals(Path.GetFullPath(sTempDB)) == false)
                    {
                        logger.Debug("WorkspaceManager.CleanTempDB() copy temp db to ws...");
                        File.Copy(sTempDB, sWSDB, true);
                        logger.Debug("WorkspaceManager.CleanTempDB() delete temp db...");
                        File.Delete(sTempDB);
                    }
                }
            }
            catch (Exception e)
            {
                logger.Debug("WorkspaceManager.CleanTempDB()", e);
                // The recorded temp path is kept when the copy-back threw, so the next load
                // copies the temp database back before reusing it.
                return;
            }

            // The recorded temp path is cleared after the copy-back, so the next load makes a
            // fresh temp copy.
            Configuration.Configuration.WorkspaceProperty.Set<string>(
                WorkspaceConst.WS_PREFERENCE_XML_PROP_DB_FULLPATH, String.Empty);
            Configuration.Configuration.SaveWorkspace();
        }

        /// <summary>
        /// Delete the temporary workspace from the local drive
        /// </summary>
        private void DeleteTempWorkspace()
        {
            // Only a workspace flagged temporary is removed, recursively with all its contents. An
            // exception from Directory.Delete is not caught here and reaches the caller.
            if (WS_TEMPORARY == false)
            {
                return;
            }

            string sTempWorkspace = Configuration.Configuration.WorkspaceDirectory;
            if (String.IsNullOrEmpty(sTempWorkspace) == true)
            {
                return;
            }

            Directory.Delete(sTempWorkspace, true);
        }
        
        /// <summary>
		/// Checks the length of workspace path.
        /// workspace path should have <= 200 chars.
		/// </summary>
        /// <returns>Error title if the length of the workspace path is exceeded, otherwise null.</returns>
		public string CheckPathLength(string path)
		{
			// Exactly 200 characters passes and 201 fails. Failure returns the localized message
			// text rather than a code.
			if (path.Length > 200)
			{
                return ResourceService.GetString("msg_ws_length_limit"); 
			}
			return null;
		}

        /// <summary>
        /// Same 200-character limit as CheckPathLength but as a bool; ValidateWorkspaceFolder uses
        /// this one.
        /// </summary>
        public bool IsWorkspacePathTooLong(string path)
        {
            if (path.Length > 200)
                return true;
            return false;
        }

        public bool IsWorkspaceValid(string sFullPath)
        {
            // Requires both the database file and the preference XML in the folder; either one
            // alone gives false.
            DbController.UpdateDBname(sFullPath);
            WorkspaceConst.UpdateWSname(sFullPath);
            string sWorkspace = Path.Combine(sFullPath, DbController.DB_NAME);
            if (File.Exists(sWorkspace))
            {
                string sSharedWorkspace = Path.Combine(sFullPath, WorkspaceConst.WS_PREFERENCE_XML_NAME);
                if (File.Exists(sSharedWorkspace))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
		/// Checks if the workspace path contains special characters or not.
        /// special characters: semicolon(;).
		/// </summary>
        /// <param name="path">workspace path</param>
        /// <returns>TRUE if the workspace path contains special characters.</returns>
		private bool WorkspacePathContainsSpecialChar(string path)
		{
			// The special characters are semicolon(;) currently.
			if (path.Contains(";"))
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// Tells a lock held by a running session from one left behind. Opening an existing lock
		/// file for writing fails while LockWorkspace holds it with FileShare.None, which returns
		/// WORKSPACE_LOCKED. If the open succeeds nobody holds it, and WORKSPACE_UNSAFE is
		/// returned. No lock file gives WORKSPACE_VALID, and any exception, such as an unreachable
		/// share, also counts as locked.
		/// </summary>
		internal int CheckWorkspaceLocked(string sWSFullPath)
		{
			string sWSLockFile = Path.Combine(sWSFullPath, "remotefax.lock");

			// Shared folder might be disconnected.
			try
			{
				if (File.Exists(sWSLockFile))
				{
					// Try to open file before start.
					using (File.Open(
						sWSLockFile,
						FileMode.Open, FileAccess.Write))
					{
						// Everything is OK.
					}

					logger.Debug("WorkspaceManager.CheckWorkspaceLocked(" + sWSFullPath + ") workspace is unsafe");
					return WORKSPACE_UNSAFE;
				}
				
				return WORKSPACE_VALID;
			}
			catch (Exception e)
			{
				logger.Debug("WorkspaceManager.CheckWorkspaceLocked(" + sWSFullPath + ")", e);
				return WORKSPACE_LOCKED;
			}
		}

        /// <summary>
        /// True when the path has any non-ASCII character. UTF-8 encodes ASCII in one byte each and
        /// everything else in more, so the byte and char counts then differ. Example: a 10-char
        /// ASCII path gives 10 bytes and false; adding "é" gives 11 chars and 12 bytes, so true. An
        /// empty string returns true.
        /// </summary>
        internal bool IsWideCharPath(string sFullPath)
        {
            if (sFullPath.Length <= 0)
                return true;
            byte[] bytes = Encoding.UTF8.GetBytes(sFullPath);
            if (bytes.Length == sFullPath.Length)
                return false;
            return true;
        }

        /// <summary>
        /// Only fixed and removable drives count as local. Network, CD-ROM, RAM disk and unknown
        /// types, and a root GetDriveType cannot resolve, return false. Callers treat a non-local
        /// or non-ASCII path as needing the temp database copy.
        /// </summary>
        internal bool IsLocalDrive(string sFullPath)
        {
            int type = WorkspaceManager.GetDriveType(Path.GetPathRoot(sFullPath));
            if (type == DRIVE_FIXED || type == DRIVE_REMOVABLE)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// True when the workspace's stored feature list and the installed features differ in
        /// either direction. Example: stored "Device,Scan" with only Device installed gives Scan as
        /// removed and returns true. A stored empty value with Device installed gives false, since
        /// empty is read as Device alone.
        /// </summary>
        private bool IsFeatureRemovedOrAdded(string wsFeatures)
        {
            ArrayList wsTmpFeatures = new ArrayList();

            if (String.IsNullOrEmpty(wsFeatures) == true)
            {
                wsTmpFeatures.Add(FEATURE_DEVICE);
            }
            else
            {
                // Split keeps empty items and surrounding spaces, so "Device, Scan" yields "
                // Scan", which then differs from an installed "Scan".
                wsTmpFeatures = new ArrayList(wsFeatures.Split(','));
            }

            ArrayList prevInstalledFeatures = Configuration.Configuration.FeaturesInstalled;
            ArrayList removedFeatures = new ArrayList();
            ArrayList addedFeatures = new ArrayList();

            for (int i = 0; i < wsTmpFeatures.Count; i++)
            {
                if (prevInstalledFeatures.Contains((string)wsTmpFeatures[i]) == false)
                {
                    removedFeatures.Add((string)wsTmpFeatures[i]);
                }
            }

            for (int i = 0; i < prevInstalledFeatures.Count; i++)
            {
                if (wsTmpFeatures.Contains((string)prevInstalledFeatures[i]) == false)
                {
                    addedFeatures.Add((string)prevInstalledFeatures[i]);
                }
            }

            if (removedFeatures.Count > 0 || addedFeatures.Count > 0)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Joins the items with commas and no spaces, the format FeaturesInstalled is stored in and
        /// later split from. A, B, C gives "A,B,C", and an empty list gives "". Items are cast to
        /// string, so any other item type throws.
        /// </summary>
        internal string GetFeatureList(ArrayList features)
        {
            string sFeatures = "";

            for (int ii = 0; ii < features.Count; ii++)
            {
                if (ii == 0)
                {
                    sFeatures = (string)features[ii];
                }
                else
                {
                    sFeatures += ("," + (string)features[ii]);
                }
            }

            return sFeatures;
        }

        /// <summary>
        /// Reports a version-29 workspace whose ACC_DEVICE table lacks MANAGEMENT_TYPE. The check
        /// runs when the path is not on a local drive or is all ASCII. If no workspace
        /// configuration is loaded it calls Configuration.LoadWorkspace and does not unload it
        /// afterwards. Errors while reading the version are logged and leave it empty, so the table
        /// is not checked and false is returned.
        /// </summary>
        internal bool WorkSpaceContainsOutdatedDb( string sourceWsPath )
        {
            if ( !Instance.IsLocalDrive( sourceWsPath ) || !WorkspaceManager.Instance.IsWideCharPath( sourceWsPath ) )
            {
                bool bWsLoaded = ( Configuration.Configuration.WorkspaceProperty != null );
                string wbVersion = string.Empty;

                try
                {
                    if ( !bWsLoaded )
                    {
                        Configuration.Configuration.LoadWorkspace();
                        if ( Configuration.Configuration.WorkspaceProperty != null )
                            wbVersion = Configuration.Configuration.WorkspaceProperty.Get( "WBVersion" );
                    }
                    else
                        wbVersion = Configuration.Configuration.WorkspaceProperty.Get( "WBVersion" );

                
                    logger.DebugFormat( "WorkSpaceContainsOutdatedDb(): workspace version is {0} ", wbVersion );
                }
                catch ( Exception ex )
                {
                    logger.Error( "WorkSpaceContainsOutdatedDb() exception caught: ", ex );
                }

                if ( wbVersion.Equals( Migration.MigrationV29AndHigher.WB_VERSION_29 ) )
                {
                    if ( !IsValidTable( sourceWsPath, "ACC_DEVICE", (new ArrayList() { "MANAGEMENT_TYPE" }) ) )
                    {
                        logger.DebugFormat( "WorkSpaceContainsOutdatedDb(): workspace contains outdated tables. v.{0}", wbVersion );
                        return true;
                    }
                }
            }
            return false;
        }

		/// <summary>
		/// When bDeleteDirectory is true, the folder itself is removed after its contents. When
		/// false, the folder is emptied and kept. Subfolders are always removed.
		/// </summary>
		private bool DeleteWholeDirectory(string sDirFullPath, bool bDeleteDirectory)
		{
			// A missing folder returns false. Subfolders go first, each through a recursive call
			// whose result is not checked; a failure there shows up here only if it makes a later
			// delete throw, such as the final Directory.Delete on a folder that is not empty. The
			// first exception stops the rest and returns false.
			if (Directory.Exists(sDirFullPath) == false)
			{
				return false;
			}

			bool bSuccess = true;

			try
			{
				// Delete files in folder.
				string[] sDirList = Directory.GetDirectories(sDirFullPath);
				foreach (string sDir in sDirList)
				{
					this.DeleteWholeDirectory(sDir, true);
				}

				string[] sFileList = Directory.GetFiles(sDirFullPath);
				foreach (string sFile in sFileList)
				{
					File.Delete(sFile);
				}

				if (bDeleteDirectory == true)
				{
					Directory.Delete(sDirFullPath);
				}
			}
			catch (Exception e)
			{
				logger.Debug("WorkspaceManager.DeleteWholeDirectory()", e);
				bSuccess = false;
			}

			return bSuccess;
		}

		/// <summary>
		/// Recursively copies subfolders, creating missing ones, then files, and clears ReadOnly on
		/// each copy. The destination folder itself must already exist. With bOverwrite false an
		/// existing file makes File.Copy throw, and like any copy error it is logged, turns the
		/// result false, and the remaining files are still copied. A missing source returns false,
		/// and an exception from CreateDirectory is not caught.
		/// </summary>
		private bool CopyWholeDirectory(string sSrcDirFullPath, string sDesDirFullPath, bool bOverwrite)
		{
			if (Directory.Exists(sSrcDirFullPath) == false)
			{
				return false;
			}

			bool bSuccess = true;

			// Copy directory.
            foreach (string dirpath in Directory.GetDirectories(sSrcDirFullPath))
            {
                string dirName = Path.GetFileName(dirpath);
                string destDir = Path.Combine(sDesDirFullPath, dirName);

                // If directory is not exists, make directory.
                if (!Directory.Exists(destDir))
                {
                    Directory.CreateDirectory(destDir);
                }

                // Copy sub directories and files
                bSuccess &= this.CopyWholeDirectory(dirpath, destDir, bOverwrite);
            }

			// Copy files.
            foreach ( string filepath in Directory.GetFiles(sSrcDirFullPath) )
            {
                string fileName = Path.GetFileName( filepath );
                string destinationFile = Path.Combine( sDesDirFullPath, fileName );

                try
                {
                    File.Copy(filepath, destinationFile, bOverwrite);
                    FileAttributes fa = File.GetAttributes(destinationFile);
                    if ((fa & FileAttributes.ReadOnly) == FileAttributes.ReadOnly)
                    {
                        // The XOR runs only after the bit is confirmed set, so it always clears
                        // ReadOnly and never sets it.
                        fa ^= FileAttributes.ReadOnly;
                    }
                    File.SetAttributes(destinationFile, fa);
                }
                catch (Exception e)
                {
                    logger.Debug("WorkspaceManager.CopyWholeDirectory()", e);
                    bSuccess = false;
                }
            }

			return bSuccess;
		}

        /// <summary>
        /// Holds remotefax.lock in the workspace folder open with FileShare.None for as long as the
        /// workspace is loaded. This is what makes CheckWorkspaceLocked in another session return
        /// WORKSPACE_LOCKED. Any stream already held is disposed first, and a failure is only
        /// logged, so loading continues without the lock.
        /// </summary>
        private void LockWorkspace()
        {
            logger.Debug("LockWorkspace(" + Configuration.Configuration.WorkspaceDirectory + ")...");
            string sWSFullPath = Path.Combine(Configuration.Configuration.WorkspaceDirectory, "remotefax.lock");
            try
            {
                if (fsWSLockFile != null)
                {
                    fsWSLockFile.Dispose();
                    fsWSLockFile = null;
                }

                fsWSLockFile = File.Open(
                    sWSFullPath,
                    FileMode.OpenOrCreate, FileAccess.Read, FileShare.None);
            }
            catch (Exception e)
            {
                logger.Debug("WorkspaceManager.LockWorkspace()", e);
            }
        }

        /// <summary>
        /// Copies the workspace into the first free BackupWSnnnn folder in the user's temp folder,
        /// counting from 0001. If BackupWS0001 and BackupWS0002 exist, BackupWS0003 is used. The
        /// "0000" format pads to four digits but does not truncate, so 10000 becomes BackupWS10000.
        /// </summary>
        private string BackupWorkspace(string sourceWSPath)
        {
            string sBackupWSPath = null;
            string sTempPath = Path.GetTempPath();
            string sBackupFolderName = "BackupWS";
            int backupNum = 1;

            logger.Debug("WorkspaceManager.BackupWorkspace(): started");

            sBackupWSPath = Path.Combine(sTempPath, sBackupFolderName + backupNum.ToString("0000"));

            while (Directory.Exists(sBackupWSPath))
            {
                backupNum++;
                sBackupWSPath = Path.Combine(sTempPath, sBackupFolderName + backupNum.ToString("0000"));
            }

            Directory.CreateDirectory(sBackupWSPath);
            bool backupSuccess = CopyWholeDirectory(sourceWSPath, sBackupWSPath, true);

            logger.DebugFormat("WorkspaceManager.BackupWorkspace(): BackupFolder: {0}", sBackupWSPath);
            logger.DebugFormat("WorkspaceManager.BackupWorkspace(): ended: Backup state: {0}", backupSuccess);

            // An incomplete backup is removed and null returned, so no migration runs without one.
            if (!backupSuccess)
            {
                this.DeleteWholeDirectory(sBackupWSPath, true);
                return null;
            }

            return sBackupWSPath;
        }

        /// <summary>
        /// Copies the backup over the current folder with overwrite. MigrateWorkspace empties the
        /// folder first, so files that are not in the backup do not survive. Returns false if any
        /// file failed to copy.
        /// </summary>
        private bool RestoreWorkspace(string currentWSPath, string backupWSPath)
        {
            logger.Debug("WorkspaceManager.RestoreWorkspace(): started");

            bool restoreSuccess = CopyWholeDirectory(backupWSPath, currentWSPath, true);

            logger.DebugFormat("WorkspaceManager.RestoreWorkspace(): ended: Restore state: {0}", restoreSuccess);

            return restoreSuccess;
        }

        /// <summary>
        /// Copies the workspace database into the user's temp folder under the first free name made
        /// from DB_NAME plus a counter. A DB_NAME of name.ext is tried as name1.ext, name2.ext and
        /// so on. The copy never overwrites, and ReadOnly is cleared on it so the database can be
        /// written.
        /// </summary>
        private string CreateTempDB(string sDBFullPath)
        {
            logger.Debug("WorkspaceManager.CreateTempDB()...");

            string sTempDBFullPath = null;
            string sTempPath = Path.GetTempPath();

            string sFileName = Path.GetFileNameWithoutExtension(DbController.DB_NAME);
            string sExtension = Path.GetExtension(DbController.DB_NAME);

            int i = 1;
            string sTempDBFileFullName = new StringBuilder().Append(sFileName).Append(i).Append(sExtension).ToString();
            sTempDBFullPath = Path.Combine(sTempPath, sTempDBFileFullName);
            while (File.Exists(sTempDBFullPath))
            {
                i++;
                sTempDBFileFullName = new StringBuilder().Append(sFileName).Append(i).Append(sExtension).ToString();
                sTempDBFullPath = Path.Combine(sTempPath, sTempDBFileFullName);
            }

            try
            {
                logger.DebugFormat("WorkspaceManager.CreateTempDB() copy ws db to temp db: From {0} to {1}", sDBFullPath, sTempDBFullPath);
                File.Copy(sDBFullPath, sTempDBFullPath, false);
                FileAttributes fa = File.GetAttributes(sTempDBFullPath);
                if ((fa & FileAttributes.ReadOnly) == FileAttributes.ReadOnly)
                {
                    fa ^= FileAttributes.ReadOnly;
                }
                File.SetAttributes(sTempDBFullPath, fa);
                
                return sTempDBFullPath;
            }
            catch (Exception e)
            {
                logger.Debug("WorkspaceManager.CreateTempDB()", e);
                return null;
            }
        }

        /// <summary>
        /// Create the Browse Workspace Dialog
        /// allows user to choose an existing workspace or create a new one
        /// </summary>
        /// <param name="bShowNewFolderButton">TRUE; Browse workspace to open. 
        ///                                     FALSE; New workspace will be created.</param>
        /// <returns>Path of the Workspace retrieved from the user choice</returns>
        private string BrowseWorkspaceDlg(bool bShowNewFolderButton)
        {
            // Returns null when the dialog is cancelled or closed, which NewWorkspace and
            // OpenWorkspace treat as giving up. The new-folder button is shown only when creating,
            // and the current workspace folder, if set, is preselected.
            string sWorkspace = null;
            // Create new instance of the folder browser dialog class.
            using (FolderBrowserDialog folderBrowser = new FolderBrowserDialog())
            {
                // Set the properties according to the parameter.
                folderBrowser.ShowNewFolderButton = bShowNewFolderButton;

                // This dialog is used to select and create a new workspace.
                // Select new workspace folder.
                if (bShowNewFolderButton)
                {
                    folderBrowser.Description = ResourceService.GetString("sel_new_ws_folder");
                }
                // This dialog is used to open workspace.
                // Select existing workspace folder.
                else
                {
                    folderBrowser.Description = ResourceService.GetString("sel_ws_folder");
                }

                // If the workspace directory is exist.
                if (!String.IsNullOrEmpty(Configuration.Configuration.WorkspaceDirectory))
                {
                    // Set the path selected by default.
                    folderBrowser.SelectedPath = Configuration.Configuration.WorkspaceDirectory;
                }

                // Show the dialog to letting the user selects workspace.
                if (folderBrowser.ShowDialog() == DialogResult.OK)
                {
                    sWorkspace = folderBrowser.SelectedPath;
                }
            }
            return sWorkspace;
        }

        /// <summary>
        /// check if the required fields exist in a database
        /// </summary>
        /// <param name="sWsFullPath">database path</param>
        /// <param name="tableName">database table name</param>
        /// <param name="mandatoryFields">list of required fields</param>
        /// <returns>true if all required fields are in database, false otherwise</returns>
        private static bool IsValidTable( string sWsFullPath, string tableName, IEnumerable mandatoryFields )
        {
            // Accepts either a workspace folder, to which DB_NAME is appended, or a database file
            // path, as LoadWorkspace passes for the temp copy. Each mandatory field must appear in
            // COLUMN_NAME of the schema rows, compared with Equals and so case-sensitive. Any
            // exception is logged and leaves isValid true, so only a confirmed missing column
            // gives false.
            logger.Debug( "WorkspaceManager.IsValidDB():  Start of IsValidDb" );
            bool isValid = true;
            try
            {
                IDbController dbController = DbControllerFactory.GetDbController();

                string databasePath = sWsFullPath;
                // File.GetAttributes throws for a missing path; the outer catch logs that and the
                // method returns true.
                bool isDirectory = ( File.GetAttributes( sWsFullPath ) & FileAttributes.Directory ) == FileAttributes.Directory;
                if ( isDirectory ) databasePath = Path.Combine( sWsFullPath, DbController.DB_NAME );

                dbController.SetDbSource( databasePath );

                using ( DbConnection connection = dbController.CreateConnection() )
                {
                    try
                    {
                        connection.Open();

                        DataTable dataTable = connection.GetSchema( "Columns", new[] { tableName } );

                        foreach ( var field in mandatoryFields )
						{
							if (dataTable.Select().SingleOrDefault( it => it["COLUMN_NAME"].Equals( field ) ) == null)
							{
								logger.DebugFormat( "WorkspaceManager.IsValidDB():  Table {0} doesn't contain required field {1} ", tableName, field );
								isValid = false;
								break;
							}
						}
                    }
                    catch ( Exception ex )
                    {
                        logger.Error( "WorkspaceManager.IsValidDB(): " + ex.StackTrace );
                    }
                    finally
                    {
                        connection.Close();
                        dbController.Close();
                    }
                }   

                logger.Debug( "WorkspaceManager.IsValidDB(): End of IsValidDb" );
            }
            catch ( Exception e )
            {
                logger.Debug( "WorkspaceManager.IsValidDB(): ", e );
            }

            return isValid;
        }

        /// <summary>
        /// update database with missing fields
        /// </summary>
        /// <param name="sWsFullPath">database path</param>
        /// <param name="tableName">database table name</param>
        /// <param name="mandatoryFields">missing fields</param>
        private static void UpdateOutdatedDB( string sWsFullPath, string tableName, IEnumerable mandatoryFields )
        {
            // Adds each field to the table as VARCHAR(64) inside one transaction. Either all
            // columns are added, or on any error the transaction is rolled back and the exception
            // passes to the caller. The path may be a folder or the database file, as in
            // IsValidTable, and the connection and controller are closed in every case.
            IDbController dbController = DbControllerFactory.GetDbController();
            string sDBFullPath = sWsFullPath;
            bool bIsDir = (File.GetAttributes(sWsFullPath) & FileAttributes.Directory) == FileAttributes.Directory;
            if (bIsDir)
            {
                sDBFullPath = System.IO.Path.Combine(sWsFullPath, DbController.DB_NAME);
            }

            dbController.SetDbSource( sDBFullPath );

            using ( DbConnection connection = dbController.CreateConnection() )
            {
                using ( DbCommand sqlCommand = connection.CreateCommand() )
                {
                    DbTransaction sqlTransaction = null;

                    try
                    {
                        connection.Open();
                        sqlTransaction = connection.BeginTransaction();
                        sqlCommand.Connection = connection;
                        sqlCommand.Transaction = sqlTransaction;

                        foreach ( var field in mandatoryFields )
                        {
                            sqlCommand.CommandText = String.Format( "ALTER TABLE {0} ADD {1} VARCHAR(64);", tableName, field );
                            sqlCommand.CommandType = CommandType.Text;
                            sqlCommand.ExecuteNonQuery();    
                        }
                        
                        sqlTransaction.Commit();
                    }
                    catch ( Exception e )
                    {
                        if ( sqlTransaction != null ) sqlTransaction.Rollback();

                        logger.Error( "UpdateOutdatedDB: RunSQL: " + e.Message );
                        logger.Error( "UpdateOutdatedDB: RunSQL: " + e.StackTrace );
                        throw e;
                    }
                    finally
                    {
                        connection.Close();
                        dbController.Close();
                    }
                }
            }

            logger.Debug( "UpdateOutdatedDB: End of RunSQL" );
        }

        #region Private member

        #region Constructor
        /// <summary>
        /// Constructor of this class.
        /// Initlaize with default properties.
        /// </summary>
        private WorkspaceManager()
        {
            // Resolves to a template folder beside the startup folder: a startup folder C:\App\bin
            // gives C:\App\template.
            WorkspaceTemplatePath = Path.GetFullPath(Application.StartupPath + "\\..\\template");
            // The neutral strings are registered here, before any ResourceService.GetString call
            // made by this class.
            ResourceService.RegisterNeutralStrings(
                new ResourceManager(typeof(StringResource)));
            commonResources =  CommonStringResourceManager.StringResourceManager;
            sApplicationName = Configuration.Configuration.ProductLabel;
        }
        #endregion
        #region variables
        /// <summary>
        /// lock file pointer
        /// </summary>
        private FileStream fsWSLockFile = null;

        /// <summary>
        /// Workspace string resource.
        /// </summary>
        private ResourceManager commonResources;
        #endregion
        #endregion
        #endregion

        #region Internal member
        #region property
        /// <summary>
        /// Try to instance the object from this class.
        /// </summary>
        public static WorkspaceManager Instance 
        { 
            // Stays null until InitializeWorkspaceManager is called. Members that go through
            // Instance, such as WorkSpaceContainsOutdatedDb and ValidateWorkspaceFolder, depend on
            // that call having been made.
            get { return instance; }
        }
        #endregion

        #region method
        /// <summary>
        /// Initialize the workspace manager
        /// </summary>
        public static void InitializeWorkspaceManager()
        {
            // The first call creates the instance, and later calls keep the existing one.
            if (instance == null)
            {
                instance = new WorkspaceManager();
            }
        }

        private void OnApplicationIdle(object sender, EventArgs e)
        {
        }


        /// <summary>
        /// Initialize the workspace, and launch the open workspace dialog if necessary.
        /// </summary>
        public void InitializeWorkspace( bool popupSelect )
		{
			// Startup entry. When RemoteFaxHostDiscovered is "False" or empty, the previous
			// workspace.dir folder is deleted with all its contents. The newest history entry, if
			// any, then replaces it as the folder to load. Deletion clears ReadOnly only on the
			// folder itself. An IOException is logged, while other exception types reach the
			// caller.
			string sWorkspace = PropertyService.Get("workspace.dir");
			logger.Info( "InitializeWorkspace() -> sWorkspace: " + sWorkspace );

			if (!String.IsNullOrEmpty(sWorkspace))
			{
				string isHostDiscovered = PropertyService.Get("RemoteFaxHostDiscovered");
				logger.Info("InitializeWorkspace() -> isHostDiscovered: " + isHostDiscovered);
				if (isHostDiscovered.Equals("False") || isHostDiscovered.Equals(String.Empty))
				{
					try
					{
						DirectoryInfo di = new DirectoryInfo(sWorkspace);
						di.Attributes = di.Attributes & ~FileAttributes.ReadOnly;
						di.Delete(true);
					}
					catch (System.IO.IOException ex)
					{
						logger.Info("Exception occurred in deleting workspace" + ex.StackTrace);
					}
				}
			}

            // Workspace0 is the most recent entry written by SaveWSHistory; when set, it also
            // becomes Configuration.WorkspaceDirectory before loading.
            Properties objHistory = PropertyService.Get(WS_HISTORY_PROP, new Properties()); 
            if (!String.IsNullOrEmpty(objHistory["Workspace0"]))
            {
                sWorkspace = objHistory["Workspace0"];
                Configuration.Configuration.WorkspaceDirectory = sWorkspace;
            }
            InitializeWorkspace( sWorkspace, popupSelect );
        }

        /// <summary>
        /// A named folder that is not a valid workspace is never loaded. With popupSelect,
        /// workspace.dir is cleared and, outside command-line mode, SelectWorkspace falls back to
        /// the fixed folder under Application Data; without it the method just returns. An empty
        /// path goes to LoadWorkspace, which returns false at once, so with popupSelect the same
        /// fallback runs.
        /// </summary>
        public void InitializeWorkspace( string sWorkspace, bool popupSelect )
        {
            // if workspace exists and is not valid, ask user to choose an new one 
            if (!String.IsNullOrEmpty(sWorkspace) && IsWorkspaceValid(sWorkspace) == false)
            {
                // workspace not valid
                if (popupSelect)
                {
                    PropertyService.Set("workspace.dir", String.Empty);
                    if (Configuration.Configuration.CommandLine)
                    {
                        return;
                    }
                    // ask user to create a new workspace
                    if (SelectWorkspace() == false)
                    {
                        // if cancelled, app quits
                        Configuration.Configuration.WorkspaceDirectory = null;
                        return;
                    }

                    // workspace initialized


                }
                return;
            }

            // popupSelect doubles as LoadWorkspace's showError, so a silent load that would need a
            // dialog fails here and ends quietly.
            if (!LoadWorkspace( sWorkspace, popupSelect ))
            {
                if (!popupSelect)
                {
                    return;
                }
                // workspace initialization failed
                // ask user to create a new workspace
                PropertyService.Set("workspace.dir", String.Empty);
                if (Configuration.Configuration.CommandLine)
                {
                    return;
                }
                if (SelectWorkspace() == false)
                {
                    // if cancelled, app quits
                    Configuration.Configuration.WorkspaceDirectory = null;
                    return;
                }
                
                // workspace initialized
            }
        }

        /// <summary>
        /// The database controller is closed and the lock released before CleanTempDB writes the
        /// temp database back into the workspace folder. The temporary workspace folder is deleted
        /// only after that copy, and feature unloading comes last.
        /// </summary>
        public void CloseWorkspace()
        {
            DbControllerFactory.GetDbController().Close();
            UnlockWorkspace();
            CleanTempDB();
            DeleteTempWorkspace();
            // If workspace feature is loaded, unload the workspace feature 
            WSLoadUnload wsLoadUnload = WSLoadUnload.Instance;
            wsLoadUnload.WSUnload();
        }

		/// <summary>
		/// Create new workspace for the adding default device as well
		/// </summary>
		internal void NewWorkspace(string sNewWorkspacePath, string sImportFullName)
		{
			// When a workspace is already loaded, the user must agree to restart; answering No
			// ends here with nothing created.
			if ( WS_LOADED && !ShowRestartMessage() ) return;

			// user asked to create a new Workspace. save to another folder
			if ( sNewWorkspacePath == null || sNewWorkspacePath.Length <= 0 )
			{
				sNewWorkspacePath = BrowseWorkspaceDlg(true);
			}

			// A null or empty path, from the caller or from a cancelled dialog, ends silently.
			if ( sNewWorkspacePath == null || sNewWorkspacePath == null || sNewWorkspacePath.Length <= 0 )
				return;

			// A folder holding both workspace files is refused as WORKSPACE_EXISTING, so its
			// database is never overwritten.
			if ( IsWorkspaceValid(sNewWorkspacePath) )
			{
				// User selected an existing Workspace. Don't support overwriting
				// database file by design.
				ShowErrorMessage(WorkspaceManager.WORKSPACE_EXISTING);
				return;
			}

			// user has select a folder (not nesserssary empty one).
			int checkErrCode = ValidateWorkspaceFolder(sNewWorkspacePath);
			if (checkErrCode != WorkspaceManager.WORKSPACE_VALID)
			{
				// show error message and stay on selecting page
				ShowErrorMessage(checkErrCode);
				return;
			}

			// Value of the NewWorkspace preference. It is true only when the folder has no
			// database and the session is neither command-line nor temporary, and an import below
			// forces it false as well.
			bool isNewWorkspace = true;

			DbController.UpdateDBname(sNewWorkspacePath);
			if (File.Exists(Path.Combine(sNewWorkspacePath, DbController.DB_NAME)))
			{
				// Database file exists in user selected folder.
				// Don't support overwriting database file by design.
				isNewWorkspace = false;
			}

			if (Configuration.Configuration.CommandLine == true
				|| WS_TEMPORARY == true)
			{
				isNewWorkspace = false;
			}

			// copy and save the ws 
			if (CopyWholeDirectory(this.WorkspaceTemplatePath, sNewWorkspacePath, false) == false)
			{
                // The template is copied without overwrite, so a same-named file already in the
                // folder fails the copy, as does any other copy error. Every such failure is
                // reported as WORKSPACE_NOT_ENOUGH_SPACE.
                ShowErrorMessage(WorkspaceManager.WORKSPACE_NOT_ENOUGH_SPACE);
				return;
			}

			// Only a new workspace points the database controller at the folder's database path;
			// an existing database is left untouched.
			if (isNewWorkspace == true)
			{
				// Set to current workspace if database file doesn't exist.
				IDbController dbController = DbControllerFactory.GetDbController();
                dbController.SetDbSource(Path.Combine(sNewWorkspacePath, DbController.DB_NAME));

				// Close database file handle.
				dbController.Close();
			}
			// The version is set to WB_VERSION_29 so LoadWorkspace needs no migration.
			// FeaturesInstalled matches the installed features, so no clear-out or refresh is
			// triggered. ImportFile, when given, makes the next load run the import.
			PropertyXml wsPreference = new PropertyXml();
            wsPreference.Initialize(sNewWorkspacePath, WorkspaceConst.WS_PREFERENCE_XML_ROOTNAME);
			wsPreference.Load();
			wsPreference.Set<bool>("NewWorkspace", isNewWorkspace);
			wsPreference.Set<string>("WBVersion", Migration.MigrationV29AndHigher.WB_VERSION_29);
			wsPreference.Set<string>("FeaturesInstalled",
				GetFeatureList(Configuration.Configuration.FeaturesInstalled));
			if (sImportFullName != null && sImportFullName.Length > 0)
			{
                wsPreference.Set<string>("ImportFile", sImportFullName);
                wsPreference.Set<bool>("NewWorkspace", false);
			}
			// Store the username of the person who created the workspace 
            wsPreference.Set<string>(WorkspaceConst.WS_PREFERENCE_XML_PROP_LOGIN_USER, PropertyService.Get(WorkspaceConst.WS_PREFERENCE_XML_PROP_LOGIN_USER));
			// Saved before WorkspaceDirectory changes, so the preference values are on disk before
			// LoadWorkspace reads them.
			wsPreference.Save();

			Configuration.Configuration.WorkspaceDirectory = sNewWorkspacePath;
			// With a workspace already loaded, the new folder only takes effect after a restart.
			// It is put first in the history, RestartApplication is set and the application exits;
			// otherwise it is loaded now, with errors shown.
			if ( WS_LOADED )
			{
				SaveWSHistory(sNewWorkspacePath);
				PropertyService.Set( "RestartApplication", true );
				// Exit the application.
				Application.Exit();
			}
			else
			{
				// if it is run through command line this call sets the new
				// workspace. If wb is already running, user will be asked
				// to restart for the new workspace to take effect.
				LoadWorkspace( sNewWorkspacePath, true );
			}
		}

        /// <summary>
        /// Creates a scratch workspace under TempWSnnnn in the user's temp folder. Each existing
        /// TempWS folder met while counting up is deleted with its contents before the next number
        /// is tried. With TempWS0001 and TempWS0002 present, both are removed and TempWS0003 is
        /// created. A delete failure is not caught.
        /// </summary>
        internal void NewTempWorkspace()
        {
            string sTempWSPath = null;
            string sTempPath = Path.GetTempPath();
            string sTempWSFolderName = "TempWS";
            int i = 1;

            logger.Debug("WorkspaceManager.NewTempWorkspace(): started");
            sTempWSPath = Path.Combine(sTempPath, sTempWSFolderName + i.ToString("0000"));
            while (Directory.Exists(sTempWSPath))
            {
                ++i;
                Directory.Delete(sTempWSPath, true);
                sTempWSPath = Path.Combine(sTempPath, sTempWSFolderName + i.ToString("0000"));
            }

            Directory.CreateDirectory(sTempWSPath);

            NewWorkspace(sTempWSPath, null);
            logger.Debug("WorkspaceManager.NewTempWorkspace(): ended");
        }

		/// <summary>
		/// Called when user open an existing Workspace
		/// </summary>
		internal void OpenWorkspace(string workspacePath)
		{
			// Same restart guard as in NewWorkspace.
			if ( WS_LOADED && !ShowRestartMessage() ) return;
            
            string sWorkspace = null;
            // Only a null path opens the folder dialog; an empty string goes straight on to the
            // checks.
            if (workspacePath == null)
            {
                sWorkspace = BrowseWorkspaceDlg(false);
            }
            else
            {
                sWorkspace = workspacePath;
            }

			// Check user selected folder.
			if (sWorkspace == null)
			{
				return;
			}
			else if (WS_LOADED && sWorkspace.Equals(Configuration.Configuration.WorkspaceDirectory))
			{
                // User selected workspace. And it has been opend yet.
                ShowErrorMessage(WORKSPACE_OPENED);
				return;
			}
            else if (!IsWorkspaceValid(sWorkspace))
			{
				// User doesn't select workspace.
				ShowErrorMessage(WorkspaceManager.WORKSPACE_INVALID);
				return;
			}
			// user has select a folder (not nesserssary empty one).
			int checkErrCode = ValidateWorkspaceFolder(sWorkspace);
			if (checkErrCode != WorkspaceManager.WORKSPACE_VALID)
			{
				// show error message and stay on selecting page
				ShowErrorMessage(checkErrCode);
				return;
			}
			// Only a folder that passed all three checks above becomes WorkspaceDirectory.
			Configuration.Configuration.WorkspaceDirectory = sWorkspace;

			// While a workspace is loaded the switch needs a restart, as in NewWorkspace.
			// Otherwise the configuration is loaded here, and LoadWorkspace loads it again after
			// taking the lock.
			if (WS_LOADED)
			{
                PropertyService.Set("RestartApplication", true);
                SaveWSHistory(sWorkspace);
                // Exit the current instance.
                Application.Exit();
			}
            else
            {
                Configuration.Configuration.LoadWorkspace();
                LoadWorkspace(sWorkspace, true);                
            }
        }

		/// <summary>
		/// This method imports a file into a new workspace folder that user
		/// chooses.
		/// </summary>
		internal void ImportWorkspace()
		{
            // Import handlers come from the add-in tree and are keyed by FileType. A duplicate
            // FileType makes Dictionary.Add throw; the catch logs it, and the dialog still opens
            // without any filters added.
            Dictionary<string, IFileImport> importHandlers = null;

            using (ImportToNewWSDlg impWSDlg = new ImportToNewWSDlg())
			{
				try
				{
					// Add workspace file filter to open dialog
					if (importHandlers == null)
					{
                        importHandlers = new Dictionary<string, IFileImport>();

                        foreach (IFileImport handler in
                            AddInTree.BuildItems<IFileImport>("/Fenvevo/Workspace/FileImport", null, false))
                        {
                            importHandlers.Add(handler.FileType, handler);
                        }
					}

					foreach (IFileImport impFile in importHandlers.Values)
					{
						impWSDlg.AddFileFilter(impFile.FileType);
					}
				}
				catch (Exception ex)
				{
					logger.Debug("WorkspaceManager.ImportWorkspace()", ex);
				}

				impWSDlg.ShowDialog();

				if (impWSDlg.DialogResult == DialogResult.OK)
				{
					// Get selected file name.
					// Get directory name.
					try
					{
						// The target folder is created if needed and validated like any workspace.
						// NewWorkspace then stores ImportFile, so the load that follows runs the
						// import. Any exception here is logged and shown as an import failure.
						if (Directory.Exists(impWSDlg.NewWorkspaceFullPath) == false)
						{
							Directory.CreateDirectory(impWSDlg.NewWorkspaceFullPath);
						}

						int checkErrCode = ValidateWorkspaceFolder(impWSDlg.NewWorkspaceFullPath);
						if (checkErrCode != WorkspaceManager.WORKSPACE_VALID)
						{
							// show error message and stay on selecting page
							ShowErrorMessage(checkErrCode);
							return;
						}
                        NewWorkspace( impWSDlg.NewWorkspaceFullPath, impWSDlg.ImportedFileFullPath);
					}
					catch ( Exception e )
					{
						logger.Error("WorkspaceManager.ImportWorkspace()", e);
                        
                        if ( CultureInfo.CurrentUICulture.TextInfo.IsRightToLeft )
                            MessageBox.Show(ResourceService.GetString("msg_import_ws_fail"), sApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1, MessageBoxOptions.RightAlign | MessageBoxOptions.RtlReading);
                        else
                            MessageBox.Show(ResourceService.GetString("msg_import_ws_fail"), sApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
					}

				}
			}

			return;
		}

		/// <summary>
		/// This method is export workspace to a file specified by user with ".kvx" extension
		/// if there are no error.
		/// </summary>
		internal void ExportWorkspace()
		{
			// Saves to a .kvx file the user chooses. The filter's {0} placeholder, if the resource
			// text has one, is filled with "kvx". Only ExportImportException is caught and shown;
			// other exceptions reach the caller.
			using (SaveFileDialog expWSDlg = new SaveFileDialog())
			{
				// Configure dialog box.
				expWSDlg.Title = ResourceService.GetString("export_ws_title");
				expWSDlg.CheckFileExists = false;
				expWSDlg.DefaultExt = ".kvx";
				expWSDlg.Filter = String.Format(
					ResourceService.GetString("ws_file_filter") + "|*.kvx;",
					"kvx");
				expWSDlg.FilterIndex = 0;
				expWSDlg.RestoreDirectory = true;

				if (expWSDlg.ShowDialog() == DialogResult.OK)
				{
					// Begin export.
					try
					{
                        ExportImportAPI.Instance.Export(expWSDlg.FileName);

                        if ( CultureInfo.CurrentUICulture.TextInfo.IsRightToLeft )
                            MessageBox.Show(ResourceService.GetString("msg_export_ws_success"), sApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Information, MessageBoxDefaultButton.Button1, MessageBoxOptions.RightAlign | MessageBoxOptions.RtlReading);
                        else
                            MessageBox.Show(ResourceService.GetString("msg_export_ws_success"), sApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Information);
					}
						#region Exception Handling
					catch (ExportImportException e)
					{
						logger.Error("WorkspaceManager.ExportWorkspace()", e);

                        if ( CultureInfo.CurrentUICulture.TextInfo.IsRightToLeft )
                            MessageBox.Show(ResourceService.GetString("msg_export_ws_fail") + "\n" + e.Message, sApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1, MessageBoxOptions.RightAlign | MessageBoxOptions.RtlReading);
                        else
                            MessageBox.Show(ResourceService.GetString("msg_export_ws_fail") + "\n" + e.Message, sApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
					}
					#endregion
				}
			}
		}

		/// <summary>
		/// Show the message foe the specified error.
		/// </summary>
		/// <param name="error">error type.</param>
		internal void ShowErrorMessage(int error)
		{
			// Maps a result code to a message key, and WORKSPACE_OPENED reuses the invalid-folder
			// message. In command-line mode the text goes to CmdLineError instead of a dialog.
			// Right-to-left UI cultures get right-aligned, RTL-reading boxes, here and in the
			// other message boxes of this class.
			Hashtable errors = new Hashtable();
			errors.Add(WORKSPACE_INVALID_FOLDER, "msg_invalid_folder");
			errors.Add(WORKSPACE_INVALID_FOLDER_CMD, "msg_invalid_folder_cmd");
            errors.Add(WORKSPACE_OPENED, "msg_invalid_folder");
			errors.Add(WORKSPACE_NOT_FOUND, "msg_ws_not_found");
			errors.Add(WORKSPACE_READ_ONLY, "msg_folder_no_permission");
			errors.Add(WORKSPACE_EXISTING, "msg_sel_other_ws");
			errors.Add(WORKSPACE_NOT_OWNER, "msg_ws_no_permission");
			errors.Add(WORKSPACE_INVALID, "msg_invalid_workspace");
			errors.Add(WORKSPACE_LOCKED, "msg_ws_inuse");
            errors.Add(WORKSPACE_TOO_LONG, "msg_ws_length_limit");
			errors.Add(WORKSPACE_LIMITATION, "msg_ws_limitation");
			errors.Add(WORKSPACE_SPECIAL_CHAR, "msg_ws_special_char");
			errors.Add(WORKSPACE_NEWER_WORKSPACE, "msg_ws_newer_ws");
            errors.Add(WORKSPACE_NOT_ENOUGH_SPACE, "ms_ws_out_of_memory");

			if (Configuration.Configuration.CommandLine)
			{
				CmdLineError = ResourceService.GetString((string)errors[error]);
			}
			else
			{
                if ( CultureInfo.CurrentUICulture.TextInfo.IsRightToLeft )
                    MessageBox.Show(ResourceService.GetString((string)errors[error]), sApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1, MessageBoxOptions.RightAlign | MessageBoxOptions.RtlReading);
                else
				    MessageBox.Show(ResourceService.GetString((string)errors[error]), sApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
		}

		/// <summary>
		/// This method display the restart message to user.
		/// This user will restart the application.
		/// </summary>
		internal bool ShowRestartMessage()
		{
            // this is application is running; need to warn user to restart
            if (CultureInfo.CurrentUICulture.TextInfo.IsRightToLeft)
                return (MessageBox.Show(String.Format(ResourceService.GetString("restart_confirm_msg"),
                                                        Configuration.Configuration.ProductLabel),
                                                        sApplicationName, MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1, MessageBoxOptions.RightAlign | MessageBoxOptions.RtlReading) == DialogResult.Yes);
            else
                return (MessageBox.Show(String.Format(ResourceService.GetString("restart_confirm_msg"),
                                                        Configuration.Configuration.ProductLabel),
                                                        sApplicationName, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes);
        }
		#endregion

		#region Private member

        #region method
        /// <summary>
        /// Prepare the workspace
        /// Tries to load and migrate the workspace if necessary.
        /// </summary>
        private bool LoadWorkspace( string sWorkspace, bool showError )
        {
            // Loads and prepares a workspace. showError true means an interactive load that may
            // show messages, migrate, import and refresh. false means a silent attempt that only
            // accepts a workspace needing none of these. Every false return after LockWorkspace
            // releases the lock first.
            if (sWorkspace == null || sWorkspace == "")
            {
                return false;
            }

            // isCreated true adds the outdated-database check. That one result is repaired at once
            // by adding MANAGEMENT_TYPE to ACC_DEVICE in the workspace database, and then counts
            // as valid; an exception from the repair propagates.
            int validateResult = ValidateWorkspaceFolder(sWorkspace, true);

            if (validateResult == WORKSPACE_CONTAINS_OUTDATED_DB)
            {
                UpdateOutdatedDB( sWorkspace, "ACC_DEVICE", (new ArrayList() { "MANAGEMENT_TYPE"}) );
                validateResult = WORKSPACE_VALID;
            }

            // If validate workspace error occur. then try to select new one or cancel.
            if (validateResult != WORKSPACE_VALID)
            {
                // Clearing workspace.dir keeps a rejected folder from being tried again from that
                // setting on the next start.
                PropertyService.Set("workspace.dir", String.Empty);
                if (showError)
                {
                    ShowErrorMessage(validateResult);
                }
                return false;
            }

            // The directory is set and locked before Configuration.LoadWorkspace reads the
            // workspace's preference values.
            Configuration.Configuration.WorkspaceDirectory = sWorkspace;
            this.LockWorkspace();
            Configuration.Configuration.LoadWorkspace();

            string sWbVersion = Configuration.Configuration.WorkspaceProperty.Get("WBVersion");
            if (sWbVersion != null)
            {
                // String.Compare compares the version text culture-sensitively, not as numbers. A
                // stored version that sorts after WB_VERSION_29 is refused as newer.
                int comparisonResult = String.Compare(sWbVersion, MigrationV29AndHigher.WB_VERSION_29);
                if (comparisonResult > 0)
                {
                    PropertyService.Set("workspace.dir", String.Empty);
                    if (showError) 
                    {
                        ShowErrorMessage(WORKSPACE_NEWER_WORKSPACE);
                    }
                    UnlockWorkspace();

                    return false;
                }
            }

            // Older or missing versions need the migration prompt, and a pending ImportFile or a
            // feature change below needs import or refresh; each of these fails a silent load.
            if (sWbVersion == null || String.Compare(sWbVersion, MigrationV29AndHigher.WB_VERSION_29) < 0)
            {
                if (!showError)
                {
                    UnlockWorkspace();
                    return false;
                }
            }

            string sImportFullName = Configuration.Configuration.WorkspaceProperty.Get("ImportFile");
            if (sImportFullName != null && sImportFullName.Length > 0)
            {
                if (!showError)
                {
                    UnlockWorkspace();
                    return false;
                }
            }
            
            if (IsFeatureRemovedOrAdded(Configuration.Configuration.WorkspaceProperty.Get("FeaturesInstalled")))
            {
                if (!showError)
                {
                    UnlockWorkspace();
                    return false;
                }
            }

            DbController.UpdateDBname(sWorkspace);
            string sDBFullPath = Path.Combine(sWorkspace, DbController.DB_NAME);

            // If the workspace is located Network folder, then do file operation.
            if (IsLocalDrive(sWorkspace) == false || IsWideCharPath(sWorkspace) == true)
            {
                // A workspace on a network or non-ASCII path is used through a copy in the user's
                // temp folder. If a temp database from an earlier session is still recorded and
                // exists, it is copied back over the workspace database and reused, after a
                // warning in interactive mode.
                string sTempDB = Configuration.Configuration.WorkspaceProperty.Get<string>(
                    WorkspaceConst.WS_PREFERENCE_XML_PROP_DB_FULLPATH, String.Empty);
                logger.Debug("PropertyService sTempDB = " + sTempDB);
                if (sTempDB.Length > 0 && File.Exists(sTempDB) == true
                    && Path.GetFullPath(sDBFullPath).Equals(Path.GetFullPath(sTempDB)) == false)
                {
                    if (!Configuration.Configuration.CommandLine && showError)
                    {
                        if (CultureInfo.CurrentUICulture.TextInfo.IsRightToLeft)
                            MessageBox.Show(ResourceService.GetString("msg_ws_limitation"), sApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1, MessageBoxOptions.RightAlign | MessageBoxOptions.RtlReading);
                        else
                            MessageBox.Show(ResourceService.GetString("msg_ws_limitation"), sApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    }

                    // Use temporary database file.
                    logger.Debug("WorkspaceManager.LoadWorkspace() copy temp db to ws...");
                    File.Copy(sTempDB, sDBFullPath, true);
                    sDBFullPath = sTempDB;
                }
                else
                {
                    // Otherwise a fresh copy is made in the user's temp folder. CreateTempDB
                    // returns null when the copy throws, and the load fails.
                    sDBFullPath = this.CreateTempDB(sDBFullPath);
                    if (sDBFullPath == null)
                    {
                        UnlockWorkspace();
                        return false;
                    }
                }

                // Version-29 databases get the same MANAGEMENT_TYPE repair as in validation,
                // applied to the temp copy that will actually be opened.
                if (sWbVersion != null && sWbVersion.Equals(MigrationV29AndHigher.WB_VERSION_29))
                {
                    if (!IsValidTable(sDBFullPath, "ACC_DEVICE", (new ArrayList() { "MANAGEMENT_TYPE" }) ) )
                    {
                        logger.DebugFormat( "LoadWorkspace(): workspace contains outdated tables. v.{0}", sWbVersion );
                        UpdateOutdatedDB( sDBFullPath, "ACC_DEVICE", (new ArrayList() { "MANAGEMENT_TYPE" }) );
                    }
                }
            }
            logger.Debug("WorkspaceManager.LoadWorkspace() db = " + sDBFullPath);
            // The path recorded here, either the temp copy or the workspace database, is what
            // CleanTempDB reads on close.
            Configuration.Configuration.WorkspaceProperty.Set<string>(
                WorkspaceConst.WS_PREFERENCE_XML_PROP_DB_FULLPATH, sDBFullPath);

            bool bImportDone = false;
            // By this point a pending import implies showError, since a silent load returned
            // earlier; a failed import ends the load.
            if (sImportFullName != null && sImportFullName.Length > 0)
            {
                if (showError)
                {
                    if (Fenvevo.Core.Workspace.ImportWorkspace.Instance.StartImport(sImportFullName) == true)
                    {
                        bImportDone = true;
                    }
                    else
                    {
                        UnlockWorkspace();
                        return false;
                    }
                }
            }

            // Migration runs after the import. A cancelled or failed migration, the negative
            // results, ends the load.
            int migrationResult = this.MigrateWorkspace();
            
            if (migrationResult < 0)
            {
                UnlockWorkspace();
                return false;
            }

            Configuration.Configuration.WorkspaceDirectory = sWorkspace;
            
            PropertyService.Set<bool>("LoadLastWS", true);
            Configuration.Configuration.SaveWorkspace();

            SaveWSHistory(sWorkspace);

            // ClearOutWorkspace runs before RefreshWorkspace, so features no longer installed are
            // cleared out before FeaturesInstalled is rewritten.
            int result = this.ClearOutWorkspace();
            logger.DebugFormat("WorkspaceManager.LoadWorkspace():  ClearOutWorkspace result: {0}", result);

            logger.DebugFormat("WorkspaceManager.LoadWorkspace() SUCCESSFULLY: {0}", sWorkspace);

            logger.DebugFormat("WorkspaceManager.LoadWorkspace(): Calling WSLoaded extention...");
            WSLoadUnload wsLoadUnload = WSLoadUnload.Instance;
            wsLoadUnload.WSLoaded();

            // WS_LOADED turns true only after WSLoaded runs and before the refresh. From here on,
            // NewWorkspace and OpenWorkspace ask to restart.
            WS_LOADED = true;
            logger.Debug("WorkspaceManager.LoadWorkspace() SUCCESSFULLY fully loaded: " + sWorkspace);

            // RefreshCancelled stays set after an unfinished refresh. That, a successful migration
            // or an import makes every installed feature refresh; otherwise only features new to
            // the workspace are refreshed.
            bool isRefreshCancelled = Configuration.Configuration.WorkspaceProperty.Get<bool>("RefreshCancelled", false);
            System.Collections.ArrayList featuresForRefresh = null;
            if (migrationResult == MIGRATION_SUCCESSFUL || bImportDone || isRefreshCancelled)
            {
                featuresForRefresh = Configuration.Configuration.FeaturesInstalled;
            }

            result = this.RefreshWorkspace(featuresForRefresh);
            logger.DebugFormat("WorkspaceManager.LoadWorkspace():  RefreshWorkspace result: {0}", result);

            // set default Scan Location
            this.SetDefaultScanLocation();

			return true;
        }

        private void SetDefaultScanLocation()
        {
            // A default is set only when ScanLocation is empty. It is a fixed subfolder of the
            // user's Personal folder, created if missing, and then saved to PropertyService.
            if (string.IsNullOrEmpty(PropertyService.Get("ScanLocation")))
            {
                string defaultScanLocation = Environment.GetFolderPath(Environment.SpecialFolder.Personal) + @"\Remote FAX";
                if (!Directory.Exists(defaultScanLocation))
                    Directory.CreateDirectory(defaultScanLocation);
                PropertyService.Set<string>("ScanLocation", defaultScanLocation);
                PropertyService.Save();
            }
        }

        /// <summary>
		/// When user taps cancel in the dialog and application is not yet
		/// initialized for a workspace. it is initalized with teporary stage
		/// </summary>
		private bool SelectWorkspace()
		{
            // Fallback used when no workspace can be loaded. The fixed folder under Application
            // Data is opened if it already holds a workspace, otherwise a new workspace is created
            // there. The result is always true.
            logger.Info("SelectWorkspace()");
			// Create directory in Application Data folder for temporary.
			string sTempWSPath = CreateDirectoryInAppDataTempFolder();

			//If the default folder contains valid workspace,
			//the workspace will be opend.
			if (IsWorkspaceValid(sTempWSPath))
			{
				OpenWorkspace(sTempWSPath);
			}
			else
			{
				NewWorkspace(sTempWSPath, null);
				// Save workspace information.
				PropertyService.Save();
			}

			return true;
		}

        /// <summary>
        /// Create the empty folder in Application data area
        /// To handle the system behavior, that will restart application to load an empty workspace when there has not been a workspace to load.
        /// </summary>
        /// <returns>Path of the directory created in Application Data folder</returns>
        private string CreateDirectoryInAppDataTempFolder()
        {
            // Returns the same fixed path every time; CreateDirectory also creates any missing
            // parent folders.
            string sTempWSPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData),
                @"Jalrovik\Remote FAX\Workspace");

            if (Directory.Exists(sTempWSPath) == false)
            {
                Directory.CreateDirectory(sTempWSPath);
            }
            return sTempWSPath;
        }

        private int ClearOutWorkspace()
        {
			// Features recorded in the workspace but no longer installed are handed to
			// StartClearOut, and its result is returned; with none, 0 is returned. Example: stored
			// "Device,Scan" with only Device installed clears out Scan. An empty stored list reads
			// as Device.
			ArrayList wsFeatures = new ArrayList();

			string sFeatures = Configuration.Configuration.WorkspaceProperty.Get("FeaturesInstalled");
			if (String.IsNullOrEmpty(sFeatures) == true)
			{
				wsFeatures.Add(FEATURE_DEVICE);
			}
			else
			{
				wsFeatures = new ArrayList(sFeatures.Split(','));
			}

			ArrayList prevInstalledFeatures = Configuration.Configuration.FeaturesInstalled;
            ArrayList removedFeatures = new ArrayList();

			for (int i = 0; i < wsFeatures.Count; i++)
			{
				if (prevInstalledFeatures.Contains((string)wsFeatures[i]) == false)
				{
                    removedFeatures.Add((string)wsFeatures[i]);
				}
			}

            if (removedFeatures.Count > 0)
            {
                logger.DebugFormat("WorkspaceManager.ClearOutWorkspace(): Clear out features:{0}", GetFeatureList(removedFeatures));
                return Migration.RefreshWorkspace.Instance.StartClearOut(removedFeatures);
            }
            else
            {
                logger.Debug("WorkspaceManager.ClearOutWorkspace(): No need to clear out");
            }

            return 0;
        }

        private int RefreshWorkspace(ArrayList featuresToRefreshByMigrationImport)
        {
			// Builds the refresh list from the given features plus installed features missing from
			// the workspace's list, without duplicates. Example: stored "Device,Scan", installed
			// Device and Fax, argument null: Scan counts as removed and Fax is refreshed. On
			// success FeaturesInstalled becomes "Device,Fax".
			ArrayList wsFeatures = new ArrayList();

			string sFeatures = Configuration.Configuration.WorkspaceProperty.Get("FeaturesInstalled");
			if (String.IsNullOrEmpty(sFeatures) == true)
			{
				wsFeatures.Add(FEATURE_DEVICE);
			}
			else
			{
				wsFeatures = new ArrayList(sFeatures.Split(','));
			}

			ArrayList prevInstalledFeatures = Configuration.Configuration.FeaturesInstalled;
			ArrayList removedFeatures = new ArrayList();
            ArrayList featuresForRefresh = null;
            
            if (featuresToRefreshByMigrationImport == null)
                featuresForRefresh = new ArrayList();
            else
                featuresForRefresh = new ArrayList(featuresToRefreshByMigrationImport);

			for (int i = 0; i < wsFeatures.Count; i++)
			{
				if (prevInstalledFeatures.Contains((string)wsFeatures[i]) == false)
				{
					removedFeatures.Add((string)wsFeatures[i]);
				}
			}

            for (int i = 0; i < prevInstalledFeatures.Count; i++)
            {
                if ((wsFeatures.Contains((string)prevInstalledFeatures[i]) == false)
                    && (featuresForRefresh.Contains((string)prevInstalledFeatures[i]) == false))
                {
                    featuresForRefresh.Add((string)prevInstalledFeatures[i]);
                }
            }
		    
            if (featuresForRefresh.Count > 0)
            {
                logger.DebugFormat("WorkspaceManager.RefreshWorkspace(): Refresh features:{0}", GetFeatureList(featuresForRefresh));
                // RefreshCancelled is saved as true before the refresh starts and cleared only on
                // success. A refresh that is interrupted or returns another result makes the next
                // load refresh every installed feature.
                Configuration.Configuration.WorkspaceProperty.Set<bool>("RefreshCancelled", true);
                Configuration.Configuration.SaveWorkspace();
                int result = Migration.RefreshWorkspace.Instance.StartRefresh(featuresForRefresh);
                if (result == REFRESH_SUCCESS)
                {
                    // Updated for refresh the workspace.
                    Configuration.Configuration.WorkspaceProperty.Set<string>(
                        "FeaturesInstalled",
                        Instance.GetFeatureList(Configuration.Configuration.FeaturesInstalled));                

                    Configuration.Configuration.WorkspaceProperty.Set<bool>("RefreshCancelled", false);
                    Configuration.Configuration.SaveWorkspace();
                    
                }
                else if (result == REFRESH_FAILED)
                {
                    // A failed refresh exits the application, and the result is still returned to
                    // LoadWorkspace.
                    System.Windows.Forms.Application.Exit();
                }
                return result;
            }
            else
            {
                logger.Debug("WorkspaceManager.RefreshWorkspace(): No need to refresh");
                // With nothing to refresh, a removed feature still updates the stored list, so the
                // next load sees no difference.
                if (removedFeatures.Count > 0)
                {
                    Configuration.Configuration.WorkspaceProperty.Set<string>(
                        "FeaturesInstalled",
                        Instance.GetFeatureList(Configuration.Configuration.FeaturesInstalled));
                    Configuration.Configuration.SaveWorkspace();
                }
            }
            return 0;
        }

        private int MigrateWorkspace()
        {
            // Missing or older versions need migration. Interactive sessions ask first, and No
            // closes the workspace and returns MIGRATION_CANCELED; command-line mode migrates
            // without asking.
            string sWbVersion = Configuration.Configuration.WorkspaceProperty.Get("WBVersion");
            if (sWbVersion == null || String.Compare(sWbVersion, MigrationV29AndHigher.WB_VERSION_29) < 0)
            {
                if (!Configuration.Configuration.CommandLine)
                {
                    if (CultureInfo.CurrentUICulture.TextInfo.IsRightToLeft)
                    {
                        if (MessageBox.Show(ResourceService.GetString("msg_old_ws"), sApplicationName,
                                MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1, MessageBoxOptions.RightAlign | MessageBoxOptions.RtlReading) == DialogResult.No)
                        {
                            this.CloseWorkspace();
                            return this.MIGRATION_CANCELED;
                        }
                    }
                    else if (MessageBox.Show(ResourceService.GetString("msg_old_ws"), sApplicationName,
                        MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
                    {
                        DbControllerFactory.GetDbController().Close();
                        UnlockWorkspace();
                        CleanTempDB();
                        DeleteTempWorkspace();
                        return this.MIGRATION_CANCELED;
                    }
                }

                // The lock is released for the backup copy and taken again before migrating.
                UnlockWorkspace();
                string sBackupWSPath = this.BackupWorkspace(Configuration.Configuration.WorkspaceDirectory);
                if (sBackupWSPath == null)
                {
                    // Without a complete backup the workspace is closed unchanged.
                    this.CloseWorkspace();
                    return MIGRATION_FAILED;
                }

                this.LockWorkspace();
                Fenvevo.Core.Workspace.Migration.MigrateWorkspace MigrateWs = new MigrateWorkspace();
                // On success the backup is removed and the version is raised to WB_VERSION_29, so
                // the next load skips migration.
                if (MigrateWs.StartMigration(sWbVersion) == true)
                {
                    this.DeleteWholeDirectory(sBackupWSPath, true);
                }
                else
                {
                    // On failure the workspace is closed, emptied with the folder kept, and
                    // refilled from the backup. Then the backup is removed, unless the refill
                    // failed, and MIGRATION_FAILED makes LoadWorkspace fail.
                    this.CloseWorkspace();
                    this.DeleteWholeDirectory(Configuration.Configuration.WorkspaceDirectory, false);
                    if (this.RestoreWorkspace(Configuration.Configuration.WorkspaceDirectory, sBackupWSPath))
                    {
                        this.DeleteWholeDirectory(sBackupWSPath, true);
                    }

                    return MIGRATION_FAILED;
                }          
    
                Configuration.Configuration.WorkspaceProperty.Set<string>("WBVersion", MigrationV29AndHigher.WB_VERSION_29);
                Configuration.Configuration.SaveWorkspace();
                return MIGRATION_SUCCESSFUL;
            }
            logger.Debug("End of WorkspaceManager.MigrateWorkspace()");
            return MIGRATION_NOT_NEEDED;
        }

		/// <summary>
		/// Validate specified workspace path.
		/// </summary>
		/// <param name="sWSFullPath">Workspace path to validate.</param>
		/// <returns>WORKSPACE_VALID: Validate result is valid.
		///			 Else: Validate result is invalid. This method return specific error value.</returns>
        private int ValidateWorkspaceFolder(string sWSFullPath, bool isCreated=false)
        {
            // Check: workspace folder exists
            if (!WorkspaceManager.IsDirectoryExisting(sWSFullPath))
            {
                // Checks run in a fixed order and the first failing one decides the code, so a
                // missing folder is reported before owner, length or lock problems.
                return WorkspaceManager.WORKSPACE_NOT_FOUND;
            }

            // Check installed folder.
            if (sWSFullPath.Equals(this.WorkspaceTemplatePath))
            {
				return WorkspaceManager.WORKSPACE_INVALID_FOLDER;
            }

            // Check workspace owner
            if (!WorkspaceManager.IsWorkspaceOwnerSameAsLoginUser(sWSFullPath))
            {
                return WorkspaceManager.WORKSPACE_NOT_OWNER;
            }

            // Check: workspace path has <= 200 chars
			if (IsWorkspacePathTooLong(sWSFullPath))
			{
				return WORKSPACE_TOO_LONG;
			}

			// Workspace path doesn't contain spacial char.
			if (WorkspacePathContainsSpecialChar(sWSFullPath) == true)
			{
				return WORKSPACE_SPECIAL_CHAR;
			}

			// Directory is writeable.
			if (IsDirectoryReadOnly(sWSFullPath) == true)
			{
				// IsDirectoryReadOnly creates and deletes a scratch file, so this check writes to
				// the folder.
				return WorkspaceManager.WORKSPACE_READ_ONLY;
			}

          	// Only WORKSPACE_LOCKED fails. A lock file left by a session that no longer holds it
          	// gives WORKSPACE_UNSAFE and passes.
          	if (this.CheckWorkspaceLocked(sWSFullPath) == WorkspaceManager.WORKSPACE_LOCKED)
            {
                return WorkspaceManager.WORKSPACE_LOCKED;
            }

            // If the workspace is located Network folder, then check the workspace name length .
            if (Instance.IsLocalDrive(sWSFullPath) == false || Instance.IsWideCharPath(sWSFullPath) == true)
            {
                // A network or non-ASCII workspace will be used through a temp copy. The temp
                // folder must therefore be on a local drive with an ASCII path, or
                // WORKSPACE_LIMITATION is returned.
                string sTempPath = Path.GetTempPath();
                if (Instance.IsLocalDrive(sTempPath) == false ||
                    Instance.IsWideCharPath(sTempPath) == true)
                {
                    return WORKSPACE_LIMITATION;
                }
            }

            if (isCreated)
            {
                // Only LoadWorkspace passes isCreated true. This check may load the workspace
                // configuration and opens the database to read its schema.
                if (WorkSpaceContainsOutdatedDb(sWSFullPath))
                {
                    return WORKSPACE_CONTAINS_OUTDATED_DB;
                }
            }
            
            return WorkspaceManager.WORKSPACE_VALID;
        }
        #endregion
        #endregion
        #endregion
    }
}
