using System.Data.Common;
using System.Text.RegularExpressions;
using Npgsql;
using ObtaTo.SessionProviders;

namespace ObtaTo.PostgreSQLSession
{
    /// <summary>
    /// Keeps the sessions in PostgreSQL, through Npgsql.
    /// </summary>
    public class PostgreSQLSessionStateStoreSP : SqlSessionStateStore
    {
        protected override DbConnection CreateConnection(string connectionString)
        {
            return new NpgsqlConnection(connectionString);
        }

        /// <summary>
        /// Npgsql takes named parameters: the i-th `?` becomes @pi.
        /// </summary>
        protected override string Sql(string sql)
        {
            int i = 0;
            return Regex.Replace(sql, @"\?", m => "@p" + i++);
        }
    }
}
