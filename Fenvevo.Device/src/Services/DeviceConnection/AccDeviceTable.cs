/*
 * Each call opens its own connection from the workspace database controller and holds
 * DbController.SyncRoot for the whole run. The reader, command and connection are disposed before
 * the lock is released. Select copies the rows into a DataTable so they stay usable after the
 * connection closes. Execute returns the affected row count.
 */
using System.Data;
using System.Data.Common;

using Fenvevo.Core.Services.DbController;

namespace Fenvevo.Device.Services.DeviceConnection
{
    /// <summary>
    /// Runs SQL on the ACC_DEVICE table of the current workspace database. The values are passed as
    /// the parameters @p0, @p1, ... in order. Each runs under DbController.SyncRoot, as the
    /// background polls use the database too.
    /// </summary>
    internal static class AccDeviceTable
    {
        internal static DataTable Select(string sql, params object[] values)
        {
            // The lock is taken before the connection is created, so calls through this class
            // never have connections open at the same time.
            lock (DbController.SyncRoot)
            using (DbConnection connection = DbControllerFactory.GetDbController().CreateConnection())
            {
                connection.Open();
                using (DbCommand command = CreateCommand(connection, sql, values))
                using (DbDataReader reader = command.ExecuteReader())
                {
                    DataTable table = new DataTable();
                    table.Load(reader);
                    return table;
                }
            }
        }

        internal static int Execute(string sql, params object[] values)
        {
            lock (DbController.SyncRoot)
            using (DbConnection connection = DbControllerFactory.GetDbController().CreateConnection())
            {
                connection.Open();
                using (DbCommand command = CreateCommand(connection, sql, values))
                {
                    return command.ExecuteNonQuery();
                }
            }
        }

        private static DbCommand CreateCommand(DbConnection connection, string sql, object[] values)
        {
            DbCommand command = connection.CreateCommand();
            command.CommandText = sql;
            for (int i = 0; i < values.Length; i++)
            {
                DbParameter parameter = command.CreateParameter();
                // Value i is bound as "@p" + i, so the third value binds to @p2, and the SQL must
                // use these names.
                parameter.ParameterName = "@p" + i;
                // A null value is sent as DBNull so it reaches the database as SQL NULL.
                parameter.Value = values[i] ?? System.DBNull.Value;
                command.Parameters.Add(parameter);
            }
            return command;
        }
    }
}
