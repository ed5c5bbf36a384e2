// Stand-in for Microsoft Exchange, which is not on these machines: the on-premises Exchange organisation that the
// panel reaches by remote PowerShell, its Active Directory forest (the accounts, "does this account exist"), and
// Exchange Online (the hybrid side: migration endpoints and batches; Office 365 resource mailboxes). One
// in-process deployment keeps in memory what the calls write and answers the reads from it:
// - the topology: servers with their role flags, domain controllers, public-folder servers, and the administrator
//   credentials that Connect checks;
// - the directory accounts (sAMAccountName unique in the forest), each in one organisation;
// - per organisation (ExchangeTenant, keyed by the panel's organisation id): the accepted domains and the recipients
//   (user, room and equipment mailboxes, groups, dynamic groups, contacts) with their addresses, archive, forwarding,
//   properties (Set-* parameters), lists (senders, permissions, members, calendar processing) and statistics;
//   the migration endpoints and batches with their states.
// It refuses what its callers check for with an ExchangeException: unknown recipient or account, duplicate
// address or alias, address outside the accepted domains, already in / not in a list, wrong credentials.
// Its first state is read from the JSON file named by appSettings "ExchangeStandInData" (see Load).
namespace Stubs.Exchange
{
    using System;
    using System.Collections.Generic;
    using System.Configuration;
    using System.IO;
    using System.Linq;
    using System.Reflection;
    using Newtonsoft.Json;

    /// <summary>
    /// Why the stand-in refused a call.
    /// </summary>
    public enum ExchangeError
    {
        NotFound,
        Duplicate,
        DomainNotAccepted,
        AlreadyInList,
        NotInList,
        InvalidOperation,
        AccessDenied
    }

    /// <summary>
    /// The kinds of recipient.
    /// </summary>
    public enum RecipientType
    {
        UserMailbox,
        RoomMailbox,
        EquipmentMailbox,
        DistributionGroup,
        DynamicDistributionGroup,
        MailContact
    }

    /// <summary>
    /// A refusal of the stand-in, as a cmdlet error.
    /// </summary>
    public class ExchangeException : Exception
    {
        /// <summary>
        /// A refusal of the kind, with its message.
        /// </summary>
        public ExchangeException(ExchangeError error, string message) : base(message)
        {
            Error = error;
        }

        /// <summary>
        /// The kind of refusal.
        /// </summary>
        public ExchangeError Error { get; }
    }

    /// <summary>
    /// A server of the topology; ServerFlags holds its roles (the panel's ServerRole flags).
    /// </summary>
    public class ExchangeServerInfo
    {
        public string Name { get; set; }

        public string Fqdn { get; set; }

        public int ServerFlags { get; set; }

        public string Version { get; set; }

        public string Site { get; set; }
    }

    /// <summary>
    /// A directory account.
    /// </summary>
    public class DirectoryAccount
    {
        public int OrganizationId { get; set; }

        public string SamAccountName { get; set; }

        public string DisplayName { get; set; }
    }

    /// <summary>
    /// The names of the recipient lists.
    /// </summary>
    public static class ExchangeLists
    {
        public const string GrantSendOnBehalfTo = "GrantSendOnBehalfTo";
        public const string AcceptMessagesOnlyFrom = "AcceptMessagesOnlyFrom";
        public const string RejectMessagesFrom = "RejectMessagesFrom";
        public const string FullAccess = "FullAccess";
        public const string SendAs = "SendAs";
        public const string Members = "Members";
        public const string ResourceDelegates = "ResourceDelegates";
        public const string BookInPolicy = "BookInPolicy";
        public const string RequestInPolicy = "RequestInPolicy";
        public const string RequestOutOfPolicy = "RequestOutOfPolicy";
    }

    /// <summary>
    /// A recipient of an organisation.
    /// </summary>
    public class ExchangeRecipient
    {
        public RecipientType Type { get; set; }

        /// <summary>
        /// The alias; for a mailbox, its account's sAMAccountName.
        /// </summary>
        public string Alias { get; set; }

        public string DisplayName => Properties.TryGetValue("DisplayName", out var name) ? Convert.ToString(name) : Alias;

        public string PrimarySmtpAddress { get; set; }

        /// <summary>
        /// Every SMTP address, the primary first.
        /// </summary>
        public List<string> EmailAddresses { get; } = new List<string>();

        public bool Enabled { get; set; } = true;

        public bool ArchiveEnabled { get; set; }

        public string ForwardingAddress { get; set; }

        public bool DeliverToMailboxAndForward { get; set; }

        /// <summary>
        /// "OnPremises", or "ExchangeOnline" once a completed migration batch moved the mailbox.
        /// </summary>
        public string Location { get; set; } = "OnPremises";

        public long ItemCount { get; set; }

        public long TotalItemSize { get; set; }

        public DateTime? LastLogonTime { get; set; }

        /// <summary>
        /// The parameters that Set wrote (display name, quotas, calendar processing, dynamic-group rules ...).
        /// </summary>
        public Dictionary<string, object> Properties { get; } = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// The lists by name (ExchangeLists); each holds recipient aliases.
        /// </summary>
        public Dictionary<string, List<string>> Lists { get; } = new Dictionary<string, List<string>>(StringComparer.OrdinalIgnoreCase);

        public bool IsMailbox => Type == RecipientType.UserMailbox || Type == RecipientType.RoomMailbox || Type == RecipientType.EquipmentMailbox;

        internal List<string> List(string name)
        {
            if (!Lists.TryGetValue(name, out var list))
            {
                Lists[name] = list = new List<string>();
            }

            return list;
        }
    }

    /// <summary>
    /// A migration endpoint of Exchange Online.
    /// </summary>
    public class MigrationEndpoint
    {
        public string Name { get; set; }

        public string RemoteServer { get; set; }

        public string UserName { get; set; }
    }

    /// <summary>
    /// A user of a migration batch.
    /// </summary>
    public class MigrationUser
    {
        public string Identity { get; set; }

        public string BatchName { get; set; }

        public string Status { get; set; }
    }

    /// <summary>
    /// A migration batch: Created, Synced (after Start), Completed (after Complete, only from Synced).
    /// </summary>
    public class MigrationBatch
    {
        public string Name { get; set; }

        public string EndpointName { get; set; }

        public string TargetDeliveryDomain { get; set; }

        public string Status { get; set; } = "Created";

        public List<MigrationUser> Users { get; } = new List<MigrationUser>();
    }

    /// <summary>
    /// One organisation of the deployment (a tenant): accepted domains, recipients, migration endpoints and batches.
    /// Every call locks the deployment.
    /// </summary>
    public class ExchangeTenant
    {
        private readonly ExchangeStandIn _exchange;

        internal ExchangeTenant(ExchangeStandIn exchange, int organizationId)
        {
            _exchange = exchange;
            OrganizationId = organizationId;
        }

        public int OrganizationId { get; }

        public List<string> AcceptedDomains { get; } = new List<string>();

        public List<ExchangeRecipient> Recipients { get; } = new List<ExchangeRecipient>();

        public List<MigrationEndpoint> MigrationEndpoints { get; } = new List<MigrationEndpoint>();

        public List<MigrationBatch> MigrationBatches { get; } = new List<MigrationBatch>();

        #region Accepted domains and recipients

        /// <summary>
        /// Accepts the domain; refused when some organisation accepts it already.
        /// </summary>
        public void AddAcceptedDomain(string domain) => Locked(() =>
        {
            if (_exchange.Tenants.Any(t => t.AcceptedDomains.Contains(domain, StringComparer.OrdinalIgnoreCase)))
            {
                throw Refuse(ExchangeError.Duplicate, "The domain " + domain + " is already an accepted domain.");
            }

            AcceptedDomains.Add(domain);
        });

        /// <summary>
        /// Stops accepting the domain; refused when it is unknown or still used by an address.
        /// </summary>
        public void RemoveAcceptedDomain(string domain) => Locked(() =>
        {
            if (!AcceptedDomains.Contains(domain, StringComparer.OrdinalIgnoreCase))
            {
                throw Refuse(ExchangeError.NotFound, "The domain " + domain + " is not an accepted domain.");
            }

            if (Recipients.SelectMany(r => r.EmailAddresses).Any(a => a.EndsWith("@" + domain, StringComparison.OrdinalIgnoreCase)))
            {
                throw Refuse(ExchangeError.InvalidOperation, "The domain " + domain + " is still used by an address.");
            }

            AcceptedDomains.RemoveAll(d => string.Equals(d, domain, StringComparison.OrdinalIgnoreCase));
        });

        /// <summary>
        /// Creates a recipient with the primary address alias@domain (the first accepted domain when none is given).
        /// A mailbox enables the directory account whose sAMAccountName is the alias, which must be in this organisation.
        /// </summary>
        public ExchangeRecipient NewRecipient(RecipientType type, string alias, string displayName, string domain = null) => Locked(() =>
        {
            var recipient = new ExchangeRecipient { Type = type, Alias = alias };
            if (recipient.IsMailbox && _exchange.FindAccount(alias)?.OrganizationId != OrganizationId)
            {
                throw Refuse(ExchangeError.NotFound, "The account " + alias + " is not in the organisation.");
            }

            if (string.IsNullOrWhiteSpace(alias) || Recipients.Any(r => Is(r.Alias, alias)))
            {
                throw Refuse(ExchangeError.Duplicate, "The alias " + alias + " is already used.");
            }

            var address = alias + "@" + (domain ?? AcceptedDomains.FirstOrDefault());
            CheckNewAddress(address);
            recipient.PrimarySmtpAddress = address;
            recipient.EmailAddresses.Add(address);
            recipient.Properties["DisplayName"] = displayName ?? alias;
            Recipients.Add(recipient);
            return recipient;
        });

        /// <summary>
        /// The recipient named by alias, display name or any of its addresses; refused when there is none.
        /// </summary>
        public ExchangeRecipient Get(string identity) => Locked(() =>
            Recipients.FirstOrDefault(r => Is(r.Alias, identity) || Is(r.DisplayName, identity) || r.EmailAddresses.Any(a => Is(a, identity)))
            ?? throw Refuse(ExchangeError.NotFound, "The recipient " + identity + " was not found."));

        /// <summary>
        /// Removes the recipient, from every list too.
        /// </summary>
        public void Remove(string identity) => Locked(() =>
        {
            var recipient = Get(identity);
            Recipients.Remove(recipient);
            foreach (var list in Recipients.SelectMany(r => r.Lists.Values))
            {
                list.RemoveAll(a => Is(a, recipient.Alias));
            }
        });

        /// <summary>
        /// Writes the non-null public properties of the parameters object as Set-* parameters of the recipient: to the
        /// recipient's own settable property of the name (Enabled ...), else to its Properties.
        /// </summary>
        public void Set(string identity, object parameters) => Locked(() =>
        {
            var recipient = Get(identity);
            foreach (var property in parameters.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance))
            {
                var value = property.GetValue(parameters);
                var own = typeof(ExchangeRecipient).GetProperty(property.Name);
                if (value != null && own?.CanWrite == true && own.PropertyType.IsInstanceOfType(value))
                {
                    own.SetValue(recipient, value);
                }
                else if (value != null)
                {
                    recipient.Properties[property.Name] = value;
                }
            }
        });

        /// <summary>
        /// Clears one parameter of the recipient; refused when it was never set.
        /// </summary>
        public void Clear(string identity, string parameter) => Locked(() =>
        {
            if (parameter == null || !Get(identity).Properties.Remove(parameter))
            {
                throw Refuse(ExchangeError.NotFound, "The parameter " + parameter + " is not set.");
            }
        });

        /// <summary>
        /// A T filled from the recipient's parameters, then from its own properties of the same names.
        /// </summary>
        public T Read<T>(string identity) where T : new() => Locked(() =>
        {
            var recipient = Get(identity);
            var result = new T();
            foreach (var property in typeof(T).GetProperties().Where(p => p.CanWrite))
            {
                var value = recipient.Properties.TryGetValue(property.Name, out var set) ? set : typeof(ExchangeRecipient).GetProperty(property.Name)?.GetValue(recipient);
                if (value != null && property.PropertyType.IsInstanceOfType(value))
                {
                    property.SetValue(result, value);
                }
                else if (value != null)
                {
                    property.SetValue(result, Convert.ChangeType(value, Nullable.GetUnderlyingType(property.PropertyType) ?? property.PropertyType));
                }
            }

            return result;
        });

        #endregion

        #region Addresses, lists, forwarding, archive

        /// <summary>
        /// Adds an address; refused outside the accepted domains or when any recipient has it.
        /// </summary>
        public void AddAddress(string identity, string address) => Locked(() =>
        {
            var recipient = Get(identity);
            CheckNewAddress(address);
            recipient.EmailAddresses.Add(address);
        });

        /// <summary>
        /// Removes an address; refused when the recipient lacks it or it is the primary one.
        /// </summary>
        public void RemoveAddress(string identity, string address) => Locked(() =>
        {
            var recipient = Get(identity);
            var found = recipient.EmailAddresses.FirstOrDefault(a => Is(a, address)) ?? throw Refuse(ExchangeError.NotInList, "The recipient has no address " + address + ".");
            if (Is(found, recipient.PrimarySmtpAddress))
            {
                throw Refuse(ExchangeError.InvalidOperation, "The primary address cannot be removed.");
            }

            recipient.EmailAddresses.Remove(found);
        });

        /// <summary>
        /// Makes one of the recipient's addresses the primary one.
        /// </summary>
        public void SetPrimaryAddress(string identity, string address) => Locked(() =>
        {
            var recipient = Get(identity);
            var found = recipient.EmailAddresses.FirstOrDefault(a => Is(a, address)) ?? throw Refuse(ExchangeError.NotInList, "The recipient has no address " + address + ".");
            recipient.EmailAddresses.Remove(found);
            recipient.EmailAddresses.Insert(0, found);
            recipient.PrimarySmtpAddress = found;
        });

        /// <summary>
        /// The recipients on the named list of the recipient.
        /// </summary>
        public List<ExchangeRecipient> GetList(string identity, string list) => Locked(() =>
            Get(identity).List(list).Select(a => Recipients.First(r => Is(r.Alias, a))).ToList());

        /// <summary>
        /// Adds the members to the named list; refused, with nothing added, when one is unknown or already on it.
        /// Only groups have members.
        /// </summary>
        public void AddToList(string identity, string list, IEnumerable<string> members) => Locked(() =>
        {
            var target = Resolve(identity, list, members, out var found);
            if (found.Any(m => target.Contains(m.Alias, StringComparer.OrdinalIgnoreCase)))
            {
                throw Refuse(ExchangeError.AlreadyInList, "A recipient is already on the list " + list + ".");
            }

            target.AddRange(found.Select(m => m.Alias).Distinct(StringComparer.OrdinalIgnoreCase));
        });

        /// <summary>
        /// Removes the members from the named list; refused, with nothing removed, when one is unknown or not on it.
        /// </summary>
        public void RemoveFromList(string identity, string list, IEnumerable<string> members) => Locked(() =>
        {
            var target = Resolve(identity, list, members, out var found);
            if (found.Any(m => !target.Contains(m.Alias, StringComparer.OrdinalIgnoreCase)))
            {
                throw Refuse(ExchangeError.NotInList, "A recipient is not on the list " + list + ".");
            }

            target.RemoveAll(a => found.Any(m => Is(m.Alias, a)));
        });

        /// <summary>
        /// Replaces the named list with the members; refused when one is unknown.
        /// </summary>
        public void SetList(string identity, string list, IEnumerable<string> members) => Locked(() =>
        {
            var target = Resolve(identity, list, members, out var found);
            target.Clear();
            target.AddRange(found.Select(m => m.Alias).Distinct(StringComparer.OrdinalIgnoreCase));
        });

        /// <summary>
        /// The groups that have the recipient as a member.
        /// </summary>
        public List<ExchangeRecipient> MemberOf(string identity) => Locked(() =>
        {
            var recipient = Get(identity);
            return Recipients.Where(g => g.Lists.TryGetValue(ExchangeLists.Members, out var m) && m.Contains(recipient.Alias, StringComparer.OrdinalIgnoreCase)).ToList();
        });

        /// <summary>
        /// Forwards the recipient's mail to another recipient (none when the address is empty); refused when the
        /// target is unknown or already the forwarding address.
        /// </summary>
        public void SetForwarding(string identity, string address, bool deliverToMailboxAndForward) => Locked(() =>
        {
            var recipient = Get(identity);
            var target = string.IsNullOrEmpty(address) ? null : Get(address).PrimarySmtpAddress;
            if (target != null && Is(target, recipient.ForwardingAddress) && deliverToMailboxAndForward == recipient.DeliverToMailboxAndForward)
            {
                throw Refuse(ExchangeError.AlreadyInList, "The mail is already forwarded to " + target + ".");
            }

            recipient.ForwardingAddress = target;
            recipient.DeliverToMailboxAndForward = target != null && deliverToMailboxAndForward;
        });

        /// <summary>
        /// Enables or disables the mailbox's archive; refused when it is so already.
        /// </summary>
        public void SetArchive(string identity, bool enabled) => Locked(() =>
        {
            var recipient = Get(identity);
            if (!recipient.IsMailbox || recipient.ArchiveEnabled == enabled)
            {
                throw Refuse(enabled ? ExchangeError.Duplicate : ExchangeError.InvalidOperation, "The archive is already " + (enabled ? "enabled." : "disabled."));
            }

            recipient.ArchiveEnabled = enabled;
        });

        #endregion

        #region Migration (Exchange Online)

        /// <summary>
        /// Creates a migration endpoint towards the on-premises server; refused on wrong credentials or a used name.
        /// </summary>
        public MigrationEndpoint NewMigrationEndpoint(string name, string remoteServer, string userName, string password) => Locked(() =>
        {
            if (!_exchange.Connect(remoteServer, userName, password))
            {
                throw Refuse(ExchangeError.AccessDenied, "The remote server refused the connection.");
            }

            if (MigrationEndpoints.Any(e => Is(e.Name, name)))
            {
                throw Refuse(ExchangeError.Duplicate, "The migration endpoint " + name + " exists already.");
            }

            var endpoint = new MigrationEndpoint { Name = name, RemoteServer = remoteServer, UserName = userName };
            MigrationEndpoints.Add(endpoint);
            return endpoint;
        });

        /// <summary>
        /// Creates a migration batch of on-premises mailboxes; refused when the endpoint or a mailbox is unknown,
        /// a mailbox is in another batch, or the name is used.
        /// </summary>
        public MigrationBatch NewMigrationBatch(string name, string endpointName, string targetDeliveryDomain, IEnumerable<string> users) => Locked(() =>
        {
            if (!MigrationEndpoints.Any(e => Is(e.Name, endpointName)))
            {
                throw Refuse(ExchangeError.NotFound, "The migration endpoint " + endpointName + " was not found.");
            }

            var mailboxes = (users ?? Enumerable.Empty<string>()).Select(Get).ToList();
            if (mailboxes.Any(m => !m.IsMailbox))
            {
                throw Refuse(ExchangeError.NotFound, "Only mailboxes can be migrated.");
            }

            if (MigrationBatches.Any(b => Is(b.Name, name) || b.Users.Any(u => mailboxes.Any(m => Is(m.Alias, u.Identity)))))
            {
                throw Refuse(ExchangeError.Duplicate, "The batch or one of its users exists already.");
            }

            var batch = new MigrationBatch { Name = name, EndpointName = endpointName, TargetDeliveryDomain = targetDeliveryDomain };
            batch.Users.AddRange(mailboxes.Select(m => new MigrationUser { Identity = m.Alias, BatchName = name, Status = "Queued" }));
            MigrationBatches.Add(batch);
            return batch;
        });

        /// <summary>
        /// Starts the batch: its users are synced; refused once it is completed.
        /// </summary>
        public void StartMigrationBatch(string name) => Locked(() =>
        {
            var batch = Batch(name);
            if (batch.Status == "Completed")
            {
                throw Refuse(ExchangeError.InvalidOperation, "The batch " + name + " is completed.");
            }

            batch.Status = "Synced";
            batch.Users.ForEach(u => u.Status = "Synced");
        });

        /// <summary>
        /// Completes a synced batch: its mailboxes move to Exchange Online; refused in any other state.
        /// </summary>
        public void CompleteMigrationBatch(string name) => Locked(() =>
        {
            var batch = Batch(name);
            if (batch.Status != "Synced")
            {
                throw Refuse(ExchangeError.InvalidOperation, "The batch " + name + " is not synced.");
            }

            batch.Status = "Completed";
            batch.Users.ForEach(u => { u.Status = "Completed"; Get(u.Identity).Location = "ExchangeOnline"; });
        });

        /// <summary>
        /// Removes the batch.
        /// </summary>
        public void RemoveMigrationBatch(string name) => Locked(() => MigrationBatches.Remove(Batch(name)));

        /// <summary>
        /// Removes the user from its batch.
        /// </summary>
        public void RemoveMigrationUser(string identity) => Locked(() =>
        {
            var batch = MigrationBatches.FirstOrDefault(b => b.Users.Any(u => Is(u.Identity, identity)))
                ?? throw Refuse(ExchangeError.NotFound, "The migration user " + identity + " was not found.");
            batch.Users.RemoveAll(u => Is(u.Identity, identity));
        });

        #endregion

        private MigrationBatch Batch(string name) =>
            MigrationBatches.FirstOrDefault(b => Is(b.Name, name)) ?? throw Refuse(ExchangeError.NotFound, "The migration batch " + name + " was not found.");

        private List<string> Resolve(string identity, string list, IEnumerable<string> members, out List<ExchangeRecipient> found)
        {
            var recipient = Get(identity);
            if (string.Equals(list, ExchangeLists.Members, StringComparison.OrdinalIgnoreCase) && recipient.Type != RecipientType.DistributionGroup)
            {
                throw Refuse(ExchangeError.NotFound, "The group " + identity + " was not found.");
            }

            found = (members ?? Enumerable.Empty<string>()).Select(Get).ToList();
            return recipient.List(list);
        }

        private void CheckNewAddress(string address)
        {
            var at = address?.LastIndexOf('@') ?? -1;
            if (at <= 0 || !AcceptedDomains.Contains(address.Substring(at + 1), StringComparer.OrdinalIgnoreCase))
            {
                throw Refuse(ExchangeError.DomainNotAccepted, "The address " + address + " is not in an accepted domain.");
            }

            if (_exchange.Tenants.SelectMany(t => t.Recipients).SelectMany(r => r.EmailAddresses).Any(a => Is(a, address)))
            {
                throw Refuse(ExchangeError.Duplicate, "The address " + address + " is already used.");
            }
        }

        private T Locked<T>(Func<T> call)
        {
            lock (_exchange)
            {
                return call();
            }
        }

        private void Locked(Action call) => Locked(() => { call(); return 0; });

        private static bool Is(string a, string b) => string.Equals(a, b, StringComparison.OrdinalIgnoreCase);

        private static ExchangeException Refuse(ExchangeError error, string message) => new ExchangeException(error, message);
    }

    /// <summary>
    /// The one Exchange deployment of the process: topology, administrator, directory accounts and organisations.
    /// </summary>
    public class ExchangeStandIn
    {
        private readonly Dictionary<string, DirectoryAccount> _accounts = new Dictionary<string, DirectoryAccount>(StringComparer.OrdinalIgnoreCase);
        private readonly Dictionary<int, ExchangeTenant> _tenants = new Dictionary<int, ExchangeTenant>();
        private string _administrator;
        private string _password;

        /// <summary>
        /// The deployment, loaded from the file of appSettings "ExchangeStandInData" (relative to the application) when set.
        /// </summary>
        public static ExchangeStandIn Instance { get; } = Load(ConfigurationManager.AppSettings["ExchangeStandInData"]);

        public List<ExchangeServerInfo> Servers { get; } = new List<ExchangeServerInfo>();

        public List<ExchangeServerInfo> DomainControllers { get; } = new List<ExchangeServerInfo>();

        public List<ExchangeServerInfo> PublicFolderServers { get; } = new List<ExchangeServerInfo>();

        internal IEnumerable<ExchangeTenant> Tenants => _tenants.Values;

        /// <summary>
        /// Sets the administrator account that Connect accepts.
        /// </summary>
        public void SetAdministrator(string userName, string password)
        {
            _administrator = userName;
            _password = password;
        }

        /// <summary>
        /// Whether a session opens: the host is one of the servers or domain controllers (by name or FQDN) and the
        /// credentials are the administrator's.
        /// </summary>
        public bool Connect(string host, string userName, string password)
        {
            lock (this)
            {
                return Servers.Concat(DomainControllers).Any(s => string.Equals(s.Name, host, StringComparison.OrdinalIgnoreCase) || string.Equals(s.Fqdn, host, StringComparison.OrdinalIgnoreCase))
                    && _administrator != null && string.Equals(userName, _administrator, StringComparison.OrdinalIgnoreCase) && password == _password;
            }
        }

        /// <summary>
        /// Creates a directory account in the organisation; refused when the sAMAccountName is used in the forest.
        /// </summary>
        public DirectoryAccount AddAccount(int organizationId, string samAccountName, string displayName)
        {
            lock (this)
            {
                if (_accounts.ContainsKey(samAccountName))
                {
                    throw new ExchangeException(ExchangeError.Duplicate, "The account " + samAccountName + " exists already.");
                }

                return _accounts[samAccountName] = new DirectoryAccount { OrganizationId = organizationId, SamAccountName = samAccountName, DisplayName = displayName };
            }
        }

        /// <summary>
        /// The directory account, or null.
        /// </summary>
        public DirectoryAccount FindAccount(string samAccountName)
        {
            lock (this)
            {
                return samAccountName != null && _accounts.TryGetValue(samAccountName, out var account) ? account : null;
            }
        }

        /// <summary>
        /// The organisation (tenant), made empty on first use.
        /// </summary>
        public ExchangeTenant Tenant(int organizationId)
        {
            lock (this)
            {
                return _tenants.TryGetValue(organizationId, out var tenant) ? tenant : _tenants[organizationId] = new ExchangeTenant(this, organizationId);
            }
        }

        /// <summary>
        /// A deployment with the state of the JSON file: {"Administrator":{"UserName","Password"}, "Servers",
        /// "DomainControllers", "PublicFolderServers": [ExchangeServerInfo], "Organizations": [{"OrganizationId",
        /// "AcceptedDomains": [domain], "Accounts", "Groups" (distribution groups at the first domain): [{"SamAccountName","DisplayName"}]}]};
        /// empty without a file.
        /// </summary>
        public static ExchangeStandIn Load(string path)
        {
            var exchange = new ExchangeStandIn();
            if (string.IsNullOrEmpty(path))
            {
                return exchange;
            }

            var data = JsonConvert.DeserializeObject<StandInData>(File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, path)));
            exchange.SetAdministrator(data.Administrator?.UserName, data.Administrator?.Password);
            exchange.Servers.AddRange(data.Servers ?? new List<ExchangeServerInfo>());
            exchange.DomainControllers.AddRange(data.DomainControllers ?? new List<ExchangeServerInfo>());
            exchange.PublicFolderServers.AddRange(data.PublicFolderServers ?? new List<ExchangeServerInfo>());
            foreach (var organization in data.Organizations ?? new List<StandInOrganization>())
            {
                organization.AcceptedDomains?.ForEach(exchange.Tenant(organization.OrganizationId).AddAcceptedDomain);
                organization.Accounts?.ForEach(a => exchange.AddAccount(organization.OrganizationId, a.SamAccountName, a.DisplayName));
                organization.Groups?.ForEach(g => exchange.Tenant(organization.OrganizationId).NewRecipient(RecipientType.DistributionGroup, g.SamAccountName, g.DisplayName));
            }

            return exchange;
        }

        private class StandInData
        {
            public StandInAdministrator Administrator { get; set; }

            public List<ExchangeServerInfo> Servers { get; set; }

            public List<ExchangeServerInfo> DomainControllers { get; set; }

            public List<ExchangeServerInfo> PublicFolderServers { get; set; }

            public List<StandInOrganization> Organizations { get; set; }
        }

        private class StandInAdministrator
        {
            public string UserName { get; set; }

            public string Password { get; set; }
        }

        private class StandInOrganization
        {
            public int OrganizationId { get; set; }

            public List<string> AcceptedDomains { get; set; }

            public List<DirectoryAccount> Accounts { get; set; }

            public List<DirectoryAccount> Groups { get; set; }
        }
    }
}
