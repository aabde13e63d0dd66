using System;
using System.Data.Common;
using System.IO;
using FirebirdSql.Data.FirebirdClient;
using Fenvevo.Core.Workspace;
using log4net;

namespace Fenvevo.Core.Services.DbController
{
    /// <summary>
    /// The workspace database: one Firebird embedded database file in each workspace folder.
    /// </summary>
    public class DbController : IDbController
    {
        internal static ILog logger = LogManager.GetLogger("remotefax.log");

        /// <summary>
        /// Columns of the ACC_DEVICE table in the current schema: name and SQL type.
        /// </summary>
        internal static readonly string[,] AccDeviceColumns = new string[,]
        {
            { "DEVICE_ID", "VARCHAR(64) NOT NULL PRIMARY KEY" },
            { "IP_ADDRESS", "VARCHAR(255)" },
            { "HOST_NAME", "VARCHAR(255)" },
            { "MODEL_NAME", "VARCHAR(255)" },
            { "SERIAL_NUMBER", "VARCHAR(255)" },
            { "MANAGEMENT_TYPE", "VARCHAR(64)" },
            { "LOGIN_USER", "VARCHAR(255)" },
            { "LOGIN_PASSWORD", "VARCHAR(255)" },
            { "AUTH_MODE", "INTEGER" },
            { "FAX_SUPPORTED", "VARCHAR(8)" },
        };

        /// <summary>
        /// Held while a connection is open by code that may run beside another thread's: the
        /// embedded engine can hang when one thread attaches while another detaches.
        /// </summary>
        public static readonly object SyncRoot = new object();

        /// <summary>
        /// Database file given by SetDbSource; null when the loaded workspace's database is used.
        /// </summary>
        private string dbSource;

        /// <summary>
        /// File name of the database in the folder given to UpdateDBname.
        /// </summary>
        public static string DB_NAME
        {
            get { return "knvws.fdb"; }
        }

        /// <summary>
        /// Sets DB_NAME for the given workspace folder. Every workspace folder holds its database
        /// under the same name, so there is nothing to change.
        /// </summary>
        public static void UpdateDBname(string workspacePath)
        {
        }

        public void SetDbSource(string databasePath)
        {
            dbSource = databasePath;
            if (!File.Exists(databasePath))
            {
                CreateDatabase(databasePath);
            }
        }

        public DbConnection CreateConnection()
        {
            return new FbConnection(GetConnectionString(CurrentDatabasePath()));
        }

        /// <summary>
        /// Releases the pooled connections (their handles on the file) and goes back to the loaded
        /// workspace's database.
        /// </summary>
        public void Close()
        {
            FbConnection.ClearAllPools();
            dbSource = null;
        }

        /// <summary>
        /// The file set by SetDbSource, else the database the loaded workspace uses (LoadWorkspace
        /// records it in the workspace settings), else the one in the workspace folder.
        /// </summary>
        private string CurrentDatabasePath()
        {
            if (!String.IsNullOrEmpty(dbSource))
            {
                return dbSource;
            }

            if (Configuration.Configuration.WorkspaceProperty != null)
            {
                string inUse = Configuration.Configuration.WorkspaceProperty.Get<string>(
                    WorkspaceConst.WS_PREFERENCE_XML_PROP_DB_FULLPATH, String.Empty);
                if (inUse.Length > 0)
                {
                    return inUse;
                }
            }

            UpdateDBname(Configuration.Configuration.WorkspaceDirectory);
            return Path.Combine(Configuration.Configuration.WorkspaceDirectory, DB_NAME);
        }

        private static string GetConnectionString(string databasePath)
        {
            FbConnectionStringBuilder builder = new FbConnectionStringBuilder();
            builder.ServerType = FbServerType.Embedded;
            builder.ClientLibrary = Environment.OSVersion.Platform == PlatformID.Unix ? "libfbclient.so.2" : "fbclient.dll";
            // The code joins paths with backslashes; the full path gives the engine real separators.
            builder.Database = Path.GetFullPath(databasePath);
            builder.UserID = "SYSDBA";
            builder.Charset = "UTF8";
            builder.Pooling = false;
            return builder.ToString();
        }

        /// <summary>
        /// The statement that creates ACC_DEVICE with every column of the current schema.
        /// </summary>
        internal static string CreateAccDeviceSql()
        {
            string columns = String.Empty;
            for (int i = 0; i < AccDeviceColumns.GetLength(0); i++)
            {
                columns += (i == 0 ? "" : ", ") + AccDeviceColumns[i, 0] + " " + AccDeviceColumns[i, 1];
            }
            return "CREATE TABLE ACC_DEVICE (" + columns + ")";
        }

        /// <summary>
        /// Creates the database file with the workspace schema.
        /// </summary>
        private static void CreateDatabase(string databasePath)
        {
            logger.Debug("DbController.CreateDatabase(" + databasePath + ")");
            string connectionString = GetConnectionString(databasePath);
            FbConnection.CreateDatabase(connectionString, 16384, true, false);

            using (FbConnection connection = new FbConnection(connectionString))
            {
                connection.Open();
                using (FbCommand command = connection.CreateCommand())
                {
                    command.CommandText = CreateAccDeviceSql();
                    command.ExecuteNonQuery();
                }
            }
        }
    }
}
