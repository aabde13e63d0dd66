using System.Data.Common;

namespace Fenvevo.Core.Services.DbController
{
    /// <summary>
    /// Access to the database of the current workspace.
    /// </summary>
    public interface IDbController
    {
        /// <summary>
        /// Makes the given database file the source of the next connections. The file is created
        /// with the workspace schema when it does not exist.
        /// </summary>
        void SetDbSource(string databasePath);

        /// <summary>
        /// Gives a new, unopened connection to the database in use.
        /// </summary>
        DbConnection CreateConnection();

        /// <summary>
        /// Ends the use of the database given by SetDbSource: the next connections go to the
        /// database of the loaded workspace.
        /// </summary>
        void Close();
    }
}
