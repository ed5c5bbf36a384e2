/*
 * Manages the Office 365 subscriptions of owners' organisations, their add-ons and add-on
 * licenses, and the offers each owner carries, reading the partner catalogue from
 * PartnerCenter.Instance. Ownership is enforced in SQL by joining organizations on owner_id, so
 * another owner's subscription behaves exactly like a missing one and raises KeyNotFoundException.
 * Prices come from the RenewalPrice subquery, both when a subscription is saved without a price
 * and when it is upgraded to another offer. Several methods reuse GetO365Subscription, which
 * checks ownership and loads the subscription with its add-ons and licenses.
 */
namespace BRARENEX.Workflow.Apis.Transactions
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using BRARENEX.Common.Constants;
    using BRARENEX.Common.Helpers;
    using BRARENEX.DAL.Organizations;
    using BRARENEX.Workflow.Apis.Models.Office365;
    using BRARENEX.Workflow.Apis.Transactions.Interfaces;
    using Dapper;
    using Stubs.MicrosoftOnline;

    /// <summary>
    /// The Office 365 subscriptions over o365_subscriptions, their add-ons over o365_addons and o365_subscription_addons,
    /// the owners' offers over o365_offers; the partner's offers and upgrade paths through the partner stand-in.
    /// </summary>
    public class O365SubscriptionTransaction : ServicesBaseTransaction, IO365SubscriptionTransaction
    {
        private const string OwnedSubscription = " from o365_subscriptions s join organizations o on o.organization_id = s.organization_id " +
            "where s.o365_subscription_id = @subscriptionId and o.owner_id = @owner";

        /// <summary>
        /// The owner's monthly renewal price of the offer for the quantity (@licenseType, @owner, @OfferId, @Quantity).
        /// </summary>
        private const string RenewalPrice = "(select p.renew_price from renewal_plans p where p.license_type = @licenseType " +
            "and p.owner_id in (@owner, 0) and p.offer_id = @OfferId and p.payment_frequency_type_id = 1 and (p.quantity_lower_bound is null or @Quantity >= p.quantity_lower_bound) " +
            "and (p.quantity_upper_bound is null or @Quantity <= p.quantity_upper_bound) order by p.owner_id = @owner desc, p.version desc limit 1)";

        /// <inheritdoc />
        public int SaveO365Subscription(int owner, int apiUserId, SubscriptionListDto subscriptions, bool isIncluded, bool isPendingActivation)
        {
            // Each insert selects from organizations, so a CustomerDetailId not owned by @owner
            // inserts nothing, and the null result throws KeyNotFoundException. A nonzero
            // UnitPrice is kept; 0 or null falls back to RenewalPrice and then to 0. A missing
            // OfferName falls back to the partner's name and then to the offer id. A null
            // StartDate becomes now(). ToList forces every insert to run here.
            var ids = subscriptions.Subscriptions.Select(s => Db.QueryFirstOrDefault<int?>(
                "insert into o365_subscriptions (organization_id, subscription_type, subscription_id, offer_id, offer_name, quantity, unit_price, activation_status, " +
                "is_included, start_date, end_date, license_mails, subscription_offer_build_no, created_by) select o.organization_id, @type, @SubscriptionId, @OfferId, " +
                "@OfferName, @Quantity, coalesce(nullif(@UnitPrice, 0), " + RenewalPrice + ", 0), @status, @isIncluded, " +
                "coalesce(@StartDate, now()), @EndDate, @LicenseMails, @SubscriptionOfferBuildNo, @apiUserId from organizations o " +
                "where o.organization_id = @CustomerDetailId and o.owner_id = @owner returning o365_subscription_id",
                new
                {
                    type = (int)s.SubscriptionType, s.SubscriptionId, s.OfferId, OfferName = s.OfferName ?? PartnerCenter.Instance.GetOffer(s.OfferId)?.Name ?? s.OfferId, s.Quantity, s.UnitPrice, licenseType = ProtocolConstants.LicenseType.Office365, owner,
                    status = (int)(isPendingActivation ? ActivationStatus.PendingActivation : ActivationStatus.Active), isIncluded, s.StartDate, s.EndDate, s.LicenseMails,
                    s.SubscriptionOfferBuildNo, apiUserId, s.CustomerDetailId
                }) ?? throw new KeyNotFoundException("The Office 365 organization " + s.CustomerDetailId + " does not exist.")).ToList();
            // Returns the id of the first saved subscription; an empty list makes First throw
            // InvalidOperationException.
            return ids.First();
        }

        /// <inheritdoc />
        public void UpdateSubscriptionLicenseMails(int owner, int apiUserId, SubscriptionDto subscription)
        {
            // The update joins organizations, so zero rows covers both a missing subscription and
            // one of another owner.
            if (Db.Execute("update o365_subscriptions s set license_mails = @LicenseMails from organizations o where o.organization_id = s.organization_id " +
                "and s.o365_subscription_id = @O365SubscriptionId and o.owner_id = @owner", new { subscription.LicenseMails, subscription.O365SubscriptionId, owner }) == 0)
            {
                throw NotFound(subscription.O365SubscriptionId);
            }
        }

        /// <inheritdoc />
        public SubscriptionDto GetO365Subscription(int owner, int apiUserId, O365SubscriptionSearchType searchType, int id)
        {
            // Loads through OwnedSubscription with the SubscriptionsView column list. The throw
            // expression turns a missing or foreign subscription into KeyNotFoundException.
            var subscription = Db.QueryFirstOrDefault<SubscriptionDto>("select " + new SubscriptionsView().Columns + OwnedSubscription, new { subscriptionId = id, owner })
                ?? throw NotFound(id);
            // Add-ons come back in the order they were attached.
            subscription.AddOns = Db.Query<AddOnDto>(
                "select sa.addon_id as object_id, sa.o365_subscription_id, a.addon_name as name, sa.quantity, a.unit_price from o365_subscription_addons sa " +
                "join o365_addons a on a.addon_id = sa.addon_id where sa.o365_subscription_id = @id order by sa.subscription_addon_id", new { id });
            // All licenses of the subscription come in one query, each tagged with its addon_id.
            var licenses = Db.Query<AddOnLicenseRow>("select l.license_id as object_id, l.quantity, sa.addon_id from o365_subscription_addon_licenses l " +
                "join o365_subscription_addons sa on sa.subscription_addon_id = l.subscription_addon_id where sa.o365_subscription_id = @id order by l.license_id", new { id });
            // Licenses are handed out in memory by addon_id. Because o365_subscription_addons is
            // unique on subscription and add-on, each addon_id names exactly one add-on of this
            // subscription. ToList<AddOnLicenseDto> upcasts the rows to the DTO type.
            subscription.AddOns.ForEach(a => a.AddOnLicense = licenses.Where(l => l.AddonId == a.ObjectId).ToList<AddOnLicenseDto>());
            return subscription;
        }

        /// <inheritdoc />
        public SubscriptionDto UpdateSubscriptionActivationStatus(int owner, int apiUserId, ActivationStatus status, int statusReasonId, int subscriptionId, bool isManual)
        {
            // Status and reason are written only for a subscription of the owner; zero rows
            // throws.
            if (Db.Execute("update o365_subscriptions s set activation_status = @status, status_reason_id = @statusReasonId from organizations o " +
                "where o.organization_id = s.organization_id and s.o365_subscription_id = @subscriptionId and o.owner_id = @owner",
                new { status = (int)status, statusReasonId, subscriptionId, owner }) == 0)
            {
                throw NotFound(subscriptionId);
            }

            // The subscription is read again, so the caller gets the stored state along with its
            // add-ons.
            return GetO365Subscription(owner, apiUserId, O365SubscriptionSearchType.BySubscriptionId, subscriptionId);
        }

        /// <inheritdoc />
        public SubscriptionDto GetAllAddOns(int owner, int apiUserId)
        {
            // Returns the full add-on catalogue, with no subscription or quantity set.
            return new SubscriptionDto { AddOns = Db.Query<AddOnDto>("select addon_id as object_id, addon_name as name, unit_price from o365_addons order by addon_id") };
        }

        /// <inheritdoc />
        public SubscriptionDto GetAllAddOns(int owner, int apiUserId, AddOnDto addOn)
        {
            var catalogue = GetAllAddOns(owner, apiUserId);
            // Only the add-on with the requested ObjectId is kept; an unknown id leaves an empty
            // list.
            catalogue.AddOns = catalogue.AddOns.Where(a => a.ObjectId == addOn.ObjectId).ToList();
            // The requested subscription and quantity are copied onto the catalogue entry, so the
            // entry carries the catalogue price together with the order's figures.
            catalogue.AddOns.ForEach(a =>
            {
                a.O365SubscriptionId = addOn.O365SubscriptionId;
                a.Quantity = addOn.Quantity;
            });
            return catalogue;
        }

        /// <inheritdoc />
        public Tuple<int, int, int, DateTime> SaveAddOnP(int owner, int apiUserId, List<AddOnDto> addOns, int organizationId, string domain)
        {
            // Stays null when addOns is empty; otherwise it ends as the last add-on saved.
            Tuple<int, int, int, DateTime> saved = null;
            foreach (var addOn in addOns)
            {
                // The insert yields a row only when the subscription belongs to both the owner and
                // organizationId and the add-on exists. Buying an add-on the subscription already
                // has replaces its quantity. The returned created_date is then the original one,
                // because only quantity is updated.
                var row = Db.QueryFirstOrDefault<AddOnSaved>(
                    "insert into o365_subscription_addons (o365_subscription_id, addon_id, quantity, created_by) select s.o365_subscription_id, a.addon_id, @Quantity, " +
                    "@apiUserId from o365_subscriptions s join organizations o on o.organization_id = s.organization_id join o365_addons a on a.addon_id = @ObjectId " +
                    "where s.o365_subscription_id = @subscriptionId and o.owner_id = @owner and s.organization_id = @organizationId " +
                    "on conflict (o365_subscription_id, addon_id) do update set quantity = excluded.quantity returning subscription_addon_id, created_date",
                    new { addOn.Quantity, apiUserId, subscriptionId = addOn.O365SubscriptionId, owner, organizationId, addOn.ObjectId })
                    ?? throw new KeyNotFoundException("The add-on " + addOn.ObjectId + " cannot be bought for the subscription " + addOn.O365SubscriptionId + ".");
                // The tuple holds, in order: subscription id, add-on id, subscription_addon_id and
                // created date.
                saved = Tuple.Create(addOn.O365SubscriptionId, addOn.ObjectId, row.SubscriptionAddonId, row.CreatedDate);
            }

            return saved;
        }

        /// <inheritdoc />
        public void SaveAddOnLicenseConfiguration(int owner, int apiUserId, AddOnLicenseDto license, int subscriptionAddOnId)
        {
            // A null license writes nothing. Each call inserts a new row, so repeated calls add
            // licenses rather than replace one.
            if (license != null)
            {
                Db.Execute("insert into o365_subscription_addon_licenses (subscription_addon_id, quantity) values (@subscriptionAddOnId, @Quantity)",
                    new { subscriptionAddOnId, license.Quantity });
            }
        }

        /// <inheritdoc />
        public IEnumerable<UpgradeSubscriptionListDto> GetSubscriptionAvailableUpgrades(int owner, int apiUserId, int subscriptionId)
        {
            // Reading through GetO365Subscription means a foreign or missing subscription throws
            // KeyNotFoundException first.
            var subscription = GetO365Subscription(owner, apiUserId, O365SubscriptionSearchType.BySubscriptionId, subscriptionId);
            // An offer the partner does not know yields no upgrades, and a target it does not know
            // gets a null name.
            return (PartnerCenter.Instance.GetOffer(subscription.OfferId)?.Upgrades ?? new List<PartnerOfferUpgrade>()).Select(u => new UpgradeSubscriptionListDto
            {
                UpgradePlan = u.UpgradePlan,
                TargetOfferId = u.TargetOfferId,
                TargetOfferName = PartnerCenter.Instance.GetOffer(u.TargetOfferId)?.Name
            }).ToList();
        }

        /// <inheritdoc />
        public IEnumerable<Office365SubscriptionUpgradeDto> UpdateSubscriptionUpgrade(int owner, int apiUserId, int subscriptionId, int[] upgradePlans)
        {
            // Ownership is checked here once; the updates below match on subscription id alone.
            var subscription = GetO365Subscription(owner, apiUserId, O365SubscriptionSearchType.BySubscriptionId, subscriptionId);
            var offerId = subscription.OfferId;
            var upgrades = new List<Office365SubscriptionUpgradeDto>();
            // Plans are applied in order, each to the offer the previous plan reached. Example:
            // plans 2 then 5 on offer A take plan 2 from A to B and then plan 5 from B to C,
            // returning A-to-B and B-to-C.
            foreach (var plan in upgradePlans)
            {
                // The null-conditional chain turns an unknown offer into null, so both an unknown
                // offer and a missing plan throw ArgumentException at that step.
                var path = PartnerCenter.Instance.GetOffer(offerId)?.Upgrades.FirstOrDefault(u => u.UpgradePlan == plan)
                    ?? throw new ArgumentException("The offer " + offerId + " has no upgrade plan " + plan + ".");
                // The unit price is recomputed for the target offer at the quantity read above, or
                // set to 0 when no renewal plan matches.
                Db.Execute("update o365_subscriptions set offer_id = @OfferId, offer_name = @name, unit_price = coalesce(" + RenewalPrice + ", 0) where o365_subscription_id = @subscriptionId",
                    new { OfferId = path.TargetOfferId, name = PartnerCenter.Instance.GetOffer(path.TargetOfferId)?.Name ?? path.TargetOfferId, subscription.Quantity, licenseType = ProtocolConstants.LicenseType.Office365, owner, subscriptionId });
                upgrades.Add(new Office365SubscriptionUpgradeDto { O365SubscriptionId = subscriptionId, FromOfferId = offerId, ToOfferId = path.TargetOfferId, UpgradePlan = plan });
                // The next plan is looked up on the offer just reached.
                offerId = path.TargetOfferId;
            }

            return upgrades;
        }

        /// <inheritdoc />
        public Office365OffersDto GetOffice365Offers()
        {
            var partner = PartnerCenter.Instance;
            // Built from the live partner catalogue: every offer shares the partner's
            // SnapshotTime, costs are list prices, and Region comes from LanguageHelper.GetRegion.
            return new Office365OffersDto
            {
                Region = LanguageHelper.GetRegion().ToString(),
                Offers = partner.Offers.Select(o => new Office365OfferDto
                {
                    OfferId = o.OfferId,
                    Name = o.Name,
                    SnapInTime = partner.SnapshotTime,
                    Orders = o.Orders.Select(r => new Office365OfferOrderDto { PaymentFrequencyTypeId = r.PaymentFrequencyTypeId, Quantity = r.Quantity, Cost = r.ListPrice }).ToList()
                }).ToList()
            };
        }

        /// <inheritdoc />
        public Office365OffersDto GetOwnerOffice365Offers(int owner)
        {
            // Offers and their orders are read in two queries and joined in memory on offer id.
            // Orders keep their sort by payment frequency, then quantity.
            var offers = Db.Query<Office365OfferDto>("select offer_id, offer_name as name, snap_in_time from o365_offers where owner_id = @owner order by offer_id", new { owner });
            var orders = Db.Query<OfferOrderRow>("select offer_id, payment_frequency_type_id, quantity, cost, cost_text from o365_offer_orders where owner_id = @owner " +
                "order by payment_frequency_type_id, quantity", new { owner });
            offers.ForEach(o => o.Orders = orders.Where(r => r.OfferId == o.OfferId).ToList<Office365OfferOrderDto>());
            return new Office365OffersDto { Offers = offers };
        }

        /// <inheritdoc />
        public void AddUpdateOffice365Offers(int owner, int apiUserId, Office365OffersDto offers)
        {
            // All writes share one transaction; disposing it without Commit, as happens when an
            // insert throws, rolls every offer back.
            using (var connection = Db.Open())
            using (var transaction = connection.BeginTransaction())
            {
                // A null offer list commits nothing. Offers missing from the list stay as they
                // are.
                foreach (var offer in offers.Offers ?? new List<Office365OfferDto>())
                {
                    // Upserts the offer, then deletes its orders so that the list below replaces
                    // them wholesale. The envelope's Region is written on every offer, and a
                    // default SnapInTime becomes null so the database stamps now().
                    connection.Execute(
                        "insert into o365_offers (owner_id, offer_id, offer_name, region, snap_in_time) values (@owner, @OfferId, @Name, @Region, coalesce(@snapInTime, now())) " +
                        "on conflict (owner_id, offer_id) do update set offer_name = excluded.offer_name, region = excluded.region, snap_in_time = excluded.snap_in_time; " +
                        "delete from o365_offer_orders where owner_id = @owner and offer_id = @OfferId",
                        new { owner, offer.OfferId, offer.Name, offers.Region, snapInTime = offer.SnapInTime == default(DateTime) ? (DateTime?)null : offer.SnapInTime }, transaction);
                    // Dapper runs the insert once per element of the sequence, so an offer with no
                    // orders ends up with none.
                    connection.Execute(
                        "insert into o365_offer_orders (owner_id, offer_id, payment_frequency_type_id, quantity, cost, cost_text) " +
                        "values (@owner, @offerId, @PaymentFrequencyTypeId, @Quantity, @Cost, @CostText)",
                        (offer.Orders ?? new List<Office365OfferOrderDto>()).Select(r => new { owner, offerId = offer.OfferId, r.PaymentFrequencyTypeId, r.Quantity, r.Cost, r.CostText }),
                        transaction);
                }

                transaction.Commit();
            }
        }

        /// <inheritdoc />
        public void DeleteOffice365Offer(int owner, int apiUserId, string offerId)
        {
            // Zero deleted rows, meaning an offer the owner does not carry, throws
            // KeyNotFoundException.
            if (Db.Execute("delete from o365_offers where owner_id = @owner and offer_id = @offerId", new { owner, offerId }) == 0)
            {
                throw new KeyNotFoundException("The offer " + offerId + " is not carried.");
            }
        }

        /// <summary>
        /// The exception is returned rather than thrown, so callers can use it in both throw
        /// statements and throw expressions.
        /// </summary>
        private static KeyNotFoundException NotFound(int subscriptionId)
        {
            return new KeyNotFoundException("The subscription " + subscriptionId + " does not exist.");
        }

        /// <summary>
        /// Adds addon_id to the license row so licenses can be grouped per add-on before being
        /// upcast.
        /// </summary>
        private class AddOnLicenseRow : AddOnLicenseDto
        {
            public int AddonId { get; set; }
        }

        /// <summary>
        /// Adds offer_id so orders can be grouped per offer.
        /// </summary>
        private class OfferOrderRow : Office365OfferOrderDto
        {
            public string OfferId { get; set; }
        }

        /// <summary>
        /// Holds the two columns that the add-on upsert returns.
        /// </summary>
        private class AddOnSaved
        {
            public int SubscriptionAddonId { get; set; }

            public DateTime CreatedDate { get; set; }
        }
    }
}
