using System;
using System.Data.Common;

namespace ObtaTo.SessionProviders
{
    /// <summary>
    /// The storage of the database stores: the Sessions table of Sessions.sql, reached through
    /// the connection that the store makes from its connectionString setting. Values are `?`
    /// parameters, in order.
    /// </summary>
    public abstract class SqlSessionStateStore : ObtaToSessionStateStore
    {
        protected abstract DbConnection CreateConnection(string connectionString);

        /// <summary>
        /// The command text as the provider takes it.
        /// </summary>
        protected virtual string Sql(string sql)
        {
            return sql;
        }

        private DbCommand Command(DbConnection connection, DbTransaction transaction, string sql, params object[] values)
        {
            DbCommand command = connection.CreateCommand();
            command.Transaction = transaction;
            command.CommandText = Sql(sql);
            for (int i = 0; i < values.Length; i++)
            {
                DbParameter parameter = command.CreateParameter();
                parameter.ParameterName = "p" + i;
                parameter.Value = values[i];
                command.Parameters.Add(parameter);
            }
            return command;
        }

        private DbConnection Open()
        {
            DbConnection connection = CreateConnection(Settings["connectionString"]);
            connection.Open();
            return connection;
        }

        protected override void Update(string id, Func<SessionRecord, SessionRecord> change)
        {
            using (DbConnection connection = Open())
            using (DbTransaction transaction = connection.BeginTransaction())
            {
                SessionRecord r = null;
                using (DbDataReader reader = Command(connection, transaction, "SELECT Expires, LockDate, LockId, Timeout, Locked, Flags, Items FROM Sessions WHERE SessionId = ? FOR UPDATE", id).ExecuteReader())
                {
                    if (reader.Read())
                    {
                        r = new SessionRecord { Expires = reader.GetDateTime(0), LockDate = reader.GetDateTime(1), LockId = Convert.ToInt32(reader[2]), Timeout = Convert.ToInt32(reader[3]), Locked = Convert.ToInt32(reader[4]) != 0, Flags = Convert.ToInt32(reader[5]), Items = reader.GetString(6) };
                    }
                }
                SessionRecord n = change(r);
                if (n == null)
                {
                    Command(connection, transaction, "DELETE FROM Sessions WHERE SessionId = ?", id).ExecuteNonQuery();
                }
                else
                {
                    string sql = r == null
                        ? "INSERT INTO Sessions (Expires, LockDate, LockId, Timeout, Locked, Flags, Items, SessionId) VALUES (?, ?, ?, ?, ?, ?, ?, ?)"
                        : "UPDATE Sessions SET Expires = ?, LockDate = ?, LockId = ?, Timeout = ?, Locked = ?, Flags = ?, Items = ? WHERE SessionId = ?";
                    Command(connection, transaction, sql, n.Expires, n.LockDate, n.LockId, n.Timeout, n.Locked ? 1 : 0, n.Flags, n.Items, id).ExecuteNonQuery();
                }
                transaction.Commit();
            }
        }

        public override void DeleteExpiredSessions()
        {
            using (DbConnection connection = Open())
            {
                Command(connection, null, "DELETE FROM Sessions WHERE Expires < ?", DateTime.UtcNow).ExecuteNonQuery();
            }
        }
    }
}
