/*
 * Runs a hybrid migration through the office365 routes as a user holding
 * AppConstants.EXCH_HYB_MANAGED_ROLEID in Contoso. An endpoint is created, then a batch with one
 * user mailbox is created, started and completed, and finally the user and the batch are removed.
 * Status moves through Created, Synced and Completed in that order, and completing a batch that
 * was never started is refused. The second test shows which caller and input errors come back as
 * 403 and which as 400.
 */
namespace BRARENEX.Tests.Exchange
{
    using System.Net;
    using System.Net.Http;
    using BRARENEX.Workflow.Apis.ValidationRules;
    using Xunit;

    [Collection("api")]
    public class HybridMigrationTests
    {
        private readonly ApiFixture _api;

        public HybridMigrationTests(ApiFixture api)
        {
            _api = api;
        }

        [Fact]
        public void MigrationEndpointAndBatchAreCreatedStartedCompletedAndRemoved()
        {
            // A plain SignIn token is refused on these routes, as the second test shows, so the
            // test needs a user with the hybrid role in the organisation.
            var token = ExchangeWorld.User(_api, ExchangeWorld.Contoso, AppConstants.EXCH_HYB_MANAGED_ROLEID);
            var org = ExchangeWorld.Contoso;
            var endpoint = ExchangeWorld.Name("onprem");
            Assert.Equal(HttpStatusCode.Created, _api.Send(HttpMethod.Post, "office365/migration-endpoint", token,
                new { OrganizationId = org, EndpointName = endpoint, RemoteServer = "exmbx01.exchange.local", UserName = ExchangeWorld.Administrator, Password = ExchangeWorld.Password }).StatusCode);
            // The endpoint list is checked only as raw text containing the new endpoint name.
            Assert.Contains(endpoint, _api.Send(HttpMethod.Get, "office365/migration-endpoint?OrganizationId=" + org, token).Content.ReadAsStringAsync().Result);

            var alice = ExchangeWorld.UserMailbox();
            var batch = new { OrganizationId = org, Name = ExchangeWorld.Name("batch") };
            Assert.Equal(HttpStatusCode.Created, _api.Send(HttpMethod.Post, "office365/migration-batch", token,
                new { batch.OrganizationId, batch.Name, EndpointName = endpoint, TargetDeliveryDomain = "contoso.mail.example", Users = new[] { alice } }).StatusCode);
            Assert.Equal("Created", (string)ApiFixture.Json(_api.Send(HttpMethod.Get, "office365/migration-batch?OrganizationId=" + org + "&Name=" + batch.Name, token))[0]["Status"]);
            // Completing before starting gives 400; the batch must be started first.
            Assert.Equal(HttpStatusCode.BadRequest, _api.Send(HttpMethod.Put, "office365/migration-batch/complete", token, batch).StatusCode);
            Assert.Equal("Synced", (string)ApiFixture.Json(_api.Send(HttpMethod.Put, "office365/migration-batch/start", token, batch))["Status"]);
            Assert.Equal("Completed", (string)ApiFixture.Json(_api.Send(HttpMethod.Put, "office365/migration-batch/complete", token, batch))["Status"]);
            // Completion moves the user's mailbox location in the tenant to ExchangeOnline.
            Assert.Equal("ExchangeOnline", ExchangeWorld.Tenant.Get(alice).Location);

            Assert.Equal(alice, (string)ApiFixture.Json(_api.Send(HttpMethod.Get, "office365/migration-batch/users?OrganizationId=" + org + "&Name=" + batch.Name, token))[0]["Identity"]);
            // The user is named in the path and the organisation in the body; both deletions
            // answer 204.
            Assert.Equal(HttpStatusCode.NoContent, _api.Send(HttpMethod.Delete, "office365/migration-batch/users/" + alice, token, new { OrganizationId = org }).StatusCode);
            Assert.Equal(HttpStatusCode.NoContent, _api.Send(HttpMethod.Delete, "office365/migration-batch/" + batch.Name, token, batch).StatusCode);
            // Once the batch is deleted, starting it gives 404.
            Assert.Equal(HttpStatusCode.NotFound, _api.Send(HttpMethod.Put, "office365/migration-batch/start", token, batch).StatusCode);
        }

        [Fact]
        public void OnlyTheCallersHybridOrganisationIsServedAndWrongCredentialsAreRefused()
        {
            var endpoint = new { OrganizationId = ExchangeWorld.Contoso, EndpointName = ExchangeWorld.Name("onprem"), RemoteServer = "exmbx01.exchange.local", UserName = ExchangeWorld.Administrator, Password = "wrong" };
            // The plain SignIn token gets 403 for a body that draws 400 from a hybrid-role user
            // below, so the missing role is the refusal that shows here rather than the wrong
            // password.
            Assert.Equal(HttpStatusCode.Forbidden, _api.Send(HttpMethod.Post, "office365/migration-endpoint", _api.SignIn(), endpoint).StatusCode);
            var other = ExchangeWorld.User(_api, ExchangeWorld.Organization(_api), AppConstants.EXCH_HYB_MANAGED_ROLEID);
            // A hybrid-role user of another organisation is refused Contoso's batch users with
            // 403.
            Assert.Equal(HttpStatusCode.Forbidden, _api.Send(HttpMethod.Get, "office365/migration-batch/users?OrganizationId=" + ExchangeWorld.Contoso, other).StatusCode);

            var token = ExchangeWorld.User(_api, ExchangeWorld.Contoso, AppConstants.EXCH_HYB_MANAGED_ROLEID);
            // With the right user, the wrong password on the endpoint gives 400.
            Assert.Equal(HttpStatusCode.BadRequest, _api.Send(HttpMethod.Post, "office365/migration-endpoint", token, endpoint).StatusCode);
        }
    }
}
