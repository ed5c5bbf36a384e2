// Stand-in for Skype for Business Online, which these machines cannot reach: one tenant per Office 365 domain, holding its
// configurations (privacy, meeting, push notification, federation: named sets of parameters that a Set merges into), its
// allowed and blocked federated domains and its policies by type, and its users with their audio/video settings and the
// policy granted per type. A tenant or user exists from its first use. It refuses a domain that is on the list already or
// not on it, and a policy that the tenant does not have. The policies of a new tenant are the section "SkypeOnline" of the
// Microsoft online stand-ins' data (see PartnerCenter.cs).
namespace Stubs.MicrosoftOnline
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Newtonsoft.Json.Linq;

    /// <summary>
    /// Skype for Business Online.
    /// </summary>
    public class SkypeOnline
    {
        private static readonly Dictionary<string, List<string>> DefaultPolicies =
            MicrosoftOnlineData.Section("SkypeOnline")["Policies"]?.ToObject<Dictionary<string, List<string>>>() ?? new Dictionary<string, List<string>>();

        private readonly Dictionary<string, SkypeOnlineTenant> _tenants = new Dictionary<string, SkypeOnlineTenant>(StringComparer.OrdinalIgnoreCase);

        public static SkypeOnline Instance { get; } = new SkypeOnline();

        /// <summary>
        /// The tenant of the domain.
        /// </summary>
        public SkypeOnlineTenant Tenant(string domain)
        {
            lock (_tenants)
            {
                if (!_tenants.TryGetValue(domain, out var tenant))
                {
                    _tenants[domain] = tenant = new SkypeOnlineTenant(DefaultPolicies.ToDictionary(p => p.Key, p => p.Value.ToList(), StringComparer.OrdinalIgnoreCase));
                }

                return tenant;
            }
        }
    }

    /// <summary>
    /// A tenant: configurations, federated domains, policies and users.
    /// </summary>
    public class SkypeOnlineTenant
    {
        private readonly Dictionary<string, JObject> _configurations = new Dictionary<string, JObject>(StringComparer.OrdinalIgnoreCase);
        private readonly Dictionary<string, SkypeOnlineUser> _users = new Dictionary<string, SkypeOnlineUser>(StringComparer.OrdinalIgnoreCase);

        internal SkypeOnlineTenant(Dictionary<string, List<string>> policies)
        {
            Policies = policies;
        }

        /// <summary>
        /// The policies by type (voice, dialplan, conferencing, ...).
        /// </summary>
        public Dictionary<string, List<string>> Policies { get; }

        public List<string> AllowedDomains { get; } = new List<string>();

        public List<string> BlockedDomains { get; } = new List<string>();

        /// <summary>
        /// The parameters of the configuration (empty until set).
        /// </summary>
        public JObject GetConfiguration(string name)
        {
            lock (_configurations)
            {
                return _configurations.TryGetValue(name, out var configuration) ? (JObject)configuration.DeepClone() : new JObject();
            }
        }

        /// <summary>
        /// Sets parameters of the configuration.
        /// </summary>
        public void SetConfiguration(string name, JObject parameters)
        {
            lock (_configurations)
            {
                if (!_configurations.TryGetValue(name, out var configuration))
                {
                    _configurations[name] = configuration = new JObject();
                }

                configuration.Merge(parameters);
            }
        }

        /// <summary>
        /// Adds the domain to the list, or ArgumentException when it is on it.
        /// </summary>
        public void AddDomain(List<string> list, string domain)
        {
            lock (list)
            {
                if (string.IsNullOrWhiteSpace(domain) || list.Contains(domain, StringComparer.OrdinalIgnoreCase))
                {
                    throw new ArgumentException("The domain " + domain + " is on the list already.");
                }

                list.Add(domain);
            }
        }

        /// <summary>
        /// Removes the domain from the list, or KeyNotFoundException when it is not on it.
        /// </summary>
        public void RemoveDomain(List<string> list, string domain)
        {
            lock (list)
            {
                if (list.RemoveAll(d => string.Equals(d, domain, StringComparison.OrdinalIgnoreCase)) == 0)
                {
                    throw new KeyNotFoundException("The domain " + domain + " is not on the list.");
                }
            }
        }

        /// <summary>
        /// The user of the SIP address.
        /// </summary>
        public SkypeOnlineUser User(string sipAddress)
        {
            lock (_users)
            {
                if (!_users.TryGetValue(sipAddress, out var user))
                {
                    _users[sipAddress] = user = new SkypeOnlineUser(this, sipAddress);
                }

                return user;
            }
        }
    }

    /// <summary>
    /// A user: audio/video settings and the policy granted per type.
    /// </summary>
    public class SkypeOnlineUser
    {
        private readonly SkypeOnlineTenant _tenant;

        internal SkypeOnlineUser(SkypeOnlineTenant tenant, string sipAddress)
        {
            _tenant = tenant;
            SipAddress = sipAddress;
        }

        public string SipAddress { get; }

        public JObject AudioVideo { get; } = new JObject();

        public Dictionary<string, string> Policies { get; } = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// Grants the tenant's policy of the type, or ArgumentException when the tenant has no such policy.
        /// </summary>
        public void GrantPolicy(string policyType, string policyName)
        {
            if (!_tenant.Policies.TryGetValue(policyType, out var names) || !names.Contains(policyName, StringComparer.OrdinalIgnoreCase))
            {
                throw new ArgumentException("The tenant has no " + policyType + " policy " + policyName + ".");
            }

            lock (Policies)
            {
                Policies[policyType] = policyName;
            }
        }
    }
}
