/*
 * Checks which ACC_DEVICE columns the workspace database already has. In one transaction, it then
 * either creates the table or adds each column of DbController.AccDeviceColumns that is missing.
 * The version passed in is only logged; the decision rests on the columns found. Failures are
 * logged and reported as false rather than thrown.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using Fenvevo.Core.Services.DbController;
using log4net;

namespace Fenvevo.Core.Workspace.Migration
{
    /// <summary>
    /// Brings the database of an older workspace to the current schema.
    /// </summary>
    public class MigrateWorkspace
    {
        internal static ILog logger = LogManager.GetLogger("remotefax.log");

        /// <summary>
        /// Migrates the database of the loaded workspace: creates ACC_DEVICE when it is missing and
        /// adds the columns it lacks.
        /// </summary>
        /// <param name="wbVersion">WBVersion of the workspace (null when it has none).</param>
        /// <returns>true when the database has the current schema.</returns>
        public bool StartMigration(string wbVersion)
        {
            logger.Debug("MigrateWorkspace.StartMigration() from version " + wbVersion);
            IDbController dbController = DbControllerFactory.GetDbController();
            try
            {
                using (DbConnection connection = dbController.CreateConnection())
                {
                    connection.Open();

                    List<string> existing = new List<string>();
                    // The restrictions are catalog, schema and table, so only the columns of
                    // ACC_DEVICE come back; their names are trimmed before they are compared.
                    DataTable columns = connection.GetSchema("Columns", new string[] { null, null, "ACC_DEVICE" });
                    foreach (DataRow row in columns.Rows)
                    {
                        existing.Add(((string)row["COLUMN_NAME"]).Trim());
                    }

                    using (DbTransaction transaction = connection.BeginTransaction())
                    using (DbCommand command = connection.CreateCommand())
                    {
                        command.Transaction = transaction;
                        // Finding no columns is taken to mean there is no table, so the full
                        // CREATE statement from DbController runs instead of ALTERs.
                        if (existing.Count == 0)
                        {
                            command.CommandText = DbController.CreateAccDeviceSql();
                            command.ExecuteNonQuery();
                        }
                        else
                        {
                            for (int i = 0; i < DbController.AccDeviceColumns.GetLength(0); i++)
                            {
                                // The match is exact and case-sensitive. For example, a table that
                                // lacks only the last listed column gets a single ALTER TABLE
                                // ACC_DEVICE ADD with that column's name and type.
                                if (!existing.Contains(DbController.AccDeviceColumns[i, 0]))
                                {
                                    command.CommandText = "ALTER TABLE ACC_DEVICE ADD "
                                        + DbController.AccDeviceColumns[i, 0] + " " + DbController.AccDeviceColumns[i, 1];
                                    command.ExecuteNonQuery();
                                }
                            }
                        }
                        // Commit is reached only after every statement has succeeded; an exception
                        // skips it and goes to the catch.
                        transaction.Commit();
                    }
                }
                return true;
            }
            catch (Exception e)
            {
                logger.Error("MigrateWorkspace.StartMigration()", e);
                return false;
            }
            finally
            {
                // Runs on success and on failure, after the connection has already been disposed
                // by its using block.
                dbController.Close();
            }
        }
    }
}
