/*
 * Calls the service routes that run batch jobs, then checks their effect in the database and in
 * the fixture's mail pickup. Each test seeds its own rows first, signs in, fires the PUT route and
 * reads the rows back.
 */
namespace BRARENEX.Tests.Services
{
    using System.Net;
    using System.Net.Http;
    using Xunit;

    [Collection("api")]
    public class ServicesTests
    {
        private readonly ApiFixture _api;

        public ServicesTests(ApiFixture api)
        {
            _api = api;
        }

        [Fact]
        public void DisableUsersDisablesTheClientsLeftInNoOrganisation()
        {
            // created_date is set the given number of days in the past: 60 for the stale client
            // and 1 for the recent one.
            const string Insert = "insert into users (user_name, password_hash, role_id, created_date) values (@name, 'x', 4, now() - make_interval(days => @days)) returning user_id";
            var stale = _api.Db.ExecuteScalar<int>(Insert, new { name = "stale-client", days = 60 });
            var recent = _api.Db.ExecuteScalar<int>(Insert, new { name = "recent-client", days = 1 });

            var response = _api.Send(HttpMethod.Put, "services/disableusers", _api.SignIn());
            Assert.Equal(HttpStatusCode.OK, response.StatusCode);
            // Other stale users in the shared database may also be processed, so only a lower
            // bound is checked.
            Assert.True((int)ApiFixture.Json(response)["Processed"] >= 1);
            // The stale client moves to status 2, while the recent client and admin stay at 1.
            Assert.Equal(2, _api.Db.ExecuteScalar<int>("select status_id from users where user_id = @stale", new { stale }));
            Assert.Equal(1, _api.Db.ExecuteScalar<int>("select status_id from users where user_id = @recent", new { recent }));
            Assert.Equal(1, _api.Db.ExecuteScalar<int>("select status_id from users where user_name = 'admin'"));
        }

        [Fact]
        public void DiskUsageRunsAnswer200()
        {
            var token = _api.SignIn();
            Assert.Equal(HttpStatusCode.OK, _api.Send(HttpMethod.Put, "services/disk-usage", token).StatusCode);
            Assert.Equal(HttpStatusCode.OK, _api.Send(HttpMethod.Put, "services/disk-over-usage", token).StatusCode);
            // The same route without a token answers 401.
            Assert.Equal(HttpStatusCode.Unauthorized, _api.Send(HttpMethod.Put, "services/disk-usage").StatusCode);
        }

        [Fact]
        public void QueuedMailsAreSentToThePickupFolderOnce()
        {
            // A row with status 'Failed' is still picked up by the send run.
            _api.Db.Execute("insert into email_queue (mail_to, subject, body, status, created_date) values ('queued@example.test', 'Queued notice', 'Hello from the queue', 'Failed', now())");
            var token = _api.SignIn();
            Assert.Equal(HttpStatusCode.OK, _api.Send(HttpMethod.Put, "services/send-emails", token).StatusCode);
            Assert.Contains("Queued notice", _api.LastMailTo("queued@example.test"));
            Assert.Equal("Success", _api.Db.ExecuteScalar<string>("select status from email_queue where mail_to = 'queued@example.test'"));
            // A second run finds nothing left to send, so no mail goes out twice.
            Assert.Equal(0, (int)ApiFixture.Json(_api.Send(HttpMethod.Put, "services/send-emails", token))["Processed"]);
        }
    }
}
