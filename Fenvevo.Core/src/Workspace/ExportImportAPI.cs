/*
 * Moves device rows between the loaded workspace database and an XML file. Export reads every
 * ACC_DEVICE row and writes one element for each non-null column. Import loads such a file and
 * inserts each row through InsertRow inside one transaction, matching elements only against the
 * column list in DbController.AccDeviceColumns. Both hold the DbController.SyncRoot lock while
 * they use their connection. Both log a failure and rethrow it as ExportImportException, so
 * callers see only that one type.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Text;
using System.Xml;
using Fenvevo.Core.Services.DbController;
using Fenvevo.Core.Workspace.Migration;
using log4net;

namespace Fenvevo.Core.Workspace
{
    /// <summary>
    /// Writes the devices of the loaded workspace to a ".kvx" file and reads them back into a
    /// workspace. The file is XML:
    /// <code>
    /// &lt;Workspace WBVersion="29"&gt;
    ///   &lt;ACC_DEVICE&gt;
    ///     &lt;Row&gt;&lt;DEVICE_ID&gt;...&lt;/DEVICE_ID&gt;&lt;IP_ADDRESS&gt;...&lt;/IP_ADDRESS&gt;...&lt;/Row&gt;
    ///   &lt;/ACC_DEVICE&gt;
    /// &lt;/Workspace&gt;
    /// </code>
    /// One Row a device, one element a column that has a value.
    /// </summary>
    public class ExportImportAPI
    {
        private const string ROOT = "Workspace";
        private const string TABLE = "ACC_DEVICE";
        private const string ROW = "Row";

        internal static ILog logger = LogManager.GetLogger("remotefax.log");

        private static readonly ExportImportAPI instance = new ExportImportAPI();

        public static ExportImportAPI Instance
        {
            get { return instance; }
        }

        /// <summary>
        /// Writes the ACC_DEVICE rows of the loaded workspace to the file.
        /// </summary>
        public void Export(string fileName)
        {
            try
            {
                // The lock is held until the writer and the connection are disposed, so the whole
                // read and write is serialized with other code that locks SyncRoot.
                lock (DbController.SyncRoot)
                using (DbConnection connection = DbControllerFactory.GetDbController().CreateConnection())
                using (XmlTextWriter writer = new XmlTextWriter(fileName, Encoding.UTF8))
                {
                    connection.Open();
                    writer.Formatting = Formatting.Indented;
                    writer.WriteStartDocument();
                    writer.WriteStartElement(ROOT);
                    // The root is stamped with the WBVersion constant of the version-29 migration;
                    // Import checks only the root element's name, not this attribute.
                    writer.WriteAttributeString("WBVersion", MigrationV29AndHigher.WB_VERSION_29);
                    writer.WriteStartElement(TABLE);

                    using (DbCommand command = connection.CreateCommand())
                    {
                        command.CommandText = "SELECT * FROM ACC_DEVICE";
                        using (DbDataReader reader = command.ExecuteReader())
                        {
                            while (reader.Read())
                            {
                                writer.WriteStartElement(ROW);
                                for (int i = 0; i < reader.FieldCount; i++)
                                {
                                    // Null columns produce no element; on import, a missing
                                    // element leaves that column out of the INSERT.
                                    if (!reader.IsDBNull(i))
                                    {
                                        // Column names are trimmed so that the element names match
                                        // the AccDeviceColumns names that InsertRow looks up.
                                        // Values become text through Convert.ToString and are
                                        // parsed back by column type on import.
                                        writer.WriteElementString(reader.GetName(i).Trim(), Convert.ToString(reader.GetValue(i)));
                                    }
                                }
                                writer.WriteEndElement();
                            }
                        }
                    }

                    writer.WriteEndElement();
                    writer.WriteEndElement();
                    writer.WriteEndDocument();
                }
            }
            catch (Exception e)
            {
                logger.Error("ExportImportAPI.Export(" + fileName + ")", e);
                // The caught exception stays attached as the inner exception, and its message is
                // reused for the new one.
                throw new ExportImportException(e.Message, e);
            }
        }

        /// <summary>
        /// Inserts the rows of the file into ACC_DEVICE of the loaded workspace; elements that are
        /// no column of the current schema are skipped.
        /// </summary>
        public void Import(string fileName)
        {
            try
            {
                XmlDocument document = new XmlDocument();
                // With no resolver, loading does not fetch external resources, such as DTDs, that
                // the file refers to.
                document.XmlResolver = null;
                document.Load(fileName);
                // A file whose root element is not Workspace is rejected before the database is
                // touched.
                if (document.DocumentElement == null || document.DocumentElement.Name != ROOT)
                {
                    throw new XmlException("Not a workspace file: " + fileName);
                }

                lock (DbController.SyncRoot)
                using (DbConnection connection = DbControllerFactory.GetDbController().CreateConnection())
                {
                    connection.Open();
                    using (DbTransaction transaction = connection.BeginTransaction())
                    {
                        // Only Row elements directly under an ACC_DEVICE element directly under
                        // the root are inserted; anything else in the file is ignored.
                        foreach (XmlNode row in document.DocumentElement.SelectNodes(TABLE + "/" + ROW))
                        {
                            InsertRow(connection, transaction, row);
                        }
                        // Commit is reached only after every row has been inserted, so a failure
                        // in any row throws before this line runs.
                        transaction.Commit();
                    }
                }
            }
            catch (Exception e)
            {
                logger.Error("ExportImportAPI.Import(" + fileName + ")", e);
                throw new ExportImportException(e.Message, e);
            }
        }

        private static void InsertRow(DbConnection connection, DbTransaction transaction, XmlNode row)
        {
            using (DbCommand command = connection.CreateCommand())
            {
                command.Transaction = transaction;
                string names = String.Empty;
                string values = String.Empty;
                for (int i = 0; i < DbController.AccDeviceColumns.GetLength(0); i++)
                {
                    string column = DbController.AccDeviceColumns[i, 0];
                    XmlNode value = row.SelectSingleNode(column);
                    if (value == null)
                    {
                        continue;
                    }

                    DbParameter parameter = command.CreateParameter();
                    parameter.ParameterName = "@p" + command.Parameters.Count;
                    if (DbController.AccDeviceColumns[i, 1] == "INTEGER")
                    {
                        // INTEGER columns go through Int32.Parse, so non-numeric or out-of-range
                        // text throws and ends the whole import.
                        parameter.Value = Int32.Parse(value.InnerText);
                    }
                    else
                    {
                        parameter.Value = value.InnerText;
                    }
                    names += (names.Length == 0 ? "" : ", ") + column;
                    values += (values.Length == 0 ? "" : ", ") + parameter.ParameterName;
                    command.Parameters.Add(parameter);
                }

                command.CommandText = "INSERT INTO ACC_DEVICE (" + names + ") VALUES (" + values + ")";
                command.ExecuteNonQuery();
            }
        }
    }
}
