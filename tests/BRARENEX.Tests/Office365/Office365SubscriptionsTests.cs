/*
 * Follows Office 365 subscriptions, add-ons and offer prices through the HTTP API. Beyond the
 * answers, it checks the side effects: rows in o365_subscriptions and o365_offer_orders, audit log
 * rows, and the payload of the latest background job of a type, read with O365.LastJob. The first
 * test takes one subscription through add, list, update, suspend, resume and upgrade, using the id
 * taken from the add job at every step. The second buys an add-on for a subscription inserted
 * straight into the database. The third reads, saves, reprices and deletes offers.
 */
namespace BRARENEX.Tests.Office365
{
    using System.Linq;
    using System.Net;
    using System.Net.Http;
    using Xunit;

    [Collection("api")]
    public class Office365SubscriptionsTests
    {
        private readonly ApiFixture _api;

        public Office365SubscriptionsTests(ApiFixture api)
        {
            _api = api;
        }

        [Fact]
        public void SubscriptionIsAddedListedUpdatedSuspendedResumedAndUpgraded()
        {
            var token = _api.SignIn();
            var organizationId = O365.AddOrganization(_api, token, "subsorg");
            // The add answer is checked only for its status; the new subscription id is read from
            // the AddOrPurchaseO365SubscriptionLicense job, which also carries the given
            // SubscriptionId as CommercialSubscriptionId.
            var added = _api.Send(HttpMethod.Post, "office365/" + organizationId + "/subscriptions", token, new
            {
                Subscriptions = new[] { new { CustomerDetailId = organizationId, SubscriptionType = 1, OfferId = "O365_BUSINESS_ESSENTIALS", Quantity = 4, Domain = "subsorg.onmicrosoft.com", SubscriptionId = "subsorg-01" } }
            });
            Assert.Equal(HttpStatusCode.OK, added.StatusCode);
            var job = O365.LastJob(_api, "AddOrPurchaseO365SubscriptionLicense", organizationId);
            var id = (int)job["O365SubscriptionId"];
            Assert.Equal("subsorg-01", (string)job["CommercialSubscriptionId"]);

            // Listing by OrderByFieldName returns a page with TotalRecords and Data; each row's
            // currency carries a display description made of the currency code and a two-decimal
            // amount.
            var page = ApiFixture.Json(_api.Send(HttpMethod.Get, "office365/" + organizationId + "/subscriptions?SubscriptionType=O365Type&OrderByFieldName=OfferName", token));
            Assert.Equal(1, (long)page["TotalRecords"]);
            Assert.Equal("USD 24.00", (string)page["Data"][0]["Currency"]["DisplayDescription"]);

            Assert.Equal(HttpStatusCode.OK, _api.Send(HttpMethod.Put, "office365/subscriptions/" + id, token, new { O365SubscriptionId = id, LicenseMails = "it@subsorg.example" }).StatusCode);
            Assert.Equal("it@subsorg.example", (string)O365.Data(_api.Send(HttpMethod.Get, "office365/subscriptions/" + id, token))[0]["LicenseMails"]);

            // Suspending sets activation_status to 2, queues a SuspendSubscriptionLicense job for
            // this id, and writes an audit row whose record_id is the id as text.
            Assert.Equal(HttpStatusCode.OK, _api.Send(HttpMethod.Put, "office365/subscriptions/" + id + "/suspend", token).StatusCode);
            Assert.Equal(2, _api.Db.ExecuteScalar<int>("select activation_status from o365_subscriptions where o365_subscription_id = @id", new { id }));
            Assert.Equal(id, (int)O365.LastJob(_api, "SuspendSubscriptionLicense", organizationId)["O365SubscriptionId"]);
            Assert.Equal(id.ToString(), _api.Db.ExecuteScalar<string>("select record_id from audit_logs where action = 'SuspendO365SubscriptionActivationStatus' order by audit_log_id desc limit 1"));
            // Resuming queues ReActivateSubscriptionLicense carrying the domain given at add time
            // as DefaultDomainName.
            Assert.Equal(HttpStatusCode.OK, _api.Send(HttpMethod.Put, "office365/subscriptions/" + id + "/resume", token).StatusCode);
            Assert.Equal("subsorg.onmicrosoft.com", (string)O365.LastJob(_api, "ReActivateSubscriptionLicense", organizationId)["DefaultDomainName"]);

            // The upgrade route offers exactly one path here, to O365_BUSINESS_PREMIUM; its
            // UpgradePlan value is sent back unchanged to choose it.
            var upgrade = O365.Data(_api.Send(HttpMethod.Get, "office365/subscriptions/upgrade/" + id, token)).Single();
            Assert.Equal("O365_BUSINESS_PREMIUM", (string)upgrade["TargetOfferId"]);
            Assert.Equal(HttpStatusCode.OK, _api.Send(HttpMethod.Put, "office365/subscriptions/upgrade/" + id, token,
                new { OrganizationId = organizationId, Upgrades = new[] { new { UpgradePlan = (int)upgrade["UpgradePlan"] } }, CustomerAdminPrimaryEmail = "admin@subsorg.onmicrosoft.com" }).StatusCode);
            // Once the upgrade answers, the row's offer_id already holds the target offer. The job
            // names that offer as ToOfferId and carries positive Exchange and SharePoint server
            // ids.
            Assert.Equal("O365_BUSINESS_PREMIUM", _api.Db.ExecuteScalar<string>("select offer_id from o365_subscriptions where o365_subscription_id = @id", new { id }));
            var upgradeJob = O365.LastJob(_api, "UpgradeO365Subscription", organizationId);
            Assert.Equal("O365_BUSINESS_PREMIUM", (string)upgradeJob["UpgradeEntities"][0]["ToOfferId"]);
            Assert.True((int)upgradeJob["ExchangeServerId"] > 0 && (int)upgradeJob["SharePointServerId"] > 0);
        }

        [Fact]
        public void AddOnsAreListedBoughtAndPriced()
        {
            var token = _api.SignIn();
            var organizationId = O365.AddOrganization(_api, token, "addonorg");
            // The subscription is inserted directly with quantity 2 at unit price 20, so the
            // purchase below works on a known row.
            var subscriptionId = _api.Db.ExecuteScalar<int>("insert into o365_subscriptions (organization_id, offer_id, quantity, unit_price) values (@organizationId, " +
                "'ENTERPRISEPACK', 2, 20) returning o365_subscription_id", new { organizationId });
            // The add-on catalogue for this organisation and subscription is searched by name; the
            // ObjectId found there is the id used to buy the add-on.
            var catalogue = O365.Data(_api.Send(HttpMethod.Get, "office365/subscriptions/addons/all?SubscriptionType=O365Type&CustomerDetailId=" + organizationId +
                "&ObjectId=" + subscriptionId, token))[0]["AddOns"];
            var archiving = catalogue.Single(a => (string)a["Name"] == "Exchange Online Archiving");
            Assert.Equal(HttpStatusCode.OK, _api.Send(HttpMethod.Post, "office365/subscriptions/addons/purchase/" + organizationId + "/" + subscriptionId, token, new
            {
                SubscriptionType = 1,
                SubscriptionAddOns = new[] { new { ObjectId = (int)archiving["ObjectId"], O365SubscriptionId = subscriptionId, Quantity = 5 } },
                License = new { Quantity = 5 }
            }).StatusCode);
            // The purchase queues AddOrPurchaseO365AddOns, naming the add-on as AddOnId and the
            // subscription it belongs to.
            var job = O365.LastJob(_api, "AddOrPurchaseO365AddOns", organizationId);
            Assert.Equal((int)archiving["ObjectId"], (int)job["AddOnId"]);
            Assert.Equal(subscriptionId, (int)job["O365SubscriptionId"]);

            // The bought add-on lists one licence of quantity 5 at USD 3.00 and a total cost of
            // USD 15.00, which matches 5 × 3.00.
            var bought = O365.Data(_api.Send(HttpMethod.Get, "office365/subscriptions/addons?SubscriptionType=O365Type&O365SubscriptionId=" + subscriptionId, token))[0]["AddOns"].Single();
            Assert.Equal("USD 15.00", (string)bought["Cost"]["DisplayDescription"]);
            Assert.Equal(5, (int)bought["AddOnLicense"].Single()["Quantity"]);
            Assert.Equal("USD 3.00", (string)bought["AddOnLicense"].Single()["Cost"]["DisplayDescription"]);
        }

        [Fact]
        public void OffersArePricedFromTheRenewalPlansSavedRepricedAndDeleted()
        {
            var token = _api.SignIn();
            // The offers answer's Message mentions a last snapshot, and the two seeded offers come
            // back in this order.
            var offers = ApiFixture.Json(_api.Send(HttpMethod.Get, "office365/offers", token));
            Assert.Contains("Last snapshot", (string)offers["Message"]);
            Assert.Equal(new[] { "O365_BUSINESS_ESSENTIALS", "O365_BUSINESS_PREMIUM" }, offers["Data"].Select(o => (string)o["OfferId"]));
            var premium = offers["Data"].Single(o => (string)o["OfferId"] == "O365_BUSINESS_PREMIUM")["Orders"];
            // Premium is priced per PaymentFrequencyTypeId: Cost 11.90 for 1, and a CostText of
            // USD 150.00 for 2.
            Assert.Equal(11.90m, (decimal)premium.Single(o => (int)o["PaymentFrequencyTypeId"] == 1)["Cost"]);
            Assert.Equal("USD 150.00", (string)premium.Single(o => (int)o["PaymentFrequencyTypeId"] == 2)["CostText"]);

            // Saving an offer for the Global region adds ENTERPRISEPACK at 19.5 for frequency 1.
            Assert.Equal(HttpStatusCode.OK, _api.Send(HttpMethod.Post, "office365/offers", token, new
            {
                Region = "Global",
                Offers = new[] { new { OfferId = "ENTERPRISEPACK", Name = "Office 365 E3", Orders = new[] { new { PaymentFrequencyTypeId = 1, Quantity = 1, Cost = 19.5 } } } }
            }).StatusCode);
            Assert.Contains("ENTERPRISEPACK", O365.Data(_api.Send(HttpMethod.Get, "office365/offers", token)).Select(o => (string)o["OfferId"]));

            // Repricing leaves O365_BUSINESS_PREMIUM at 11.90 but moves the saved ENTERPRISEPACK
            // from 19.5 to 20.00 for owner 1, so a saved cost does not survive repricing.
            Assert.Equal(HttpStatusCode.OK, _api.Send(HttpMethod.Put, "office365/offers/update-billing-cycle", token).StatusCode);
            Assert.Equal(11.90m, _api.Db.ExecuteScalar<decimal>("select cost from o365_offer_orders where owner_id = 1 and offer_id = 'O365_BUSINESS_PREMIUM' and payment_frequency_type_id = 1"));
            Assert.Equal(20.00m, _api.Db.ExecuteScalar<decimal>("select cost from o365_offer_orders where owner_id = 1 and offer_id = 'ENTERPRISEPACK' and payment_frequency_type_id = 1"));

            // Delete answers NoContent, and the offer then no longer appears in the list.
            Assert.Equal(HttpStatusCode.NoContent, _api.Send(HttpMethod.Delete, "office365/offers/ENTERPRISEPACK", token).StatusCode);
            Assert.DoesNotContain("ENTERPRISEPACK", O365.Data(_api.Send(HttpMethod.Get, "office365/offers", token)).Select(o => (string)o["OfferId"]));
        }
    }
}
