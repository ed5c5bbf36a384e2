/*
 * Reads Azure details through server roles, whose stored credentials the API signs in with, and
 * checks how failures map to HTTP statuses. Role 20 answers every read. An unknown role or an
 * unknown detail action gives 404, and role 22, given a wrong client secret here, gives 401.
 */
namespace BRARENEX.Tests.Office365
{
    using System.Linq;
    using System.Net;
    using System.Net.Http;
    using Xunit;

    [Collection("api")]
    public class MicrosoftAzureTests
    {
        private readonly ApiFixture _api;

        public MicrosoftAzureTests(ApiFixture api)
        {
            _api = api;
        }

        [Fact]
        public void AzureDetailsTemplatesRegionsAndSpendingsAreReadWithTheServerRolesCredential()
        {
            var token = _api.SignIn();
            Assert.Equal("Panel hosting", (string)ApiFixture.Json(_api.Send(HttpMethod.Post, "msazure/details", token, new { ServerRoleId = 20, Action = "Subscription" }))["DisplayName"]);
            var templates = ApiFixture.Json(_api.Send(HttpMethod.Post, "msazure/20/ostemplate/details", token, new { Action = "Images", Region = "eastus" }));
            Assert.Equal("UbuntuServer", (string)templates.Single()["Offer"]);
            Assert.Contains(ApiFixture.Json(_api.Send(HttpMethod.Get, "msazure/regions", token)), r => (string)r["Name"] == "australiaeast");
            // Role 20 has exactly two spendings.
            Assert.Equal(2, ApiFixture.Json(_api.Send(HttpMethod.Get, "msazure/20/spendings", token)).Count());
        }

        [Fact]
        public void AnUnknownRoleOrDetailIsAnsweredWithItsErrorStatus()
        {
            var token = _api.SignIn();
            var unknownRole = _api.Send(HttpMethod.Get, "msazure/99/spendings", token);
            Assert.Equal(HttpStatusCode.NotFound, unknownRole.StatusCode);
            // The 404 message names the role id that wasn't found.
            Assert.Contains("99", (string)ApiFixture.Json(unknownRole)["Message"]);
            Assert.Equal(HttpStatusCode.NotFound, _api.Send(HttpMethod.Post, "msazure/details", token, new { ServerRoleId = 20, Action = "NoSuchDetail" }).StatusCode);
            // These settings rows stay in the shared database. Role 22 then holds a client id with
            // a client secret the credential check rejects.
            _api.Db.Execute("insert into server_role_settings (server_role_id, setting_name, setting_value) values (22, 'ClientId', 'panel-azure-app'), (22, 'ClientSecret', 'wrong')");
            Assert.Equal(HttpStatusCode.Unauthorized, _api.Send(HttpMethod.Get, "msazure/22/spendings", token).StatusCode);
        }
    }
}
