/*
 * Drives marketplace installs, listing, updates, uninstalls and product sync end to end through
 * the API and its database. An install needs a site with an auto-join token in its web.config.
 * `WebConfig` writes that file, `Install` posts the job, and `Complete` marks the job done in
 * place of the provisioning agent. `InstallInNewSite` chains these steps and returns the sign-up
 * id, which the later asserts read back from `auto_signups`. `Install`, `WebConfig` and `Complete`
 * are internal so the rule tests can reuse them.
 */
namespace BRARENEX.Tests.Marketplace
{
    using System;
    using System.IO;
    using System.Linq;
    using System.Net;
    using System.Net.Http;
    using BRARENEX.Common.Helpers;
    using BRARENEX.Tests.Websites;
    using CloudManager;
    using Dapper;
    using LicenseServer;
    using Newtonsoft.Json.Linq;
    using Xunit;

    /// <summary>
    /// The marketplace jobs through the pipeline: install an application in a site of web-01 (whose web.config holds the
    /// auto-join token), list and show it, update it, uninstall it with its databases, and the product sync with the key
    /// server, which refuses.
    /// </summary>
    [Collection("api")]
    public class MarketplaceTests
    {
        private readonly ApiFixture _api;
        private readonly string _token;

        public MarketplaceTests(ApiFixture api)
        {
            _api = api;
            _token = api.SignIn();
            // The allowed-server list must match the local server, or every install here would be
            // refused as not available for the server.
            ConfigHelper.Settings["AllowedMarketplaceConfiguration"] = "10.0.0.*, localhost";
            // A value the API reads as `AvailableTokenValue`; it is set before every test of this
            // class.
            ConfigHelper.Settings["AvailableTokenValue"] = "-mp";
        }

        /// <summary>
        /// Installs an application (WordPress in a site of web-01 unless the body says otherwise); the answer.
        /// </summary>
        internal static HttpResponseMessage Install(ApiFixture api, string token, object body)
        {
            // Sends website type 1 and web-01's server id by default. `Merge` copies the caller's
            // properties over these, so a body carrying `WebsiteType` or `ServerId` replaces the
            // default.
            var signup = JObject.FromObject(new { WebsiteType = 1, ServerId = api.Db.ExecuteScalar<int>("select server_id from servers where server_name = 'web-01'") });
            signup.Merge(JObject.FromObject(body));
            return api.Send(HttpMethod.Post, "marketplace", token, signup);
        }

        /// <summary>
        /// Writes the site's web.config on web-01's application server.
        /// </summary>
        internal static void WebConfig(string site, string content)
        {
            // Builds the site folder under the test output directory, in the path the API reads
            // web-01's sites from. `CreateDirectory` does nothing if the folder already exists.
            var folder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "App_Data", "AppServer", "inetpub", "sites", site);
            Directory.CreateDirectory(folder);
            File.WriteAllText(Path.Combine(folder, "web.config"), content);
        }

        /// <summary>
        /// Marks the sign-up's jobs done, as the provisioning agent would.
        /// </summary>
        internal static void Complete(ApiFixture api, int autoSignupId)
        {
            // Sets status 1 on every job of the sign-up at once. The rule tests count on this,
            // since a pending job blocks another install for the domain.
            api.Db.Execute("update auto_install_jobs set status = 1 where auto_signup_id = @autoSignupId", new { autoSignupId });
        }

        /// <summary>
        /// Creates a site named from `prefix`, puts the token "tok-" plus the site name into its
        /// web.config, and installs into it with any `extra` properties merged in. It checks the
        /// job starts at status 0, marks it done, and returns the sign-up id.
        /// </summary>
        private int InstallInNewSite(string prefix, object extra = null)
        {
            var (_, site) = WebsitesTests.Create(_api, _token, prefix);
            WebConfig(site, "<appSettings><add value=\"__AUTOJOINTOKEN__=tok-" + site + "\" /></appSettings>");
            var body = JObject.FromObject(new { DomainName = site });
            body.Merge(JObject.FromObject(extra ?? new { }));
            var job = ApiFixture.Json(Install(_api, _token, body));
            var id = (int)job["AutoSignupId"];
            Assert.Equal(0, _api.Db.ExecuteScalar<int>("select status from auto_install_jobs where auto_signup_id = @id", new { id }));
            Complete(_api, id);
            return id;
        }

        [Fact]
        public void ApplicationIsInstalledListedAndShown()
        {
            // A local `HttpListener` plays the provisioning agent. It records the path and JSON
            // body of each call, and answers "true".
            var agent = new HttpListener();
            // `Next(20000, 30000)` picks a port from 20000 to 29999, because the upper bound is
            // exclusive.
            var port = new Random().Next(20000, 30000);
            agent.Prefixes.Add("http://127.0.0.1:" + port + "/agent/");
            agent.Start();
            var calls = new System.Collections.Concurrent.BlockingCollection<(string, JObject)>();
            // Runs the listening loop on a thread-pool task so the install call below can reach
            // it. The loop ends once `Stop` is called in `finally`.
            System.Threading.Tasks.Task.Run(() =>
            {
                while (agent.IsListening)
                {
                    var call = agent.GetContext();
                    calls.Add((call.Request.Url.AbsolutePath, JObject.Parse(new StreamReader(call.Request.InputStream).ReadToEnd())));
                    call.Response.Close(System.Text.Encoding.ASCII.GetBytes("true"), false);
                }
            });
            // Points the API at the listener. The `finally` block sets it back to null so later
            // tests don't call a stopped listener.
            ConfigHelper.Settings["ProvisioningAgentUrl"] = "http://127.0.0.1:" + port + "/agent/";
            int id;
            try
            {
                id = InstallInNewSite("mp", new { Scripts = "HCBACKUP" });
                // Each `TryTake` waits up to 10000 ms for one recorded call.
                Assert.True(calls.TryTake(out var install, 10000));
                Assert.True(calls.TryTake(out var deploy, 10000));
                // The agent gets exactly these two calls, in this order: install-application
                // first, then web-process-script-app.
                Assert.Equal(("/agent/install-application", "/agent/web-process-script-app"), (install.Item1, deploy.Item1));
                // The token comes from the web.config written by `InstallInNewSite`, so it starts
                // with "tok-" and the site prefix "mp".
                Assert.StartsWith("tok-mp", (string)install.Item2["TokenValue"]);
                Assert.Equal((string)install.Item2["DomainName"], (string)deploy.Item2["DomainName"]);
                // The deploy call carries user 1's organisation id as `CompanyId`.
                Assert.Equal(_api.Db.ExecuteScalar<int>("select org_id from users where user_id = 1"), (int)deploy.Item2["CompanyId"]);
            }
            finally
            {
                ConfigHelper.Settings["ProvisioningAgentUrl"] = null;
                agent.Stop();
            }

            var signup = _api.Db.QueryFirstOrDefault<dynamic>("select domain_name, available_token, website_id, server_ip from auto_signups where auto_signup_id = @id", new { id });
            // The sign-up stores the token read from the web.config and the server address
            // localhost.
            Assert.Equal(("tok-" + signup.domain_name, "localhost"), ((string)signup.available_token, (string)signup.server_ip));
            Assert.NotEqual(0, (int)signup.website_id);
            // An install also switches on the `ApplicationEnabled` customer setting of owner 1.
            Assert.Equal("true", _api.Db.ExecuteScalar<string>("select value from customer_settings where owner_id = 1 and setting_key = 'ApplicationEnabled'"));

            // A page size of 100 keeps the new sign-up on the first page of the listing.
            Assert.Contains(id, ApiFixture.Json(_api.Send(HttpMethod.Get, "marketplace?PageSize=100", _token))["Items"].Select(s => (int)s["AutoSignupId"]));
            var shown = ApiFixture.Json(_api.Send(HttpMethod.Get, "auto-signup/" + id, _token));
            // Status 1 here is the value `Complete` wrote.
            Assert.Equal(((string)signup.domain_name, "HCBACKUP", 1), ((string)shown["DomainName"], (string)shown["Scripts"], (int)shown["Status"]));
        }

        [Fact]
        public void ApplicationUpdateIsQueued()
        {
            // Queues an update for sign-up 5, which must already exist in the fixture data.
            var job = ApiFixture.Json(_api.Send(HttpMethod.Put, "marketplace/5/update", _token));
            // The queued job gets `ScriptType` 1, the company's home folder as `BasePath`, and
            // status 0, meaning pending.
            Assert.Equal((5, 1, "/home/panel.localhost", 0), ((int)job["AutoSignupId"], (int)job["ScriptType"], (string)job["BasePath"], (int)job["Status"]));
        }

        [Fact]
        public void ApplicationIsUninstalledWithItsDatabases()
        {
            // The customer e-mail must belong to a user, because the uninstall looks the customer
            // up by it.
            var id = InstallInNewSite("mpdel", new { CustomerEmail = "admin@localhost" });
            var websiteId = _api.Db.ExecuteScalar<int>("select website_id from auto_signups where auto_signup_id = @id", new { id });
            // Gives the site a database host, a main database, and one database flagged as
            // additional. The sign-up points only at the main one.
            var host = _api.Db.ExecuteScalar<int>("insert into database_hosts (server_ip, port, admin_user_name, admin_password) values ('localhost', 3307, 'root', 'Db@Pass1') returning database_host_id");
            var db = _api.Db.ExecuteScalar<int>("insert into databases (website_id, database_host_id, name) values (@websiteId, @host, @name) returning database_id", new { websiteId, host, name = "wp" + id });
            _api.Db.Execute("insert into databases (website_id, database_host_id, name, is_additional) values (@websiteId, @host, @name, true); update auto_signups set database_id = @db where auto_signup_id = @id",
                new { websiteId, host, name = "extra" + id, db, id });
            // Both databases are created on the host so the uninstall has real databases to drop.
            CloudManagerServer.Create("localhost", 3307, "wp" + id);
            CloudManagerServer.Create("localhost", 3307, "extra" + id);

            // One uninstall has to clear everything checked below: the sign-up, both databases on
            // the site, the host's active flag, and the databases on the host itself.
            Assert.Equal(HttpStatusCode.OK, _api.Send(HttpMethod.Delete, "marketplace/" + id, _token).StatusCode);
            Assert.True(_api.Db.ExecuteScalar<bool>("select is_deleted from auto_signups where auto_signup_id = @id", new { id }));
            Assert.Equal(0, _api.Db.ExecuteScalar<int>("select count(*) from databases where website_id = @websiteId and is_active", new { websiteId }));
            Assert.False(_api.Db.ExecuteScalar<bool>("select is_active from database_hosts where database_host_id = @host", new { host }));
            Assert.False(CloudManagerServer.Exists("localhost", 3307, "wp" + id) || CloudManagerServer.Exists("localhost", 3307, "extra" + id));
            // A deleted sign-up is read back as JSON null rather than as a 404.
            Assert.Equal(JTokenType.Null, ApiFixture.Json(_api.Send(HttpMethod.Get, "marketplace/" + id, _token)).Type);
        }

        [Fact]
        public void ProductSyncAnswersTheKeyServersRefusal()
        {
            // The tenant id comes from the `MpSettingAPI` registry JSON. The version sent is
            // `ApiVersion` 2.5, not the 0.1 in that JSON, as the check at the end proves.
            RegistryHelper.SetValue("GeneralSettings", "MpSettingAPI", "{\"TenantId\":\"tenant-1\",\"VersionNumber\":\"0.1\"}");
            RegistryHelper.SetValue("GeneralSettings", "ApiVersion", "2.5");
            foreach (var url in new[] { "marketplace/existence", "marketplace/check-update", "marketplace/true/update" })
            {
                var answer = ApiFixture.Json(_api.Send(HttpMethod.Put, url, _token));
                // Each of the three routes passes the key server's refusal through unchanged, with
                // `IsSuccess` false.
                Assert.Equal((false, KeyServer.Refusal), ((bool)answer["IsSuccess"], (string)answer["Message"]));
            }

            var checkUpdate = KeyServer.Requests.Last(r => r.Url.EndsWith("marketplace/check-update"));
            Assert.Equal(("2.5", "tenant-1"), ((string)JObject.Parse(checkUpdate.Body)["VersionNumber"], (string)JObject.Parse(checkUpdate.Body)["TenantId"]));
            // The last recorded request is the one from marketplace/true/update, and it carries
            // customer id 1.
            Assert.Equal(1, (int)JObject.Parse(KeyServer.Requests.Last().Body)["CustomerId"]);
        }
    }
}
