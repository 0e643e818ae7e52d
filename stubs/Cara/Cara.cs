// Stand-in for the maker's database library Cara: only the members the plug-ins call,
// handing the real work on to the MySqlConnector package.
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text.RegularExpressions;
using MySqlConnector;

namespace Cara
{
    /// <summary>A column name and the value to write into it.</summary>
    public class Field
    {
        public string name;
        public object value;
    }

    /// <summary>
    /// A database connection. Each ?name in the SQL is bound, in the order it appears, to the
    /// value in the same place of values.
    /// </summary>
    public interface InterfaceConnection
    {
        List<DataRow> GetDataList(string sql, params object[] values);
        object GetScalar(string sql, params object[] values);
        DataRow GetOne(string sql, params object[] values);
        int Update(string sql, params object[] values);
        int Delete(string sql, params object[] values);
    }

    public class ConnectionFactory
    {
        /// <summary>
        /// Nothing is opened here; each call opens its own connection. The environment variable
        /// CARA_DB_SERVER (host:port), when set, replaces the host and port given.
        /// </summary>
        public static InterfaceConnection Create(string name, string host, string user, string password, int port, string database, string type, int timeout)
        {
            if (type.ToLower() != "mysql")
                throw new NotSupportedException(type);
            string server = Environment.GetEnvironmentVariable("CARA_DB_SERVER");
            if (!string.IsNullOrEmpty(server))
            {
                string[] hp = server.Split(':');
                host = hp[0];
                if (hp.Length > 1) port = int.Parse(hp[1]);
            }
            var csb = new MySqlConnectionStringBuilder
            {
                Server = host,
                Port = (uint)port,
                UserID = user,
                Password = password,
                Database = database,
                ConnectionTimeout = (uint)timeout,
                CharacterSet = "utf8mb4",
            };
            return new PerCallConnection(csb.ConnectionString);
        }
    }

    class PerCallConnection : InterfaceConnection
    {
        readonly string connectionString;

        public PerCallConnection(string connectionString)
        {
            this.connectionString = connectionString;
        }

        T Run<T>(string sql, object[] values, Func<MySqlCommand, T> work)
        {
            using (var conn = new MySqlConnection(connectionString))
            using (var cmd = conn.CreateCommand())
            {
                int i = 0;
                cmd.CommandText = Regex.Replace(sql, @"\?\w+", m =>
                {
                    string p = "@p" + i;
                    cmd.Parameters.AddWithValue(p, i < values.Length ? values[i] : null);
                    i++;
                    return p;
                });
                conn.Open();
                return work(cmd);
            }
        }

        public List<DataRow> GetDataList(string sql, params object[] values)
        {
            return Run(sql, values, cmd =>
            {
                var table = new DataTable();
                using (var reader = cmd.ExecuteReader())
                    table.Load(reader);
                return table.Rows.Cast<DataRow>().ToList();
            });
        }

        public object GetScalar(string sql, params object[] values)
        {
            return Run(sql, values, cmd => cmd.ExecuteScalar());
        }

        public DataRow GetOne(string sql, params object[] values)
        {
            return GetDataList(sql, values).FirstOrDefault();
        }

        public int Update(string sql, params object[] values)
        {
            return Run(sql, values, cmd => cmd.ExecuteNonQuery());
        }

        public int Delete(string sql, params object[] values)
        {
            return Update(sql, values);
        }
    }
}
