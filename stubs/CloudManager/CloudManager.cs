// Stand-in for the cloud manager service, which indexes marketplace sign-ups and drops the MySQL databases of
// uninstalled applications on the database servers; neither is on these machines. It keeps in memory the databases
// that exist per server and port (made with Create), the sign-ups indexed and the drops asked for; dropping an
// unknown database is refused.
namespace CloudManager
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    /// <summary>
    /// A drop the service was asked for, and whether it dropped the database.
    /// </summary>
    public class DatabaseDrop
    {
        public string AdminUser { get; set; }

        public string ServerIp { get; set; }

        public int Port { get; set; }

        public string Database { get; set; }

        public bool Dropped { get; set; }
    }

    /// <summary>
    /// The cloud manager service.
    /// </summary>
    public static class CloudManagerServer
    {
        private static readonly object Sync = new object();
        private static readonly HashSet<string> Databases = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
        private static readonly List<DatabaseDrop> DropList = new List<DatabaseDrop>();
        private static readonly List<int> Indexed = new List<int>();

        /// <summary>
        /// The drops asked for so far.
        /// </summary>
        public static IList<DatabaseDrop> Drops
        {
            get { lock (Sync) { return DropList.ToList(); } }
        }

        /// <summary>
        /// The sign-ups indexed so far.
        /// </summary>
        public static IList<int> IndexedSignups
        {
            get { lock (Sync) { return Indexed.ToList(); } }
        }

        /// <summary>
        /// Makes a database on the server.
        /// </summary>
        public static void Create(string serverIp, int port, string database)
        {
            lock (Sync)
            {
                Databases.Add(Key(serverIp, port, database));
            }
        }

        /// <summary>
        /// Whether the database exists on the server.
        /// </summary>
        public static bool Exists(string serverIp, int port, string database)
        {
            lock (Sync)
            {
                return Databases.Contains(Key(serverIp, port, database));
            }
        }

        /// <summary>
        /// Drops the database; false (refused) when the server has no such database.
        /// </summary>
        public static bool DestroyMysqlDatabase(string adminUser, string serverIp, string adminPassword, string database, int port)
        {
            lock (Sync)
            {
                var dropped = Databases.Remove(Key(serverIp, port, database));
                DropList.Add(new DatabaseDrop { AdminUser = adminUser, ServerIp = serverIp, Port = port, Database = database, Dropped = dropped });
                return dropped;
            }
        }

        /// <summary>
        /// Indexes the sign-up.
        /// </summary>
        public static void AddElasticSearchLog(int autoSignupId)
        {
            lock (Sync)
            {
                Indexed.Add(autoSignupId);
            }
        }

        private static string Key(string serverIp, int port, string database)
        {
            return serverIp + ":" + port + "/" + database;
        }
    }
}
