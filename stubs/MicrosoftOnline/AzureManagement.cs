// Stand-in for Azure management, which these machines cannot reach: the public list of regions, and the accounts
// (a subscription reached with an application's client id and secret) with their details, the OS templates (images)
// they offer per region and their spendings per month. Reads only; an unknown credential is refused. Its first state
// is the section "Azure" of the Microsoft online stand-ins' data (see PartnerCenter.cs).
namespace Stubs.MicrosoftOnline
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Newtonsoft.Json.Linq;

    /// <summary>
    /// Azure management.
    /// </summary>
    public class AzureManagement
    {
        /// <summary>
        /// Azure as of the first state.
        /// </summary>
        public static AzureManagement Instance { get; } = MicrosoftOnlineData.Section("Azure").ToObject<AzureManagement>();

        public List<AzureRegion> Regions { get; set; } = new List<AzureRegion>();

        public List<AzureAccount> Accounts { get; set; } = new List<AzureAccount>();

        /// <summary>
        /// The subscription the credential reaches, or UnauthorizedAccessException.
        /// </summary>
        public AzureAccount Connect(string clientId, string clientSecret, string subscriptionId)
        {
            return Accounts.FirstOrDefault(a => a.ClientId == clientId && a.ClientSecret == clientSecret && a.SubscriptionId == subscriptionId)
                ?? throw new UnauthorizedAccessException("The client credential does not reach the subscription " + subscriptionId + ".");
        }
    }

    /// <summary>
    /// A region.
    /// </summary>
    public class AzureRegion
    {
        public string Name { get; set; }

        public string DisplayName { get; set; }
    }

    /// <summary>
    /// A subscription and the application credential that reaches it.
    /// </summary>
    public class AzureAccount
    {
        public string ClientId { get; set; }

        public string ClientSecret { get; set; }

        public string SubscriptionId { get; set; }

        /// <summary>
        /// What can be read of the account, by name (subscription, resource groups, VM sizes, ...).
        /// </summary>
        public Dictionary<string, JToken> Details { get; set; } = new Dictionary<string, JToken>(StringComparer.OrdinalIgnoreCase);

        public List<AzureOsTemplate> OsTemplates { get; set; } = new List<AzureOsTemplate>();

        public List<AzureSpending> Spendings { get; set; } = new List<AzureSpending>();

        /// <summary>
        /// The detail of the name, or KeyNotFoundException.
        /// </summary>
        public JToken GetDetail(string name)
        {
            return name != null && Details.TryGetValue(name, out var detail) ? detail : throw new KeyNotFoundException("The account has no " + name + ".");
        }
    }

    /// <summary>
    /// An OS image and the regions that offer it.
    /// </summary>
    public class AzureOsTemplate
    {
        public string Publisher { get; set; }

        public string Offer { get; set; }

        public string Sku { get; set; }

        public List<string> Regions { get; set; } = new List<string>();
    }

    /// <summary>
    /// What the subscription spent in a month.
    /// </summary>
    public class AzureSpending
    {
        public string Month { get; set; }

        public decimal Amount { get; set; }

        public string Currency { get; set; }
    }
}
