// Stand-in for the Skype for Business (Lync) front-end servers that LyncServiceProxy and the Skype queue
// transaction command, which are not on these machines: an in-process, in-memory server per address, each
// with its credential, registrar pools and policies (appSettings "LyncServers"), holding its users with
// their settings, the PIN flags of its directory servers and its response-group queues. A command answers
// "Success" or the text of its failure.
namespace Lync
{
    using System;
    using System.Collections.Generic;
    using System.Configuration;
    using System.Linq;
    using System.Text.RegularExpressions;

    /// <summary>
    /// A front-end server: its users, PIN flags and queues.
    /// </summary>
    public class LyncServer
    {
        /// <summary>
        /// The answer of a command that was carried out.
        /// </summary>
        public const string Success = "Success";

        private static readonly object Sync = new object();
        private static Dictionary<string, LyncServer> _servers;
        private static string _settings = ConfigurationManager.AppSettings["LyncServers"];

        private readonly string _credential;
        private readonly HashSet<string> _pools;
        private readonly HashSet<string> _policies;
        private readonly Dictionary<string, Dictionary<string, string>> _users = new Dictionary<string, Dictionary<string, string>>(StringComparer.OrdinalIgnoreCase);
        private readonly Dictionary<string, bool> _pinFlags = new Dictionary<string, bool>(StringComparer.OrdinalIgnoreCase);
        private readonly Dictionary<string, string[]> _queues = new Dictionary<string, string[]>(StringComparer.OrdinalIgnoreCase);

        private LyncServer(string address, string credential, IEnumerable<string> pools, IEnumerable<string> policies)
        {
            Address = address;
            _credential = credential;
            _pools = new HashSet<string>(pools, StringComparer.OrdinalIgnoreCase);
            _policies = new HashSet<string>(policies, StringComparer.OrdinalIgnoreCase);
        }

        /// <summary>
        /// The servers that exist, "address;credential;pool,pool;policy,policy" separated by '|'. Setting it
        /// starts them anew, empty.
        /// </summary>
        public static string Settings
        {
            get => _settings;
            set
            {
                lock (Sync)
                {
                    _settings = value;
                    _servers = null;
                }
            }
        }

        public string Address { get; }

        /// <summary>
        /// How many times the colleagues' configuration of a pool was refreshed.
        /// </summary>
        public int ColleaguesUpdates { get; private set; }

        /// <summary>
        /// The server at the address when the credential is its own; null otherwise.
        /// </summary>
        public static LyncServer Connect(string address, string credential)
        {
            lock (Sync)
            {
                _servers = _servers ?? (_settings ?? string.Empty).Split(new[] { '|' }, StringSplitOptions.RemoveEmptyEntries)
                    .Select(s => s.Split(';'))
                    .Select(p => new LyncServer(p[0].Trim(), p[1], List(p, 2), List(p, 3)))
                    .ToDictionary(s => s.Address, StringComparer.OrdinalIgnoreCase);
                return address != null && _servers.TryGetValue(address, out var server) && server._credential == credential ? server : null;
            }
        }

        /// <summary>
        /// Creates a user homed on a registrar pool of this server.
        /// </summary>
        public string CreateUser(string name, string pool, IDictionary<string, string> settings)
        {
            lock (_users)
            {
                if (string.IsNullOrWhiteSpace(name))
                {
                    return "A user name is required.";
                }

                if (_users.ContainsKey(name))
                {
                    return "The user " + name + " already exists.";
                }

                if (pool == null || !_pools.Contains(pool))
                {
                    return "The registrar pool " + pool + " is not known.";
                }

                var user = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase) { ["RegistrarPool"] = pool, ["Enabled"] = "True" };
                var refusal = Apply(name, user, settings);
                if (refusal == null)
                {
                    _users[name] = user;
                }

                return refusal ?? Success;
            }
        }

        /// <summary>
        /// Changes settings of a user.
        /// </summary>
        public string SetUser(string name, IDictionary<string, string> settings)
        {
            lock (_users)
            {
                if (name == null || !_users.TryGetValue(name, out var user))
                {
                    return "The user " + name + " does not exist.";
                }

                var changed = new Dictionary<string, string>(user, StringComparer.OrdinalIgnoreCase);
                var refusal = Apply(name, changed, settings);
                if (refusal == null)
                {
                    _users[name] = changed;
                }

                return refusal ?? Success;
            }
        }

        /// <summary>
        /// Removes a user.
        /// </summary>
        public string RemoveUser(string name)
        {
            lock (_users)
            {
                return name != null && _users.Remove(name) ? Success : "The user " + name + " does not exist.";
            }
        }

        /// <summary>
        /// A copy of the user's settings, or null.
        /// </summary>
        public IDictionary<string, string> GetUser(string name)
        {
            lock (_users)
            {
                return name != null && _users.TryGetValue(name, out var user) ? new Dictionary<string, string>(user, StringComparer.OrdinalIgnoreCase) : null;
            }
        }

        /// <summary>
        /// Refreshes the colleagues' configuration of a pool.
        /// </summary>
        public string UpdateColleagues(string pool)
        {
            lock (_users)
            {
                if (pool == null || !_pools.Contains(pool))
                {
                    return "The pool " + pool + " is not known.";
                }

                ColleaguesUpdates++;
                return Success;
            }
        }

        /// <summary>
        /// Sets a PIN flag (such as "Authentication" or "ManagementService") of a directory server, one of this
        /// server's pools.
        /// </summary>
        public string SetPinFlag(string directoryServer, string flag, bool value)
        {
            lock (_pinFlags)
            {
                if (directoryServer == null || !_pools.Contains(directoryServer))
                {
                    return "The directory server " + directoryServer + " is not known.";
                }

                _pinFlags[directoryServer + "/" + flag] = value;
                return Success;
            }
        }

        /// <summary>
        /// Reads a PIN flag of a directory server: "True" or "False" (never set), or the failure text.
        /// </summary>
        public string GetPinFlag(string directoryServer, string flag)
        {
            lock (_pinFlags)
            {
                if (directoryServer == null || !_pools.Contains(directoryServer))
                {
                    return "The directory server " + directoryServer + " is not known.";
                }

                return (_pinFlags.TryGetValue(directoryServer + "/" + flag, out var value) && value).ToString();
            }
        }

        /// <summary>
        /// Adds, changes (replace) or removes (parts null) a response-group queue with its applications.
        /// </summary>
        public string SetQueue(string name, string[] parts, bool replace)
        {
            lock (_queues)
            {
                if (string.IsNullOrWhiteSpace(name))
                {
                    return "A queue name is required.";
                }

                if (_queues.ContainsKey(name) != (replace || parts == null))
                {
                    return "The queue " + name + (replace || parts == null ? " does not exist." : " already exists.");
                }

                if (parts == null)
                {
                    _queues.Remove(name);
                }
                else
                {
                    _queues[name] = parts;
                }

                return Success;
            }
        }

        /// <summary>
        /// The applications of a queue, or null when it does not exist.
        /// </summary>
        public string[] GetQueue(string name)
        {
            lock (_queues)
            {
                return _queues.TryGetValue(name, out var parts) ? parts : null;
            }
        }

        private static string[] List(string[] parts, int index)
        {
            return index < parts.Length ? parts[index].Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries).Select(s => s.Trim()).ToArray() : new string[0];
        }

        private string Apply(string name, Dictionary<string, string> user, IDictionary<string, string> settings)
        {
            foreach (var setting in settings.Where(s => s.Value != null))
            {
                if (setting.Key.EndsWith("Policy", StringComparison.OrdinalIgnoreCase) && !_policies.Contains(setting.Value))
                {
                    return "The policy " + setting.Value + " is not known.";
                }

                if (setting.Key == "RegistrarPool" && !_pools.Contains(setting.Value))
                {
                    return "The registrar pool " + setting.Value + " is not known.";
                }

                if (setting.Key == "LineUri" && (!Regex.IsMatch(setting.Value, @"^tel:\+\d+(;ext=\d+)?$")
                    || _users.Any(u => !string.Equals(u.Key, name, StringComparison.OrdinalIgnoreCase) && u.Value.TryGetValue("LineUri", out var uri) && uri == setting.Value)))
                {
                    return "The line URI " + setting.Value + " is not valid or is taken.";
                }

                if (setting.Key == "Password" && setting.Value.Length < 8)
                {
                    return "The password is too short.";
                }

                user[setting.Key] = setting.Value;
            }

            return null;
        }
    }
}
