/*
 * Drives the customer-settings routes over HTTP through the ApiFixture shared by the "api"
 * collection, and checks results in the responses and directly in the servers table through
 * _api.Db. The number after customer-settings is a user id on the byuser and load-balancer routes
 * but a server id on the byserver route. Every request carries the admin's token from SignIn, and
 * the caller's user id reads back as 1.
 */
namespace BRARENEX.Tests.Api
{
    using System.Net;
    using System.Net.Http;
    using Xunit;

    /// <summary>
    /// Classes in the "api" collection share one ApiFixture and, as xUnit runs a collection, never
    /// run in parallel with each other.
    /// </summary>
    [Collection("api")]
    public class CustomerSettingsTests
    {
        private readonly ApiFixture _api;

        public CustomerSettingsTests(ApiFixture api)
        {
            _api = api;
        }

        [Fact]
        public void DedicatedServerByUserGivesTheUserAnUnassignedServer()
        {
            var token = _api.SignIn();
            // A POST with an empty body; the Reference in the response is the id of the server
            // that was picked.
            var saved = ApiFixture.Json(_api.Send(HttpMethod.Post, "customer-settings/41/dedicated-server/byuser", token, new { }));
            var serverId = (int)saved["Reference"];
            // The choice shows in the database: the picked server's user_id becomes 41.
            Assert.Equal(41, _api.Db.ExecuteScalar<int>("select user_id from servers where server_id = @serverId", new { serverId }));

            var read = _api.Send(HttpMethod.Get, "customer-settings/41/dedicated-server/byuser", token);
            Assert.Equal(serverId, (int)ApiFixture.Json(read)["Reference"]);
            // User 42 was never given a server, so the read answers 404.
            Assert.Equal(HttpStatusCode.NotFound, _api.Send(HttpMethod.Get, "customer-settings/42/dedicated-server/byuser", token).StatusCode);
        }

        [Fact]
        public void DedicatedServerByServerIsReadOnlyWhenTheServerIsTheCallers()
        {
            var token = _api.SignIn();
            // A new server with no user_id, free to be chosen.
            var serverId = _api.Db.ExecuteScalar<int>("insert into servers (server_name, platform_id) values ('byserver-01', 1) returning server_id");
            Assert.Equal(HttpStatusCode.OK, _api.Send(HttpMethod.Post, "customer-settings/" + serverId + "/dedicated-server/byserver", token, new { }).StatusCode);
            var read = _api.Send(HttpMethod.Get, "customer-settings/" + serverId + "/dedicated-server/byserver", token);
            Assert.Equal(HttpStatusCode.OK, read.StatusCode);
            // UserId 1 is the signed-in caller's, so the free server was given to the caller.
            Assert.Equal(1, (int)ApiFixture.Json(read)["UserId"]);

            var takenId = _api.Db.ExecuteScalar<int>("insert into servers (server_name, platform_id, user_id) values ('byserver-02', 1, 77) returning server_id");
            // A POST for a server that user 77 already holds still answers OK, but the read below
            // shows that it was not given to the caller.
            Assert.Equal(HttpStatusCode.OK, _api.Send(HttpMethod.Post, "customer-settings/" + takenId + "/dedicated-server/byserver", token, new { }).StatusCode);
            Assert.Equal(HttpStatusCode.NotFound, _api.Send(HttpMethod.Get, "customer-settings/" + takenId + "/dedicated-server/byserver", token).StatusCode);
            // After the byserver POST for the taken server, the earlier choice no longer reads
            // back either.
            Assert.Equal(HttpStatusCode.NotFound, _api.Send(HttpMethod.Get, "customer-settings/" + serverId + "/dedicated-server/byserver", token).StatusCode);
        }

        [Fact]
        public void LoadBalancerSettingIsSavedAndRead()
        {
            var token = _api.SignIn();
            Assert.Equal(HttpStatusCode.OK, _api.Send(HttpMethod.Post, "customer-settings/43/load-balancer-settings", token, new { }).StatusCode);
            // The setting reads back under the user id taken from the route.
            Assert.Equal(43, (int)ApiFixture.Json(_api.Send(HttpMethod.Get, "customer-settings/43/load-balancer-settings", token))["UserId"]);
            Assert.Equal(HttpStatusCode.NotFound, _api.Send(HttpMethod.Get, "customer-settings/44/load-balancer-settings", token).StatusCode);
        }
    }
}
