using System.Data.Common;
using System.Data.Odbc;
using ObtaTo.SessionProviders;

namespace ObtaTo.ODBCSession
{
    /// <summary>
    /// Keeps the sessions in the Sessions table of an ODBC data source.
    /// </summary>
    public class OdbcSessionStateStore : SqlSessionStateStore
    {
        protected override DbConnection CreateConnection(string connectionString)
        {
            return new OdbcConnection(connectionString);
        }
    }
}
