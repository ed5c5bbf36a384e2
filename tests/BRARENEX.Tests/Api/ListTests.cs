/*
 * Reads the fixed user-role and platform lists over HTTP and checks their exact contents and
 * order.
 */
namespace BRARENEX.Tests.Api
{
    using System.Linq;
    using System.Net;
    using System.Net.Http;
    using Xunit;

    [Collection("api")]
    public class ListTests
    {
        private readonly ApiFixture _api;

        public ListTests(ApiFixture api)
        {
            _api = api;
        }

        [Fact]
        public void ListsUserRolesAllAndByFlag()
        {
            var token = _api.SignIn();
            var all = ApiFixture.Json(_api.Send(HttpMethod.Get, "user-roles", token));
            // Nine roles in all; the client flag selects seven of them, and the assertion below
            // also fixes their order.
            Assert.Equal(9, all.Count());
            var clients = ApiFixture.Json(_api.Send(HttpMethod.Get, "user-roles/client", token));
            Assert.Equal(new[] { "Reseller", "Customer", "Collaborator", "FreeMarkOne", "ClientFeaturesManagement", "ClientFinance", "ExchangeHybridManaged" }, clients.Select(r => (string)r["RoleName"]));
        }

        [Fact]
        public void ListsPlatforms()
        {
            var response = _api.Send(HttpMethod.Get, "platforms", _api.SignIn());
            Assert.Equal(HttpStatusCode.OK, response.StatusCode);
            // Order matters: Windows must come before Linux.
            Assert.Equal(new[] { "Windows", "Linux" }, ApiFixture.Json(response).Select(p => (string)p["PlatformName"]));
        }
    }
}
