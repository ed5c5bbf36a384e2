/*
 * Checks the Exchange server endpoints in two ways: live topology reads that post connection
 * settings on each call, and lookups through a server role stored in the database. The first test
 * shows that data comes back only when the right administrator password is sent for the known
 * server name. The second test inserts a role with two server rows directly by SQL. It then reads
 * the servers, the mailbox and client access machines and the role's settings through the role id.
 */
namespace BRARENEX.Tests.Exchange
{
    using System.Linq;
    using System.Net;
    using System.Net.Http;
    using BRARENEX.Workflow.Apis;
    using BRARENEX.Workflow.Apis.Helpers;
    using Xunit;

    [Collection("api")]
    public class ExchangeServerTests
    {
        private readonly ApiFixture _api;

        public ExchangeServerTests(ApiFixture api)
        {
            _api = api;
        }

        [Fact]
        public void TopologyIsReadWithTheAdministratorsCredentialsOnly()
        {
            var token = _api.SignIn();
            var settings = new { ServerName = "exmbx01.exchange.local", UserName = ExchangeWorld.Administrator, Password = ExchangeWorld.Password };
            var servers = ApiFixture.Json(_api.Send(HttpMethod.Post, "exchange-server/connect", token, settings))["Data"];
            // Assert.Equal compares sequences in order, so the mailbox server must be listed
            // before the client access server.
            Assert.Equal(new[] { "EXMBX01", "EXCAS01" }, servers.Select(s => (string)s["PriorServerName"]));
            // A wrong password and an unknown server name both give 412 PreconditionFailed.
            Assert.Equal(HttpStatusCode.PreconditionFailed, _api.Send(HttpMethod.Post, "exchange-server/connect", token, new { settings.ServerName, settings.UserName, Password = "wrong" }).StatusCode);
            Assert.Equal(HttpStatusCode.PreconditionFailed, _api.Send(HttpMethod.Post, "exchange-server/connect", token, new { ServerName = "elsewhere", settings.UserName, settings.Password }).StatusCode);

            Assert.Equal("DC01", (string)ApiFixture.Json(_api.Send(HttpMethod.Post, "exchange-server/domaincontrollers", token, settings))["Data"][0]["PriorServerName"]);
            // servers and public-folder-servers return a bare array, unlike connect and
            // domaincontrollers, whose entries sit under Data.
            Assert.Equal(2, ApiFixture.Json(_api.Send(HttpMethod.Post, "exchange-server/servers", token, settings)).Count());
            Assert.Equal("EXMBX01", (string)ApiFixture.Json(_api.Send(HttpMethod.Post, "exchange-server/public-folder-servers", token, settings))[0]["PriorServerName"]);
        }

        [Fact]
        public void StoredServersOfARoleArePickedByRole()
        {
            var token = _api.SignIn();
            // One statement inserts the role with its password encrypted to Base64 by
            // ProvisioningEncryption. It then cross joins the returned row with a two-row VALUES
            // list to add one mailbox server and one client access server; for role id 7 the names
            // are stored-mbx-7 and stored-cas-7. ExecuteScalar yields the role id, which both
            // returned rows carry.
            var role = _api.Db.ExecuteScalar<int>(
                "with r as (insert into exchange_server_roles (organization_id, server_name, user_name, password, prior_server_name, mailbox_database) " +
                "values (1001, 'exmbx01.exchange.local', @user, @password, 'EXMBX01', 'MDB02') returning server_role_id) " +
                "insert into servers (server_name, actual_server_name, platform_id, server_flags, exchange_server_role_id, prior_server_name) " +
                "select n || server_role_id, n || server_role_id, 1, f, server_role_id, p from r, (values ('stored-mbx-', @mailbox, 'EXMBX01'), ('stored-cas-', @cas, 'EXCAS01')) as s (n, f, p) " +
                "returning exchange_server_role_id",
                new
                {
                    user = ExchangeWorld.Administrator, mailbox = (int)ServerRole.Mailbox, cas = (int)ServerRole.ClientAccess,
                    password = ProvisioningEncryption.EncryptStringToBase64String(ExchangeWorld.Password, ProvisioningEncryption.PasswordSharedKey)
                });
            var stored = ApiFixture.Json(_api.Send(HttpMethod.Get, "exchange-server/" + role + "/servers", token));
            // The two stored servers come back in insertion order, mailbox first.
            Assert.Equal(new[] { "stored-mbx-" + role, "stored-cas-" + role }, stored.Select(s => (string)s["ActualServerName"]));

            // ActualServerName here is the full host name, not a stored-... value, so these reads
            // don't return the server rows inserted above.
            Assert.Equal("exmbx01.exchange.local", (string)ApiFixture.Json(_api.Send(HttpMethod.Get, "exchange-server/" + role + "/mbx-servers", token))["ActualServerName"]);
            Assert.Equal("excas01.exchange.local", (string)ApiFixture.Json(_api.Send(HttpMethod.Get, "exchange-server/" + role + "/cas-servers", token))["ActualServerName"]);
            // server-settings returns the role's own mailbox database, MDB02 as inserted.
            Assert.Equal("MDB02", (string)ApiFixture.Json(_api.Send(HttpMethod.Get, "exchange-server/" + role + "/server-settings", token))["MailboxDatabase"]);
        }
    }
}
