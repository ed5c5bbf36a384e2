// Stand-in for the file system of the Exchange servers and the Rbx agent that runs on them, which are not
// on these machines: an in-process, in-memory host per server name holding its files (databases, mounted
// or not, clean or not; transaction logs; the checkpoint naming the last log written into the databases).
// It answers the last-required-file query, analyses the databases of a folder and restores them into
// another. Hosts are installed by name, or listed in appSettings "ExchangeHosts" as
// "name>path[=content]|path..." separated by ';' (a database's content: "mounted", "dirty" or both).
namespace RbxAgent
{
    using System;
    using System.Collections.Generic;
    using System.Configuration;
    using System.Linq;

    /// <summary>
    /// A database file as the agent reports it.
    /// </summary>
    public class ExchangeDatabaseFile
    {
        public string Path { get; set; }

        public bool Mounted { get; set; }

        public bool Clean { get; set; }
    }

    /// <summary>
    /// An Exchange server's files and its Rbx agent.
    /// </summary>
    public class ExchangeHost
    {
        private static readonly Dictionary<string, ExchangeHost> Hosts = Load(ConfigurationManager.AppSettings["ExchangeHosts"]);

        private readonly Dictionary<string, string> _files = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// The host of the server, or null when no such server is reached.
        /// </summary>
        public static ExchangeHost Find(string serverName)
        {
            lock (Hosts)
            {
                return serverName != null && Hosts.TryGetValue(serverName, out var host) ? host : null;
            }
        }

        /// <summary>
        /// The host of the server, installed empty when new.
        /// </summary>
        public static ExchangeHost Install(string serverName)
        {
            lock (Hosts)
            {
                return Find(serverName) ?? (Hosts[serverName] = new ExchangeHost());
            }
        }

        /// <summary>
        /// Writes a file: a log (any content), a checkpoint (*.chk, the name of the last log written into the
        /// databases) or a database (*.edb, "mounted" and/or "dirty").
        /// </summary>
        public void PutFile(string path, string content = "")
        {
            lock (_files)
            {
                _files[Normal(path)] = content ?? string.Empty;
            }
        }

        /// <summary>
        /// The first log of the folder that is not yet in the databases: "" when the folder has no logs or no
        /// checkpoint (nothing to check against), null when every log is in.
        /// </summary>
        public string LastRequiredFile(string folder)
        {
            lock (_files)
            {
                var files = In(folder).ToList();
                var checkpoint = files.FirstOrDefault(f => f.Key.EndsWith(".chk", StringComparison.OrdinalIgnoreCase)).Value;
                var logs = files.Select(f => Name(f.Key)).Where(n => !n.EndsWith(".chk", StringComparison.OrdinalIgnoreCase) && !n.EndsWith(".edb", StringComparison.OrdinalIgnoreCase))
                    .OrderBy(n => n, StringComparer.OrdinalIgnoreCase).ToList();
                if (checkpoint == null || logs.Count == 0)
                {
                    return string.Empty;
                }

                return logs.FirstOrDefault(n => string.Compare(System.IO.Path.GetFileNameWithoutExtension(n), checkpoint, StringComparison.OrdinalIgnoreCase) > 0);
            }
        }

        /// <summary>
        /// The databases of a folder (and its subfolders).
        /// </summary>
        public IList<ExchangeDatabaseFile> Databases(string folder)
        {
            lock (_files)
            {
                return In(folder).Where(f => f.Key.EndsWith(".edb", StringComparison.OrdinalIgnoreCase))
                    .Select(f => new ExchangeDatabaseFile { Path = f.Key, Mounted = f.Value.Contains("mounted"), Clean = !f.Value.Contains("dirty") })
                    .OrderBy(d => d.Path).ToList();
            }
        }

        /// <summary>
        /// Copies the clean databases of the backup folder into the restore folder and mounts them; the
        /// databases restored.
        /// </summary>
        public IList<ExchangeDatabaseFile> Restore(string backupFolder, string restoreFolder)
        {
            lock (_files)
            {
                var restored = Databases(backupFolder).Where(d => d.Clean)
                    .Select(d => new ExchangeDatabaseFile { Path = Normal(restoreFolder) + "\\" + Name(d.Path), Mounted = true, Clean = true }).ToList();
                restored.ForEach(d => _files[d.Path] = "mounted");
                return restored;
            }
        }

        private static Dictionary<string, ExchangeHost> Load(string settings)
        {
            var hosts = new Dictionary<string, ExchangeHost>(StringComparer.OrdinalIgnoreCase);
            foreach (var entry in (settings ?? string.Empty).Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries).Select(e => e.Split('>')))
            {
                var host = hosts[entry[0].Trim()] = new ExchangeHost();
                foreach (var file in entry[1].Split('|').Select(f => f.Split('=')))
                {
                    host.PutFile(file[0], file.Length > 1 ? file[1] : string.Empty);
                }
            }

            return hosts;
        }

        private static string Normal(string path)
        {
            return (path ?? string.Empty).Trim().TrimEnd('\\');
        }

        private static string Name(string path)
        {
            return path.Substring(path.LastIndexOf('\\') + 1);
        }

        private IEnumerable<KeyValuePair<string, string>> In(string folder)
        {
            var prefix = Normal(folder) + "\\";
            return _files.Where(f => prefix.Length > 1 && f.Key.StartsWith(prefix, StringComparison.OrdinalIgnoreCase));
        }
    }
}
