namespace BRARENEX.DAL
{
    using System.Collections.Generic;
    using System.Configuration;
    using System.Data;
    using System.Linq;
    using Dapper;
    using Npgsql;

    /// <summary>
    /// Runs SQL against the panel's PostgreSQL database through Dapper; every value goes in as a parameter.
    /// </summary>
    public class DataContext
    {
        /// <summary>
        /// The connection string: the "BRARENEX" entry of the configuration unless set.
        /// </summary>
        public static string ConnectionString { get; set; } =
            ConfigurationManager.ConnectionStrings["BRARENEX"]?.ConnectionString;

        /// <summary>
        /// Opens a new connection.
        /// </summary>
        public IDbConnection Open()
        {
            var connection = new NpgsqlConnection(ConnectionString);
            connection.Open();
            return connection;
        }

        /// <summary>
        /// The rows of a query, mapped to T.
        /// </summary>
        public List<T> Query<T>(string sql, object param = null)
        {
            using (var connection = Open())
            {
                return connection.Query<T>(sql, param).ToList();
            }
        }

        /// <summary>
        /// The first row of a query mapped to T, or its default.
        /// </summary>
        public T QueryFirstOrDefault<T>(string sql, object param = null)
        {
            using (var connection = Open())
            {
                return connection.QueryFirstOrDefault<T>(sql, param);
            }
        }

        /// <summary>
        /// The first column of the first row.
        /// </summary>
        public T ExecuteScalar<T>(string sql, object param = null)
        {
            using (var connection = Open())
            {
                return connection.ExecuteScalar<T>(sql, param);
            }
        }

        /// <summary>
        /// Runs a statement; the number of rows it touched.
        /// </summary>
        public int Execute(string sql, object param = null)
        {
            using (var connection = Open())
            {
                return connection.Execute(sql, param);
            }
        }
    }
}
