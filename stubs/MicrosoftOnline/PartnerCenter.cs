// Stand-in for the Microsoft partner (commerce) side, which these machines cannot reach: the reseller's partner account
// with its directory of customers (tenants), its offer catalogue (offers with their orders, list prices and upgrade paths,
// read as a snapshot with its time) and, per customer tenant, the subscriptions bought for it. It serves the API (001:
// customer search and import, the reseller relationship link, the offer snapshot and upgrade paths) and the web front
// end (003: RefreshToken(tenant) gives the tenant on which subscriptions are bought, tried and upgraded). It keeps in
// memory what the calls write, and refuses an unknown tenant, customer or credential, a duplicate customer and an
// unknown plan. Its first state is the section "Partner" of MicrosoftOnline.json (embedded), with the subscriptions
// that seed.sql records under their order ids.
namespace Stubs.MicrosoftOnline
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Runtime.Serialization;
    using Newtonsoft.Json.Linq;

    /// <summary>
    /// The reseller's partner account.
    /// </summary>
    public class PartnerCenter
    {
        private readonly object _sync = new object();
        private int _lastSubscriptionId;

        /// <summary>
        /// The partner account of the first state.
        /// </summary>
        public static PartnerCenter Instance { get; } = MicrosoftOnlineData.Section("Partner").ToObject<PartnerCenter>();

        public string PartnerId { get; set; }

        public string AppId { get; set; }

        public string AppSecret { get; set; }

        /// <summary>
        /// The format of the relationship invitation link ({0}: the partner id).
        /// </summary>
        public string InvitationUrlFormat { get; set; }

        public List<PartnerCustomer> Customers { get; set; } = new List<PartnerCustomer>();

        public List<PartnerOffer> Offers { get; set; } = new List<PartnerOffer>();

        /// <summary>
        /// When the offers (the catalogue snapshot) were read from the partner side: the start of this stand-in.
        /// </summary>
        public DateTime SnapshotTime { get; } = DateTime.UtcNow;

        /// <summary>
        /// The customers whose company, domain and administrator contain the parts given (case ignored; null matches all).
        /// </summary>
        public List<PartnerCustomer> SearchCustomers(string companyName, string domainName, string userName)
        {
            lock (_sync)
            {
                return Customers.Where(c => Contains(c.CompanyName, companyName) && Contains(c.DomainName, domainName) && Contains(c.UserName, userName)).ToList();
            }
        }

        /// <summary>
        /// The customer with the tenant id or domain, or KeyNotFoundException.
        /// </summary>
        public PartnerCustomer GetCustomer(string tenantIdOrDomain)
        {
            lock (_sync)
            {
                return Customers.FirstOrDefault(c => string.Equals(c.TenantId, tenantIdOrDomain, StringComparison.OrdinalIgnoreCase)
                        || string.Equals(c.DomainName, tenantIdOrDomain, StringComparison.OrdinalIgnoreCase))
                    ?? throw new KeyNotFoundException("The partner has no customer " + tenantIdOrDomain + ".");
            }
        }

        /// <summary>
        /// Adds a customer (a tenant id is given when it has none), or ArgumentException when its domain is taken.
        /// </summary>
        public PartnerCustomer AddCustomer(PartnerCustomer customer)
        {
            lock (_sync)
            {
                if (Customers.Any(c => string.Equals(c.DomainName, customer.DomainName, StringComparison.OrdinalIgnoreCase)))
                {
                    throw new ArgumentException("The domain " + customer.DomainName + " is taken.");
                }

                customer.TenantId = customer.TenantId ?? Guid.NewGuid().ToString();
                Customers.Add(customer);
                return customer;
            }
        }

        /// <summary>
        /// The link a customer follows to accept this partner as its reseller, for the partner's application credential,
        /// or UnauthorizedAccessException.
        /// </summary>
        public string GetRelationshipUrl(string appId, string appSecret)
        {
            if (appId != AppId || appSecret != AppSecret)
            {
                throw new UnauthorizedAccessException("The partner application credential is wrong.");
            }

            return string.Format(InvitationUrlFormat, PartnerId);
        }

        /// <summary>
        /// The offer, or null.
        /// </summary>
        public PartnerOffer GetOffer(string offerId)
        {
            return Offers.FirstOrDefault(o => string.Equals(o.OfferId, offerId, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// Signs in to the customer's tenant (by tenant id or domain) for buying, or UnauthorizedAccessException.
        /// </summary>
        public PartnerTenant RefreshToken(string tenant)
        {
            try
            {
                return new PartnerTenant(this, GetCustomer(tenant));
            }
            catch (KeyNotFoundException ex)
            {
                throw new UnauthorizedAccessException(ex.Message);
            }
        }

        [OnDeserialized]
        private void Loaded(StreamingContext context)
        {
            // New order ids follow those of the first state's subscriptions.
            _lastSubscriptionId = Customers.SelectMany(c => c.Subscriptions).Select(s => s.SubscriptionId).DefaultIfEmpty().Max();
        }

        internal int NextSubscriptionId()
        {
            lock (_sync)
            {
                return ++_lastSubscriptionId;
            }
        }

        private static bool Contains(string value, string part)
        {
            return string.IsNullOrEmpty(part) || (value ?? string.Empty).IndexOf(part, StringComparison.OrdinalIgnoreCase) >= 0;
        }
    }

    /// <summary>
    /// A customer (tenant) of the partner, with the subscriptions bought for it.
    /// </summary>
    public class PartnerCustomer
    {
        public string TenantId { get; set; }

        public string CompanyName { get; set; }

        public string DomainName { get; set; }

        public string UserName { get; set; }

        public List<PartnerSubscription> Subscriptions { get; } = new List<PartnerSubscription>();
    }

    /// <summary>
    /// An offer (plan) of the catalogue: its orders and the offers it may be upgraded to.
    /// </summary>
    public class PartnerOffer
    {
        public string OfferId { get; set; }

        public string Name { get; set; }

        public bool IsAddOn { get; set; }

        public List<PartnerOfferOrder> Orders { get; set; } = new List<PartnerOfferOrder>();

        public List<PartnerOfferUpgrade> Upgrades { get; set; } = new List<PartnerOfferUpgrade>();
    }

    /// <summary>
    /// A way to buy an offer, at its list price.
    /// </summary>
    public class PartnerOfferOrder
    {
        public int PaymentFrequencyTypeId { get; set; }

        public int Quantity { get; set; }

        public decimal ListPrice { get; set; }
    }

    /// <summary>
    /// An upgrade path: the target offer and the kind of upgrade (its SKU id).
    /// </summary>
    public class PartnerOfferUpgrade
    {
        public string TargetOfferId { get; set; }

        public int UpgradePlan { get; set; }
    }

    /// <summary>
    /// A subscription bought for a tenant.
    /// </summary>
    public class PartnerSubscription
    {
        public int SubscriptionId { get; set; }

        public int ParentSubscriptionId { get; set; }

        public string PlanId { get; set; }

        public int Quantity { get; set; }

        public bool IsTrial { get; set; }

        public DateTime StartDate { get; set; }

        public DateTime EndDate { get; set; }
    }

    /// <summary>
    /// The answer to a purchase: the order id and start date when it succeeded.
    /// </summary>
    public class PartnerPurchase
    {
        public bool Success { get; set; }

        public string Message { get; set; }

        public int PurchaseOrderId { get; set; }

        public DateTime SubscriptionStartDate { get; set; }
    }

    /// <summary>
    /// The answer to an upgrade: the plan taken and the upgrade paths the offer had (SKUId: the kind, PlanId: the offer).
    /// </summary>
    public class PartnerUpgrade
    {
        public bool Success { get; set; }

        public string Message { get; set; }

        public int UpgradePlan { get; set; }

        public List<PartnerOfferPlan> OfferPlans { get; set; } = new List<PartnerOfferPlan>();
    }

    /// <summary>
    /// An upgrade path as the upgrade answer lists it.
    /// </summary>
    public class PartnerOfferPlan
    {
        public int SKUId { get; set; }

        public string PlanId { get; set; }
    }

    /// <summary>
    /// A customer's tenant signed in to for buying.
    /// </summary>
    public class PartnerTenant
    {
        private readonly PartnerCenter _partner;

        internal PartnerTenant(PartnerCenter partner, PartnerCustomer customer)
        {
            _partner = partner;
            Customer = customer;
        }

        public PartnerCustomer Customer { get; }

        /// <summary>
        /// Starts a trial of the plan (under the parent subscription, -1 for none).
        /// </summary>
        public PartnerPurchase AddSubscriptionForCustomer(int parentSubscriptionId, DateTime startDate, DateTime endDate, string planId)
        {
            return Buy(parentSubscriptionId, startDate, endDate, planId, 1, true);
        }

        /// <summary>
        /// Buys the quantity of the plan (under the parent subscription, -1 for none); refused for an unknown plan or a quantity under 1.
        /// </summary>
        public PartnerPurchase PurchaseSubscriptionForCustomer(int parentSubscriptionId, DateTime startDate, DateTime endDate, string planId, int quantity = 1)
        {
            return Buy(parentSubscriptionId, startDate, endDate, planId, quantity, false);
        }

        /// <summary>
        /// Upgrades the tenant's subscription along its offer's first upgrade path; refused for an unknown subscription or an
        /// offer without upgrades.
        /// </summary>
        public PartnerUpgrade UpgradeSubscription(int subscriptionId)
        {
            lock (Customer)
            {
                var subscription = Customer.Subscriptions.FirstOrDefault(s => s.SubscriptionId == subscriptionId);
                var upgrades = subscription == null ? null : _partner.GetOffer(subscription.PlanId)?.Upgrades;
                if (upgrades == null || upgrades.Count == 0)
                {
                    return new PartnerUpgrade { Message = "The subscription " + subscriptionId + " has no upgrade." };
                }

                subscription.PlanId = upgrades[0].TargetOfferId;
                return new PartnerUpgrade
                {
                    Success = true,
                    UpgradePlan = upgrades[0].UpgradePlan,
                    OfferPlans = upgrades.Select(u => new PartnerOfferPlan { SKUId = u.UpgradePlan, PlanId = u.TargetOfferId }).ToList()
                };
            }
        }

        private PartnerPurchase Buy(int parentSubscriptionId, DateTime startDate, DateTime endDate, string planId, int quantity, bool isTrial)
        {
            if (_partner.GetOffer(planId) == null || quantity < 1)
            {
                return new PartnerPurchase { Message = "The plan " + planId + " cannot be bought in a quantity of " + quantity + "." };
            }

            var subscription = new PartnerSubscription
            {
                SubscriptionId = _partner.NextSubscriptionId(),
                ParentSubscriptionId = parentSubscriptionId,
                PlanId = planId,
                Quantity = quantity,
                IsTrial = isTrial,
                StartDate = startDate,
                EndDate = endDate
            };
            lock (Customer)
            {
                Customer.Subscriptions.Add(subscription);
            }

            return new PartnerPurchase { Success = true, PurchaseOrderId = subscription.SubscriptionId, SubscriptionStartDate = startDate };
        }
    }

    /// <summary>
    /// The first state of the Microsoft online stand-ins.
    /// </summary>
    internal static class MicrosoftOnlineData
    {
        private static readonly JObject Data = Load();

        /// <summary>
        /// A section of the first state (an empty one when missing).
        /// </summary>
        public static JToken Section(string name)
        {
            return Data[name] ?? new JObject();
        }

        private static JObject Load()
        {
            using (var reader = new StreamReader(typeof(MicrosoftOnlineData).Assembly.GetManifestResourceStream("Stubs.MicrosoftOnline.MicrosoftOnline.json")))
            {
                return JObject.Parse(reader.ReadToEnd());
            }
        }
    }
}
