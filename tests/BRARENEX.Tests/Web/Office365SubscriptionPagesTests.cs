/*
 * Drives the Office 365 subscription pages through WebSite.Run, as GET requests with a query or
 * POSTs with a form. Each outcome is checked in three places: the action's result, the database
 * rows and the orders held by the contoso customer in PartnerCenter.Instance. Most tests start
 * from a subscription bought through the AddSubscription page by Buy, which maps the partner's
 * order back to its recorded row. The contoso organisation id is read once per test instance and
 * passed in every request.
 */
namespace BRARENEX.Tests.Web
{
    using System;
    using System.Linq;
    using System.Web.Mvc;
    using BRARENEX.Common.Constants;
    using BRARENEX.Tests.Office365;
    using BRARENEX.Web.Common.Enums;
    using BRARENEX.Web.Models.Azure;
    using BRARENEX.Web.Models.Common;
    using BRARENEX.Web.Models.Office365;
    using BRARENEX.Web.Utilities;
    using Stubs.MicrosoftOnline;
    using Xunit;

    /// <summary>
    /// Tests in one xUnit collection share the ApiFixture and never run in parallel. That matters
    /// here because WebSite sets the static ServiceClientBase.ApiBaseUrl and HttpContext.Current on
    /// each use.
    /// </summary>
    [Collection("api")]
    public sealed class Office365SubscriptionPagesTests : IDisposable
    {
        private readonly ApiFixture _api;
        private readonly WebSite _web;
        private readonly int _contoso;

        public Office365SubscriptionPagesTests(ApiFixture api)
        {
            _api = api;
            // xUnit builds a new instance for every test, so each test gets its own listener, port
            // and session, and Dispose releases them.
            _web = new WebSite(api);
            _contoso = api.Db.ExecuteScalar<int>("select organization_id from organizations where system_name = 'contoso'");
        }

        /// <summary>
        /// Looked up again on every read rather than cached, so orders placed earlier in a test are
        /// visible through Subscriptions.
        /// </summary>
        private static PartnerCustomer Tenant => PartnerCenter.Instance.GetCustomer("contoso.onmicrosoft.com");

        [Fact]
        public void SubscriptionsAreListedOfTheTypeChosen()
        {
            var index = (ViewResult)_web.Run("Index", "organizationId=" + _contoso + "&organizationName=Contoso");
            Assert.Equal("_ListLayout", index.MasterName);
            Assert.Equal(_contoso, ((Office365SubscriptionSearchModel)index.Model).OrganizationId);

            // An ExtraData key the list does not know about still lists the tenant's
            // subscriptions. The expected item is partner subscription 1 with plan
            // O365_BUSINESS_PREMIUM, recorded under orders reference "1".
            var list = (PartialViewResult)_web.Run("ListSubscriptions", "OrganizationId=" + _contoso + "&ExtraData[other]=x");
            Assert.Equal("_ListSubscriptions", list.ViewName);
            Assert.Contains(((Office365SubscriptionsListResultModel)list.Model).Items, s => s.OrdersReferenceId == "1" && s.PlanId == "O365_BUSINESS_PREMIUM" && Tenant.Subscriptions.Any(p => p.SubscriptionId == 1 && p.PlanId == s.PlanId));
            // Filtering by subscriptionType OnlineDesktopType must leave the contoso list empty.
            var desktop = (PartialViewResult)_web.Run("ListSubscriptions", "OrganizationId=" + _contoso + "&ExtraData[subscriptionType]=OnlineDesktopType");
            Assert.Empty(((Office365SubscriptionsListResultModel)desktop.Model).Items);
        }

        [Fact]
        public void ASubscriptionIsBoughtOrTriedAtThePartnerAndRecorded()
        {
            var form = (ViewResult)_web.Run("AddSubscription", "organizationId=" + _contoso);
            Assert.Equal("_DetailLayout", form.MasterName);
            Assert.False(((SubscriptionsModel)form.Model).IsTrial);

            // Buy has already checked the partner order; here the recorded row must hold the offer
            // with quantity 1 and activation_status 0.
            var id = Buy("O365_BUSINESS_ESSENTIALS");
            Assert.Equal("O365_BUSINESS_ESSENTIALS", _api.Db.ExecuteScalar<string>("select offer_id from o365_subscriptions where o365_subscription_id = @id and quantity = 1 " +
                "and activation_status = 0", new { id }));
            // The queued purchase job carries the tenant's default domain, read from the latest
            // job of that kind for the organisation.
            Assert.Equal("contoso.onmicrosoft.com", (string)O365.LastJob(_api, "AddOrPurchaseO365SubscriptionLicense", _contoso)["DefaultDomainName"]);
            // A trial purchase goes through the same page with IsTrial=True, and Buy checks that
            // the partner order is flagged as a trial.
            Buy("ENTERPRISEPACK", true);
        }

        [Fact]
        public void ASubscriptionsLicenceMailsAreEdited()
        {
            var id = Buy("O365_BUSINESS_ESSENTIALS");
            var form = (ViewResult)_web.Run("EditSubscription", "subscriptionId=" + id + "&organizationId=" + _contoso);
            // A freshly bought subscription shows as PendingActivation on the edit form, matching
            // activation_status 0 in the database.
            Assert.Equal(Office365SubscriptionStatus.PendingActivation, ((SubscriptionModel)form.Model).Status);

            Ok(_web.Run("EditSubscription", "", "Id=" + id + "&LicenseMails=it%40contoso.example"));
            Assert.Equal("it@contoso.example", _api.Db.ExecuteScalar<string>("select license_mails from o365_subscriptions where o365_subscription_id = @id", new { id }));
        }

        [Fact]
        public void ASubscriptionIsSuspendedAndResumed()
        {
            var id = Buy("O365_BUSINESS_ESSENTIALS");
            // A GET finds no action that takes it, so Run returns null and the status stays 0.
            Assert.Null(_web.Run("ChangeActivationStatus", "subscriptionId=" + id + "&activate=false"));
            Assert.Equal(0, _api.Db.ExecuteScalar<int>("select activation_status from o365_subscriptions where o365_subscription_id = @id", new { id }));
            // Suspending by POST moves activation_status from 0 to 2.
            Ok(_web.Run("ChangeActivationStatus", "", "subscriptionId=" + id + "&activate=false"));
            Assert.Equal(2, _api.Db.ExecuteScalar<int>("select activation_status from o365_subscriptions where o365_subscription_id = @id", new { id }));
            // Resuming does not set the status directly. Instead, the test expects a
            // ReActivateSubscriptionLicense job that carries the subscription's id.
            Ok(_web.Run("ChangeActivationStatus", "", "subscriptionId=" + id + "&activate=true"));
            Assert.Equal(id, (int)O365.LastJob(_api, "ReActivateSubscriptionLicense", _contoso)["O365SubscriptionId"]);
        }

        [Fact]
        public void AddOnsAreBoughtAtThePartnerRecordedAndListed()
        {
            var id = Buy("ENTERPRISEPACK");
            // For an ENTERPRISEPACK subscription, the add-on page is expected to offer
            // EXCHANGE_ARCHIVE_ADDON with a starting quantity of 10.
            var page = (Office365AddOnOfferOrdersModel)((ViewResult)_web.Run("PurchaseAddOns", "organizationId=" + _contoso + "&subscriptionId=" + id)).Model;
            Assert.Equal(10, page.Quantity);
            Assert.Contains(page.Subscriptions, p => p.PlanId == "EXCHANGE_ARCHIVE_ADDON");

            // Form field names follow MVC's indexed binding: Subscriptions[0].PlanId fills the
            // first element of the model's Subscriptions list.
            Ok(_web.Run("PurchaseAddOns", "organizationId=" + _contoso + "&subscriptionId=" + id, "Subscriptions[0].PlanId=EXCHANGE_ARCHIVE_ADDON&Quantity=3"));
            // The newest partner order must be the add-on, with 3 units, under the subscription
            // bought above.
            Assert.True(Tenant.Subscriptions.Last().ParentSubscriptionId == id && Tenant.Subscriptions.Last().Quantity == 3);
            Assert.Equal("_ListLayout", ((ViewResult)_web.Run("GetSubscribedAddOns", "subscriptionId=" + id + "&organizationId=" + _contoso)).MasterName);
            // Single() fails unless exactly one add-on is listed, so it also proves the purchase
            // was recorded only once.
            var addOn = ((Office365SubscriptionsListResultModel)((PartialViewResult)_web.Run("ListAddOns", "OrganizationId=" + _contoso + "&subscriptionId=" + id)).Model).Items.Single();
            Assert.True(addOn.OfferName == "Exchange Online Archiving" && addOn.Quantity == 3);
        }

        [Fact]
        public void ASubscriptionIsUpgradedAtItsOrganisationsTenantAndRecorded()
        {
            var id = Buy("O365_BUSINESS_ESSENTIALS");
            // A second organisation is added after the purchase, so the upgrade has to be found
            // from the subscription's own organisation and not from the newest one.
            O365.AddOrganization(_api, _api.SignIn(), "weblater");
            var upgrades = (Office365SubscriptionsUpgradeModel)((ViewResult)_web.Run("GetSubscriptionAvailableUpgrades", "subscriptionId=" + id)).Model;
            Assert.Equal("O365_BUSINESS_PREMIUM", upgrades.Upgrades.Single().PlanId);

            // UpgradeSubscription answers with JSON rather than a view, and its Data is the
            // upgrade result model.
            var upgraded = (SubscriptionUpgradeResultModel)((JsonResult)_web.Run("UpgradeSubscription", "", "subscriptionId=" + id)).Data;
            Assert.True(upgraded.Success);
            Assert.Equal(Office365SubscriptionUpgradeType.Office, upgraded.UpgradedOffer);
            // Dapper maps the two selected columns onto the value tuple in order, so the recorded
            // offer and its unit price of 11.90 are compared together.
            Assert.Equal(("O365_BUSINESS_PREMIUM", 11.90m), _api.Db.QueryFirstOrDefault<(string, decimal)>("select offer_id, unit_price from o365_subscriptions where o365_subscription_id = @id", new { id }));
        }

        [Fact]
        public void AMissingQuantityOrAnInvalidFormIsShownAgainAndNothingIsBought()
        {
            var id = Buy("ENTERPRISEPACK");
            // The partner's order count before the failing attempts; it must be unchanged at the
            // end.
            var orders = Tenant.Subscriptions.Count;
            // Quantity=0 re-renders the _POOrder partial with a QuantityIsRequired error on
            // Quantity and the add-on offers still listed, instead of buying.
            var noQuantity = (PartialViewResult)_web.Run("PurchaseAddOns", "organizationId=" + _contoso + "&subscriptionId=" + id, "Subscriptions[0].PlanId=EXCHANGE_ARCHIVE_ADDON&Quantity=0");
            Assert.Equal("_POOrder", noQuantity.ViewName);
            Assert.Equal(Bag.Messages.QuantityIsRequired, noQuantity.ViewData.ModelState["Quantity"].Errors.Single().ErrorMessage);
            Assert.Contains(((Office365AddOnOfferOrdersModel)noQuantity.Model).Subscriptions, p => p.OfferName == "Exchange Online Archiving");

            // StartDate=soon cannot bind to a date, so the form comes back as _AddSubscriptionForm
            // and nothing reaches the partner.
            var invalid = (PartialViewResult)_web.Run("AddSubscription", "", "Office365OrganizationId=" + _contoso + "&PlanId=ENTERPRISEPACK&StartDate=soon");
            Assert.Equal("_AddSubscriptionForm", invalid.ViewName);
            Assert.Equal(orders, Tenant.Subscriptions.Count);
        }

        [Fact]
        public void APurchaseThePartnerRefusesIsNotRecorded()
        {
            var id = Buy("ENTERPRISEPACK");
            // The row count before three refused orders: an unknown plan, an unknown add-on and a
            // negative add-on quantity.
            var subscriptions = _api.Db.ExecuteScalar<int>("select count(*) from o365_subscriptions");
            Assert.Equal("_AddSubscriptionForm", ((PartialViewResult)_web.Run("AddSubscription", "", "Office365OrganizationId=" + _contoso + "&PlanId=NO_SUCH_PLAN")).ViewName);
            Assert.Equal("_POOrder", ((PartialViewResult)_web.Run("PurchaseAddOns", "organizationId=" + _contoso + "&subscriptionId=" + id, "Subscriptions[0].PlanId=NO_SUCH_PLAN&Quantity=2")).ViewName);
            Assert.Equal("_POOrder", ((PartialViewResult)_web.Run("PurchaseAddOns", "organizationId=" + _contoso + "&subscriptionId=" + id, "Subscriptions[0].PlanId=EXCHANGE_ARCHIVE_ADDON&Quantity=-2")).ViewName);
            // Nothing was recorded: no new subscription row and no add-on rows for the
            // subscription.
            Assert.Equal(subscriptions, _api.Db.ExecuteScalar<int>("select count(*) from o365_subscriptions"));
            Assert.Equal(0, _api.Db.ExecuteScalar<int>("select count(*) from o365_subscription_addons where o365_subscription_id = @id", new { id }));
        }

        public void Dispose()
        {
            _web.Dispose();
        }

        /// <summary>
        /// Both casts throw if the action returned a view, so any non-JSON answer fails the calling
        /// test as well as a JSON status other than Ok.
        /// </summary>
        private static void Ok(ActionResult result)
        {
            Assert.Equal(SubmitStatues.Ok, ((JsonResultModel)((JsonResult)result).Data).Status);
        }

        /// <summary>
        /// Buys (or tries) the plan for Contoso through the page: the id of the subscription recorded with the partner's order id.
        /// </summary>
        private int Buy(string planId, bool isTrial = false)
        {
            // The trailing bool formats as True or False, which MVC binds to IsTrial.
            Ok(_web.Run("AddSubscription", "", "Office365OrganizationId=" + _contoso + "&PlanId=" + planId + "&StartDate=2024-01-01&EndDate=2030-01-01&IsTrial=" + isTrial));
            // The partner's newest order is taken to be the one just placed; tests in the
            // collection run one at a time, so no other order can come between.
            var order = Tenant.Subscriptions.Last();
            Assert.True(order.PlanId == planId && order.IsTrial == isTrial);
            // The partner's numeric SubscriptionId is stored as text in subscription_id, so it is
            // converted before the lookup.
            return _api.Db.ExecuteScalar<int>("select o365_subscription_id from o365_subscriptions where subscription_id = @id", new { id = order.SubscriptionId.ToString() });
        }
    }
}
