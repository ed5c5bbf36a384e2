/*
 * Checks that the Office 365 routes refuse what they should. The first test inserts two users with
 * role ids 4 and 5 and records which routes each may call (OK) and which are refused (Forbidden).
 * The second test sends malformed licence, subscription and update requests as the default
 * signed-in user and expects BadRequest, with the given messages where they are asserted. Both
 * tests work on the seeded organisation named contoso. The second test also checks that no refused
 * call queued a background job or wrote licence mails.
 */
namespace BRARENEX.Tests.Office365
{
    using System.Net;
    using System.Net.Http;
    using BRARENEX.Workflow.Apis.Transactions;
    using Xunit;

    [Collection("api")]
    public class Office365RulesTests
    {
        /// <summary>
        /// Injected by xUnit as the fixture of the api collection, so one instance is shared by
        /// every test class in that collection.
        /// </summary>
        private readonly ApiFixture _api;

        public Office365RulesTests(ApiFixture api)
        {
            _api = api;
        }

        [Fact]
        public void ARoleMayOnlyDoWhatItsPermissionsAllow()
        {
            var organizationId = _api.Db.ExecuteScalar<int>("select organization_id from organizations where system_name = 'contoso'");
            // Both users get the hash of Secret#1 from TokenTransaction.HashPassword, so SignIn
            // with that password can succeed for either; owner_id 1 puts them under owner 1.
            _api.Db.Execute("insert into users (user_name, password_hash, role_id, owner_id) values ('o365customer', @hash, 4, 1), ('o365collaborator', @hash, 5, 1)",
                new { hash = TokenTransaction.HashPassword("Secret#1") });
            var customer = _api.SignIn("o365customer", "Secret#1");
            // The customer may read organisation settings and subscriptions, but creating,
            // deleting or changing an organisation is refused.
            Assert.Equal(HttpStatusCode.Forbidden, _api.Send(HttpMethod.Post, "office365/organizations", customer, new { SystemName = "notallowed" }).StatusCode);
            Assert.Equal(HttpStatusCode.Forbidden, _api.Send(HttpMethod.Delete, "office365/organizations/" + organizationId, customer).StatusCode);
            Assert.Equal(HttpStatusCode.Forbidden, _api.Send(HttpMethod.Put, "office365/organizations/" + organizationId + "/skype-privacy", customer, new { EnablePrivacyMode = true }).StatusCode);
            Assert.Equal(HttpStatusCode.OK, _api.Send(HttpMethod.Get, "office365/organizations/" + organizationId + "/skype-privacy", customer).StatusCode);
            Assert.Equal(HttpStatusCode.OK, _api.Send(HttpMethod.Get, "office365/" + organizationId + "/subscriptions?SubscriptionType=O365Type", customer).StatusCode);

            var collaborator = _api.SignIn("o365collaborator", "Secret#1");
            // The collaborator is refused even listing the organisation's users and changing
            // notification settings.
            Assert.Equal(HttpStatusCode.Forbidden, _api.Send(HttpMethod.Get, "office365/" + organizationId + "/users?StartNumber=0", collaborator).StatusCode);
            Assert.Equal(HttpStatusCode.Forbidden, _api.Send(HttpMethod.Put, "office365/o365-noti-settings", collaborator, new { }).StatusCode);
        }

        [Fact]
        public void LicencesQuantitiesAndSubscriptionIdsAreRefused()
        {
            var token = _api.SignIn();
            var organizationId = _api.Db.ExecuteScalar<int>("select organization_id from organizations where system_name = 'contoso'");
            var subscriptionId = _api.Db.ExecuteScalar<int>("select o365_subscription_id from o365_subscriptions where organization_id = @organizationId", new { organizationId });
            var userId = _api.Db.ExecuteScalar<int>("select o365_user_id from o365_users where organization_id = @organizationId", new { organizationId });
            var licenses = "office365/" + organizationId + "/users/" + userId + "/licenses";
            // Job count taken before any bad request; the count is compared again at the end to
            // show that no refusal queued work.
            var jobs = _api.Db.ExecuteScalar<int>("select count(*) from background_jobs");

            // An empty AssignedLicense list is refused with a message. The delete sends licences
            // under AssignedLicense rather than DeActivatedLicense, which the users test uses for
            // removal, and it is refused too.
            var noLicence = _api.Send(HttpMethod.Put, licenses, token, new { AssignedLicense = new string[0] });
            Assert.Equal(HttpStatusCode.BadRequest, noLicence.StatusCode);
            Assert.Equal("A licence to assign is required.", (string)ApiFixture.Json(noLicence)["Message"]);
            Assert.Equal(HttpStatusCode.BadRequest, _api.Send(HttpMethod.Delete, licenses, token, new { AssignedLicense = new[] { "ENTERPRISEPACK" } }).StatusCode);

            var subscriptions = "office365/" + organizationId + "/subscriptions";
            // Quantity 0 is refused with a message that names the SubscriptionOfferBuildNo, B7
            // here; an empty Subscriptions array is refused as well.
            var noQuantity = _api.Send(HttpMethod.Post, subscriptions, token, new
            {
                Subscriptions = new[] { new { CustomerDetailId = organizationId, SubscriptionType = 1, OfferId = "ENTERPRISEPACK", Quantity = 0, SubscriptionOfferBuildNo = "B7" } }
            });
            Assert.Equal(HttpStatusCode.BadRequest, noQuantity.StatusCode);
            Assert.Equal("Error: Need Quantity for Build #: B7", (string)ApiFixture.Json(noQuantity)["Message"]);
            Assert.Equal(HttpStatusCode.BadRequest, _api.Send(HttpMethod.Post, subscriptions, token, new { Subscriptions = new object[0] }).StatusCode);

            // The body's O365SubscriptionId is subscriptionId + 1, not the route id, so the update
            // is refused and license_mails stays null.
            Assert.Equal(HttpStatusCode.BadRequest, _api.Send(HttpMethod.Put, "office365/subscriptions/" + subscriptionId, token,
                new { O365SubscriptionId = subscriptionId + 1, LicenseMails = "x@contoso.example" }).StatusCode);
            Assert.Equal(jobs, _api.Db.ExecuteScalar<int>("select count(*) from background_jobs"));
            Assert.Null(_api.Db.ExecuteScalar<string>("select license_mails from o365_subscriptions where o365_subscription_id = @subscriptionId", new { subscriptionId }));
        }
    }
}
