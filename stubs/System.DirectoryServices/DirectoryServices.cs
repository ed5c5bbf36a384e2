// Stand-in for System.DirectoryServices and the domain controller it reaches (Mono's cannot bind, set a
// password or add a typed object; no domain controller here): an in-memory directory keyed by DN, with
// only the members ADManager (004) calls. It starts with the naming context, CN=Users and one administrator
// from the appSettings Directory.Host (the server name it answers to), Directory.NamingContext,
// Directory.Administrator (a sAMAccountName) and Directory.AdministratorPassword.
namespace System.DirectoryServices
{
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Collections.Specialized;
    using System.Configuration;
    using System.Linq;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    using System.Security.Cryptography;
    using System.Text;
    using System.Text.RegularExpressions;

    /// <summary>
    /// Only Secure, Signing and Sealing exist in this stub; the System.DirectoryServices enum also
    /// has members such as None, ReadonlyServer, FastBind and ServerBind.
    /// </summary>
    [Flags]
    public enum AuthenticationTypes
    {
        Secure = 1,
        Signing = 0x200,
        Sealing = 0x400
    }

    public enum PasswordEncodingMethod
    {
        PasswordEncodingSsl = 0,
        PasswordEncodingClear = 1
    }

    /// <summary>
    /// Per-entry options; the password encoding has no effect in memory.
    /// </summary>
    public class DirectoryEntryConfiguration
    {
        public PasswordEncodingMethod PasswordEncoding { get; set; }
    }

    /// <summary>
    /// The object at LDAP://host/DN (no DN: the naming context; RootDSE: the server's
    /// defaultNamingContext), bound on first use with the given name and password.
    /// </summary>
    public class DirectoryEntry : IDisposable
    {
        private readonly string _schemaClass;
        private PropertyCollection _properties;

        public DirectoryEntry(string path) : this(path, null, null)
        {
        }

        public DirectoryEntry(string path, string username, string password) : this(path, username, password, AuthenticationTypes.Secure)
        {
        }

        /// <summary>
        /// authenticationType is ignored in this stub, and every bind is checked only by name and
        /// password. The real class uses it to choose how to bind.
        /// </summary>
        public DirectoryEntry(string path, string username, string password, AuthenticationTypes authenticationType)
        {
            Username = username;
            Password = password;
            var rest = path.StartsWith("LDAP://", StringComparison.OrdinalIgnoreCase) ? path.Substring(7) : path;
            var slash = rest.IndexOf('/');
            Host = (slash < 0 ? rest : rest.Substring(0, slash)).Split(':')[0];
            PathDn = slash < 0 ? "" : rest.Substring(slash + 1);
        }

        internal DirectoryEntry(DirectoryEntry parent, string rdn, string schemaClass)
            : this("LDAP://" + parent.Host + "/" + rdn + "," + parent.Dn, parent.Username, parent.Password)
        {
            _schemaClass = schemaClass;
        }

        public string Username { get; set; }

        public string Password { get; set; }

        public DirectoryEntryConfiguration Options { get; } = new DirectoryEntryConfiguration();

        /// <summary>
        /// Binds; throws when the server, the credentials or the object are refused.
        /// </summary>
        public object NativeObject => Bind();

        public PropertyCollection Properties => _properties ?? (_properties = new PropertyCollection(Bind()._schemaClass != null
            ? new Dictionary<string, List<object>>()
            : IsRootDse ? new Dictionary<string, List<object>> { { "defaultNamingContext", new List<object> { DirectoryStore.NamingContext } } } : DirectoryStore.Read(Dn)));

        public DirectoryEntries Children => new DirectoryEntries(Bind());

        public DirectoryEntry Parent => new DirectoryEntry("LDAP://" + Host + "/" + Dn.Substring(Dn.IndexOf(',') + 1), Username, Password);

        internal string Host { get; }

        internal string PathDn { get; }

        internal string Dn => PathDn == "" ? DirectoryStore.NamingContext : PathDn;

        private bool IsRootDse => PathDn.Equals("RootDSE", StringComparison.OrdinalIgnoreCase);

        /// <summary>
        /// Adds a new entry (from Children.Add), or replaces the properties that were set.
        /// </summary>
        public void CommitChanges()
        {
            var changes = Bind()._properties == null ? new Dictionary<string, List<object>>() : _properties.TakeChanges();
            if (_schemaClass != null && !DirectoryStore.Exists(Dn))
            {
                DirectoryStore.Add(Dn, _schemaClass, changes);
            }
            else
            {
                DirectoryStore.Modify(Dn, changes);
            }
        }

        /// <summary>
        /// Only "SetPassword" (new password) is served; it takes effect at once.
        /// </summary>
        public object Invoke(string methodName, params object[] args)
        {
            // In this stub any method other than SetPassword throws. The real Invoke passes the
            // call by name to the bound ADSI object.
            if (methodName != "SetPassword" || !DirectoryStore.Exists(Bind().Dn))
            {
                throw new COMException("Unknown name or uncommitted object: " + methodName);
            }

            DirectoryStore.SetPassword(Dn, (string)args[0]);
            return null;
        }

        /// <summary>
        /// Close and Dispose do nothing in this stub; in System.DirectoryServices they release the
        /// bound native ADSI object.
        /// </summary>
        public void Close()
        {
        }

        public void Dispose()
        {
        }

        internal DirectoryEntry Bind()
        {
            DirectoryStore.Bind(Host, Username, Password, IsRootDse);
            if (!IsRootDse && _schemaClass == null && !DirectoryStore.Exists(Dn))
            {
                throw new COMException("There is no such object on the server.");
            }

            return this;
        }
    }

    /// <summary>
    /// A new child is written by its CommitChanges; Remove deletes at once.
    /// </summary>
    public class DirectoryEntries
    {
        private readonly DirectoryEntry _parent;

        internal DirectoryEntries(DirectoryEntry parent)
        {
            _parent = parent;
        }

        public DirectoryEntry Add(string name, string schemaClassName) => new DirectoryEntry(_parent, name, schemaClassName);

        public void Remove(DirectoryEntry entry) => DirectoryStore.Delete(entry.Bind().Dn);
    }

    /// <summary>
    /// An entry's properties as read at its bind; set values wait for CommitChanges.
    /// </summary>
    public class PropertyCollection
    {
        private readonly Dictionary<string, PropertyValueCollection> _values;

        internal PropertyCollection(Dictionary<string, List<object>> attributes)
        {
            _values = attributes.ToDictionary(a => a.Key, a => new PropertyValueCollection { Values = a.Value }, StringComparer.OrdinalIgnoreCase);
        }

        public PropertyValueCollection this[string propertyName] =>
            _values.TryGetValue(propertyName, out var values) ? values : (_values[propertyName] = new PropertyValueCollection());

        internal Dictionary<string, List<object>> TakeChanges()
        {
            var changes = _values.Where(v => v.Value.Changed).ToDictionary(v => v.Key, v => v.Value.Values, StringComparer.OrdinalIgnoreCase);
            _values.Values.ToList().ForEach(v => v.Changed = false);
            return changes;
        }
    }

    /// <summary>
    /// Value is null, the one value, or an array of the values.
    /// </summary>
    public class PropertyValueCollection
    {
        internal List<object> Values = new List<object>();
        internal bool Changed;

        public object Value
        {
            get { return Values.Count == 0 ? null : Values.Count == 1 ? Values[0] : Values.ToArray(); }
            set { Values = value == null ? new List<object>() : new List<object> { value }; Changed = true; }
        }
    }

    /// <summary>
    /// A subtree search under the search root.
    /// </summary>
    public class DirectorySearcher : IDisposable
    {
        private readonly DirectoryEntry _searchRoot;

        public DirectorySearcher(DirectoryEntry searchRoot)
        {
            _searchRoot = searchRoot;
        }

        public string Filter { get; set; } = "(objectClass=*)";

        /// <summary>
        /// PageSize is stored but never read in this stub, and FindOne ignores it. In the real
        /// DirectorySearcher a nonzero value turns on paged results.
        /// </summary>
        public int PageSize { get; set; }

        public StringCollection PropertiesToLoad { get; } = new StringCollection();

        /// <summary>
        /// The first entry that matches Filter, or null.
        /// </summary>
        public SearchResult FindOne()
        {
            var found = DirectoryStore.FindOne(_searchRoot.Bind().Dn, Filter);
            var load = PropertiesToLoad.Cast<string>().ToList();
            return found == null ? null : new SearchResult(new DirectoryEntry("LDAP://" + _searchRoot.Host + "/" + found.Value.Key, _searchRoot.Username, _searchRoot.Password),
                new ResultPropertyCollection(found.Value.Value.Where(p => load.Count == 0 || load.Contains(p.Key, StringComparer.OrdinalIgnoreCase))
                    .ToDictionary(p => p.Key, p => new ResultPropertyValueCollection(p.Value), StringComparer.OrdinalIgnoreCase)));
        }

        public void Dispose()
        {
        }
    }

    public class SearchResult
    {
        private readonly DirectoryEntry _entry;

        internal SearchResult(DirectoryEntry entry, ResultPropertyCollection properties)
        {
            _entry = entry;
            Properties = properties;
        }

        public ResultPropertyCollection Properties { get; }

        /// <summary>
        /// The found entry, with the search root's credentials.
        /// </summary>
        public DirectoryEntry GetDirectoryEntry() => _entry;
    }

    public class ResultPropertyCollection
    {
        private readonly Dictionary<string, ResultPropertyValueCollection> _values;

        internal ResultPropertyCollection(Dictionary<string, ResultPropertyValueCollection> values)
        {
            _values = values;
        }

        /// <summary>
        /// The loaded values; empty when the entry has none.
        /// </summary>
        public ResultPropertyValueCollection this[string name] =>
            _values.TryGetValue(name, out var values) ? values : new ResultPropertyValueCollection(new List<object>());
    }

    public class ResultPropertyValueCollection : ReadOnlyCollection<object>
    {
        internal ResultPropertyValueCollection(IList<object> values) : base(values)
        {
        }
    }

    // The directory: entries by DN with case-insensitive attribute names, password hashes kept
    // apart (a directory never returns them), memberOf computed from groups' member. One caller at a time.
    internal static class DirectoryStore
    {
        private static readonly Dictionary<string, Dictionary<string, List<object>>> Entries = new Dictionary<string, Dictionary<string, List<object>>>(StringComparer.OrdinalIgnoreCase);
        private static readonly Dictionary<string, string> Passwords = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        private static readonly Dictionary<string, string[]> Schema = new Dictionary<string, string[]>(StringComparer.OrdinalIgnoreCase)
        {
            { "domainDNS", new[] { "top", "domain", "domainDNS" } },
            { "container", new[] { "top", "container" } },
            { "user", new[] { "top", "person", "organizationalPerson", "user" } },
            { "group", new[] { "top", "group" } }
        };

        static DirectoryStore()
        {
            var settings = ConfigurationManager.AppSettings;
            Host = settings["Directory.Host"];
            NamingContext = settings["Directory.NamingContext"];
            if (string.IsNullOrEmpty(Host) || string.IsNullOrEmpty(NamingContext))
            {
                Host = NamingContext = null;
                return;
            }

            var admin = settings["Directory.Administrator"];
            var adminDn = "CN=" + admin + ",CN=Users," + NamingContext;
            Add(NamingContext, "domainDNS", new Dictionary<string, List<object>>());
            Add("CN=Users," + NamingContext, "container", new Dictionary<string, List<object>>());
            if (!string.IsNullOrEmpty(admin) && !string.IsNullOrEmpty(settings["Directory.AdministratorPassword"]))
            {
                Add(adminDn, "user", new Dictionary<string, List<object>>
                {
                    { "sAMAccountName", new List<object> { admin } },
                    { "userAccountControl", new List<object> { 0x200 } }
                });
                SetPassword(adminDn, settings["Directory.AdministratorPassword"]);
            }
        }

        internal static string Host { get; }

        internal static string NamingContext { get; }

        private static string DnsName => string.Join(".", NamingContext.Split(',').Select(p => p.Substring(p.IndexOf('=') + 1)));

        [MethodImpl(MethodImplOptions.Synchronized)]
        internal static bool Exists(string dn) => dn != null && Entries.ContainsKey(dn);

        // Refuses an unknown server, and a name (DN, UPN, sAMAccountName or DOMAIN\name) that is
        // unknown, disabled or given a wrong password; no name at all binds to RootDSE only.
        [MethodImpl(MethodImplOptions.Synchronized)]
        internal static void Bind(string host, string user, string password, bool rootDse)
        {
            if (Host == null || host != "" && !host.Equals(Host, StringComparison.OrdinalIgnoreCase))
            {
                throw new COMException("The server is not operational.");
            }

            var dn = string.IsNullOrEmpty(user) && string.IsNullOrEmpty(password) && rootDse ? "" : FindAccount(user ?? "");
            if (dn == null || dn != "" && (string.IsNullOrEmpty(password) || !Passwords.TryGetValue(dn, out var hash) || hash != Hash(password)
                || (Convert.ToInt32(Entries[dn].TryGetValue("userAccountControl", out var uac) ? uac[0] : 0) & 2) != 0))
            {
                throw new COMException("The user name or password is incorrect.");
            }
        }

        [MethodImpl(MethodImplOptions.Synchronized)]
        internal static KeyValuePair<string, Dictionary<string, List<object>>>? FindOne(string baseDn, string filter)
        {
            foreach (var dn in Entries.Keys.Where(k => k.Equals(baseDn, StringComparison.OrdinalIgnoreCase) || k.EndsWith("," + baseDn, StringComparison.OrdinalIgnoreCase)))
            {
                var attributes = Read(dn);
                var at = 0;
                if (Match(filter, ref at, attributes))
                {
                    return new KeyValuePair<string, Dictionary<string, List<object>>>(dn, attributes);
                }
            }

            return null;
        }

        // A copy of the entry's attributes, with memberOf from the groups that list it as member.
        [MethodImpl(MethodImplOptions.Synchronized)]
        internal static Dictionary<string, List<object>> Read(string dn)
        {
            var attributes = Entries[dn].ToDictionary(a => a.Key, a => a.Value.ToList(), StringComparer.OrdinalIgnoreCase);
            var groups = Entries.Where(e => Has(e.Value, "member", dn)).Select(e => (object)e.Key).ToList();
            if (groups.Count > 0)
            {
                attributes["memberOf"] = groups;
            }

            return attributes;
        }

        [MethodImpl(MethodImplOptions.Synchronized)]
        internal static void Add(string dn, string schemaClass, Dictionary<string, List<object>> attributes)
        {
            if (Entries.ContainsKey(dn) || dn != NamingContext && !Entries.ContainsKey(dn.Substring(dn.IndexOf(',') + 1)) || !Schema.ContainsKey(schemaClass))
            {
                throw new COMException("The object exists already, its parent is missing or its class is unknown: " + dn);
            }

            var rdn = dn.Split(',')[0].Split('=');
            Entries[dn] = new Dictionary<string, List<object>>(StringComparer.OrdinalIgnoreCase)
            {
                { "objectClass", Schema[schemaClass].Cast<object>().ToList() },
                { "distinguishedName", new List<object> { dn } },
                { rdn[0], new List<object> { rdn[1] } }
            };
            Modify(dn, attributes);
        }

        [MethodImpl(MethodImplOptions.Synchronized)]
        internal static void Modify(string dn, Dictionary<string, List<object>> changes)
        {
            foreach (var change in changes)
            {
                Entries[dn].Remove(change.Key);
                if (change.Value.Count > 0)
                {
                    Entries[dn][change.Key] = change.Value;
                }
            }
        }

        // Deletes a leaf entry and drops it from the groups it was a member of.
        [MethodImpl(MethodImplOptions.Synchronized)]
        internal static void Delete(string dn)
        {
            if (Entries.Keys.Any(k => k.EndsWith("," + dn, StringComparison.OrdinalIgnoreCase)))
            {
                throw new COMException("The operation can be performed only on a leaf object.");
            }

            Entries.Remove(dn);
            Passwords.Remove(dn);
            foreach (var members in Entries.Values.Where(e => e.ContainsKey("member")).Select(e => e["member"]))
            {
                members.RemoveAll(m => dn.Equals(m as string, StringComparison.OrdinalIgnoreCase));
            }
        }

        // An empty password does not meet the password policy.
        [MethodImpl(MethodImplOptions.Synchronized)]
        internal static void SetPassword(string dn, string password)
        {
            if (string.IsNullOrEmpty(password) || !Has(Entries[dn], "objectClass", "user"))
            {
                throw new COMException("The password does not meet the password policy requirements.");
            }

            Passwords[dn] = Hash(password);
        }

        private static string FindAccount(string name)
        {
            if (name.Contains("="))
            {
                return Entries.ContainsKey(name) ? name : null;
            }

            string upn = null, sam = name;
            int slash = name.IndexOf('\\'), at = name.IndexOf('@');
            if (slash >= 0)
            {
                sam = name.Substring(0, slash).Equals(DnsName.Split('.')[0], StringComparison.OrdinalIgnoreCase) ? name.Substring(slash + 1) : null;
            }
            else if (at >= 0)
            {
                upn = name;
                sam = name.Substring(at + 1).Equals(DnsName, StringComparison.OrdinalIgnoreCase) ? name.Substring(0, at) : null;
            }

            return Entries.Where(e => Has(e.Value, "objectClass", "user") && (Has(e.Value, "userPrincipalName", upn) || Has(e.Value, "sAMAccountName", sam)))
                .Select(e => e.Key).FirstOrDefault();
        }

        private static bool Has(Dictionary<string, List<object>> attributes, string name, string value) =>
            value != null && attributes.TryGetValue(name, out var values) && values.Any(v => value.Equals(Convert.ToString(v), StringComparison.OrdinalIgnoreCase));

        // Evaluates the filter at filter[at]: (&...), (|...), (attr=value) with * as wildcard or
        // presence; blanks between components and doubled parentheses are read through.
        private static bool Match(string filter, ref int at, Dictionary<string, List<object>> attributes)
        {
            bool result;
            at = Skip(filter, at);
            if (filter[at] != '(')
            {
                throw new ArgumentException("The (" + filter + ") search filter is invalid.");
            }

            at = Skip(filter, at + 1);
            // In this stub only &, | and equality with * are understood. Other LDAP filter forms,
            // such as (!...), >=, <= and ~=, are not read as operators here, unlike in a directory
            // server.
            var op = filter[at];
            if (op == '&' || op == '|')
            {
                var results = new List<bool>();
                for (at = Skip(filter, at + 1); filter[at] == '('; at = Skip(filter, at))
                {
                    results.Add(Match(filter, ref at, attributes));
                }

                result = op == '&' ? results.All(r => r) : results.Any(r => r);
            }
            else if (op == '(')
            {
                result = Match(filter, ref at, attributes);
                at = Skip(filter, at);
            }
            else
            {
                var end = filter.IndexOf(')', at);
                var item = filter.Substring(at, end - at).Split(new[] { '=' }, 2);
                at = end;
                var pattern = "^" + string.Join(".*", item[1].Split('*').Select(p => Regex.Escape(Regex.Replace(p, @"\\([0-9a-fA-F]{2})",
                    m => ((char)Convert.ToInt32(m.Groups[1].Value, 16)).ToString())))) + "$";
                result = attributes.TryGetValue(item[0].Trim(), out var values)
                    && values.Any(v => Regex.IsMatch(Convert.ToString(v), pattern, RegexOptions.IgnoreCase | RegexOptions.Singleline));
            }

            if (filter[at++] != ')')
            {
                throw new ArgumentException("The (" + filter + ") search filter is invalid.");
            }

            return result;
        }

        private static int Skip(string text, int at)
        {
            while (at < text.Length && char.IsWhiteSpace(text[at]))
            {
                at++;
            }

            return at;
        }

        private static string Hash(string password)
        {
            using (var sha = SHA256.Create())
            {
                return Convert.ToBase64String(sha.ComputeHash(Encoding.UTF8.GetBytes(password)));
            }
        }
    }
}

namespace System.DirectoryServices.ActiveDirectory
{
    using System.Collections.Generic;
    using System.Collections.ObjectModel;

    /// <summary>
    /// The domain of this machine: the stand-in's directory, served by Directory.Host.
    /// </summary>
    public class Domain : IDisposable
    {
        public DomainControllerCollection DomainControllers { get; } =
            new DomainControllerCollection(new List<DomainController> { new DomainController { Name = DirectoryStore.Host } });

        /// <summary>
        /// Domain membership here depends only on the Directory.Host setting. The real
        /// GetCurrentDomain asks the machine's security context and throws
        /// ActiveDirectoryObjectNotFoundException when there is no domain.
        /// </summary>
        public static Domain GetCurrentDomain() =>
            DirectoryStore.Host != null ? new Domain() : throw new InvalidOperationException("This machine is not in a domain.");

        /// <summary>
        /// Does nothing in this stub, while the real Domain.Dispose frees the directory context it
        /// holds.
        /// </summary>
        public void Dispose()
        {
        }
    }

    public class DomainControllerCollection : ReadOnlyCollection<DomainController>
    {
        internal DomainControllerCollection(IList<DomainController> controllers) : base(controllers)
        {
        }
    }

    public class DomainController : IDisposable
    {
        public string Name { get; internal set; }

        public void Dispose()
        {
        }
    }
}
